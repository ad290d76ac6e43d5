namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// An issue for production in the ERP: stock taken out.
    /// </summary>
    [SboObjectType("60")]
    [SboTableDefinition("OIGE")]
    public class TordeniaProductionIssue : TordeniaDocument<TordeniaProductionIssueLine>
    {
    }
}
