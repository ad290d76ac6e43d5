// Stand-in for the maker's framework (Fensanix.Foundation): the ERP's user field types.
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions
{
    public enum SboFieldType
    {
        db_Alpha = 0,
        db_Memo = 1,
        db_Numeric = 2,
        db_Date = 3,
        db_Float = 4,
    }

    public enum SboFieldSubType
    {
        NONE = 0,
        st_Quantity = 81,
    }
}
