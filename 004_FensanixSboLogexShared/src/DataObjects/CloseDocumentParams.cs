/*
 * Gives each closable document kind its own parameter type over one shared DocEntry, so that
 * CloseMoveOrder, ClosePickList and the other Close methods each take a distinct type although all
 * carry the same data.
 */
namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    /// <summary>
    /// Names the document to close by its DocEntry.
    /// </summary>
    public class CloseDocumentParams
    {
        /// <summary>
        /// This is an int, so it is 0 when the caller leaves it unset.
        /// </summary>
        public int DocEntry { get; set; }
    }

    public class CloseMoveOrderParams : CloseDocumentParams
    {
    }

    public class ClosePickListParams : CloseDocumentParams
    {
    }

    public class ClosePickListProposalParams : CloseDocumentParams
    {
    }

    public class CloseProductionOrderParams : CloseDocumentParams
    {
    }

    public class ClosePurchaseOrderParams : CloseDocumentParams
    {
    }

    public class CloseSalesOrderParams : CloseDocumentParams
    {
    }

    public class CloseStockTransferRequestParams : CloseDocumentParams
    {
    }
}
