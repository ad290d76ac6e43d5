namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A convertor that reads configuration values of one kind (Type: its type name).
    /// </summary>
    [SboObjectType("TORDENIA_CONV")]
    [SboTableDefinition("TORDENIA_CONV")]
    public class TordeniaConvertor : TordeniaUserTableMasterData
    {
        [SboColumnDefinition(nameof(Type))]
        public string Type { get; set; }
    }
}
