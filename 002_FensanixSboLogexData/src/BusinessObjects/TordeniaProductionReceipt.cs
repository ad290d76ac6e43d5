namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A receipt from production in the ERP: stock taken in.
    /// </summary>
    [SboObjectType("59")]
    [SboTableDefinition("OIGN")]
    public class TordeniaProductionReceipt : TordeniaDocument<TordeniaProductionReceiptLine>
    {
    }
}
