/*
 * Maps a TORDENIA_ITRI record, the batch data for one item, onto properties keyed by
 * TordeniaDataInternalKey.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;
    using System;

    /// <summary>
    /// The batch data of an item's stock: batch numbers and best before date.
    /// </summary>
    [SboObjectType("TORDENIA_ITRI")]
    [SboTableDefinition("TORDENIA_ITRI")]
    public class TordeniaItemTransactionalInfo : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        /// <summary>
        /// BatchNumber1 is stored in the BatchNumber column and BatchNumber2 in
        /// InternalBatchNumber, so the property names do not match the columns.
        /// </summary>
        [SboColumnDefinition("BatchNumber")]
        public string BatchNumber1 { get; set; }

        [SboColumnDefinition("InternalBatchNumber")]
        public string BatchNumber2 { get; set; }

        /// <summary>
        /// Kept next to BatchNumber2 in its own column.
        /// </summary>
        [SboColumnDefinition(nameof(BatchNumber2Original))]
        public string BatchNumber2Original { get; set; }

        /// <summary>
        /// Nullable, so a batch may have no date.
        /// </summary>
        [SboColumnDefinition(nameof(BestBeforeDate))]
        public DateTime? BestBeforeDate { get; set; }
    }
}
