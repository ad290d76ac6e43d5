// Stand-in for the maker's framework (Fensanix.Foundation): the ERP's Y/N form of a boolean column.
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors
{
    public class SboBooleanConvertor
    {
        public object ConvertBOPropertyToColumn(bool value)
        {
            return value ? "Y" : "N";
        }
    }
}
