namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A range of serial shipping container codes and the last one given out.
    /// </summary>
    [SboObjectType("TORDENIA_SSCC")]
    [SboTableDefinition("TORDENIA_SSCC")]
    public class TordeniaSSCC : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(StartRange))]
        public long StartRange { get; set; }

        [SboColumnDefinition(nameof(EndRange))]
        public long EndRange { get; set; }

        [SboColumnDefinition(nameof(CurrentSSCC))]
        public long CurrentSSCC { get; set; }
    }
}
