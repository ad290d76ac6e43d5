namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A line of a stock transfer request of the ERP.
    /// </summary>
    [SboTableDefinition("WTQ1")]
    public class TordeniaStockTransferRequestLine : TordeniaDocumentLine
    {
    }
}
