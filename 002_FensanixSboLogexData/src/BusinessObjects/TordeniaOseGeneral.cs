namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// General settings of the add-on's warehouse structure.
    /// </summary>
    [SboObjectType("TORDENIA_OSGE")]
    [SboTableDefinition("TORDENIA_OSGE")]
    public class TordeniaOseGeneral : TordeniaUserTableMasterData
    {
    }
}
