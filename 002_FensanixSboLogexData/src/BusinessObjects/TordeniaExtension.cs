namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A class registered to implement a property (Type: its type name).
    /// </summary>
    [SboObjectType("TORDENIA_EXTE")]
    [SboTableDefinition("TORDENIA_EXTE")]
    public class TordeniaExtension : TordeniaUserTableMasterData
    {
        [SboColumnDefinition(nameof(Type))]
        public string Type { get; set; }
    }
}
