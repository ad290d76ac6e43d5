namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A configuration value of the add-on and the convertor that reads it.
    /// </summary>
    [SboObjectType("TORDENIA_CONF")]
    [SboTableDefinition("TORDENIA_CONF")]
    public class TordeniaConfig : TordeniaUserTableMasterData
    {
        [SboColumnDefinition(nameof(ConfigValue))]
        public string ConfigValue { get; set; }

        [SboColumnDefinition(nameof(ConvertorCode))]
        public string ConvertorCode { get; set; }

        [SboColumnDefinition(nameof(IsSystemConfig))]
        public bool IsSystemConfig { get; set; }
    }
}
