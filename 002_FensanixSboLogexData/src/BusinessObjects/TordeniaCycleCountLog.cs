namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// The log of the counts of a storage location.
    /// </summary>
    [SboObjectType("TORDENIA_CCLG")]
    [SboTableDefinition("TORDENIA_CCLG")]
    public class TordeniaCycleCountLog : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(JobName))]
        public string JobName { get; set; }
    }
}
