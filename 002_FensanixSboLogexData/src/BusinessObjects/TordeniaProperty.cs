namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A point where the add-on can be extended, and the extension that implements it.
    /// </summary>
    [SboObjectType("TORDENIA_PROP")]
    [SboTableDefinition("TORDENIA_PROP")]
    public class TordeniaProperty : TordeniaUserTableMasterData
    {
        [SboColumnDefinition(nameof(ExtensionCode))]
        public string ExtensionCode { get; set; }
    }
}
