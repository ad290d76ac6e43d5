namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A move: stock moved between locations, logistic units and quality statuses.
    /// </summary>
    [SboObjectType("TORDENIA_MVHE")]
    [SboTableDefinition("TORDENIA_MVHE")]
    public class TordeniaMove : TordeniaDocument<TordeniaMoveLine>
    {
    }
}
