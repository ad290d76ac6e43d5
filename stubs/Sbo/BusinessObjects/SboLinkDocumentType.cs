// Stand-in for the maker's framework (Fensanix.Foundation): the ERP documents that stock can be linked to, by object type code.
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    public enum SboLinkDocumentType
    {
        dot_Purchase = 20,
        dot_GoodsReceipt = 59,
        dot_StockTransfer = 67,
    }
}
