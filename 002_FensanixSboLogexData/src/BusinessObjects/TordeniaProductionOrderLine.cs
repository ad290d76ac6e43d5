namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A line of a production order of the ERP.
    /// </summary>
    [SboTableDefinition("WOR1")]
    public class TordeniaProductionOrderLine : TordeniaDocumentLine
    {
    }
}
