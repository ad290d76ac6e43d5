// Stand-in for the maker's framework (Fensanix.Foundation): the ERP's object type codes and transaction types.
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions
{
    /// <summary>The ERP's numeric object type codes.</summary>
    public enum SboObjectType
    {
        rInvoice = 13,
        rSalesOrder = 17,
        GoodsReceipt = 59,
        GoodsIssue = 60,
        Stock_Transfer = 67,
        rStockTransfer = 67,
        Production_Order = 202,
        rProduction = 202,
        rStockTransferDraft = 1250000001,
        BeasCustomerOrder = 2147483000,
    }

    /// <summary>Base of the add-on's list of object type codes.</summary>
    public class SboObjectTypeValues
    {
    }

    /// <summary>The kind of change a transaction notification reports.</summary>
    public enum SboTransactionType
    {
        Add,
        Update,
        Delete,
        Cancel,
        Close,
        BO_ADD = Add,
        BO_UPDATE = Update,
        BO_DELETE = Delete,
        BO_CLOSE = Close,
    }
}
