/*
 * Maps a TORDENIA_CYCO record onto properties through column attributes, on top of the internal
 * key supplied by TordeniaDataInternalKey.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A count of a storage location, or an operation that counts as one.
    /// </summary>
    [SboObjectType("TORDENIA_CYCO")]
    [SboTableDefinition("TORDENIA_CYCO")]
    public class TordeniaCycleCount : TordeniaDataInternalKey
    {
        /// <summary>
        /// The property is named StorageLocationCode, but its column is StorLocCode.
        /// </summary>
        [SboColumnDefinition("StorLocCode")]
        public string StorageLocationCode { get; set; }

        [SboColumnDefinition(nameof(CycleCountType))]
        public string CycleCountType { get; set; }

        /// <summary>
        /// An enum is stored here, while CycleCountType is kept as a plain string.
        /// </summary>
        [SboColumnDefinition(nameof(OtherOperationType))]
        public TordeniaOtherOperationForCycleCountType OtherOperationType { get; set; }

        [SboColumnDefinition(nameof(SkippedCount))]
        public bool SkippedCount { get; set; }

        /// <summary>
        /// A double, so it can hold a fractional quantity.
        /// </summary>
        [SboColumnDefinition(nameof(Difference))]
        public double Difference { get; set; }
    }
}
