namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A quality status stock can have.
    /// </summary>
    [SboObjectType("TORDENIA_QYST")]
    [SboTableDefinition("TORDENIA_QYST")]
    public class TordeniaQualityStatus : TordeniaUserTableMasterData
    {
    }
}
