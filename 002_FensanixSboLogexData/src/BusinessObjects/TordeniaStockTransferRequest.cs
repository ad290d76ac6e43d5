namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A stock transfer request of the ERP.
    /// </summary>
    [SboObjectType("1250000001")]
    [SboTableDefinition("OWTQ")]
    public class TordeniaStockTransferRequest : TordeniaDocument<TordeniaStockTransferRequestLine>
    {
    }
}
