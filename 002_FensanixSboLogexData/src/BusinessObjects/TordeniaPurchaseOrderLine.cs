namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A line of a purchase order of the ERP.
    /// </summary>
    [SboTableDefinition("POR1")]
    public class TordeniaPurchaseOrderLine : TordeniaDocumentLine
    {
    }
}
