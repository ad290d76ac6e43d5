// Stand-in for the maker's framework (Fensanix.Foundation): how the ERP manages the batches or serial numbers of an item.
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    public enum SboItemManageMethod
    {
        ByBatch,
        SerialNumber,
        RqDoc,
        SwiDoc,
    }
}
