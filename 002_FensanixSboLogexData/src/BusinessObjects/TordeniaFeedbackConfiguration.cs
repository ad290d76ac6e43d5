namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Whether the company takes part in the usability improvement program.
    /// </summary>
    [SboObjectType("TORDENIA_FBCO")]
    [SboTableDefinition("TORDENIA_FBCO")]
    public class TordeniaFeedbackConfiguration : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(UsabilityImprovementProgram))]
        public bool UsabilityImprovementProgram { get; set; }
    }
}
