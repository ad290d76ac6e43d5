namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A production order of the ERP.
    /// </summary>
    [SboObjectType("202")]
    [SboTableDefinition("OWOR")]
    public class TordeniaProductionOrder : TordeniaDocument<TordeniaProductionOrderLine>
    {
    }
}
