namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A purchase order of the ERP.
    /// </summary>
    [SboObjectType("22")]
    [SboTableDefinition("OPOR")]
    public class TordeniaPurchaseOrder : TordeniaDocument<TordeniaPurchaseOrderLine>
    {
    }
}
