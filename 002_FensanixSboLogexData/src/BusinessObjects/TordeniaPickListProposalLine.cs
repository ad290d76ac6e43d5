/*
 * Maps a TORDENIA_PLPL row, a pick list proposal line, onto properties. It records the item and
 * the stock chosen for it, quantities in up to two units, flags and stock statuses, plus a serial
 * number list that is carried in memory only.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using System.Collections.ObjectModel;
    using Foundation.Data.Sbo.BusinessObjects;
    using DataObjects;

    /// <summary>
    /// A pick list proposal line: the stock proposed for one base document line.
    /// </summary>
    [SboTableDefinition("TORDENIA_PLPL")]
    public class TordeniaPickListProposalLine : TordeniaDocumentLine
    {
        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition(nameof(ItemDescription))]
        public string ItemDescription { get; set; }

        [SboColumnDefinition(nameof(ItemTransactionalInfoKey))]
        public int? ItemTransactionalInfoKey { get; set; }

        [SboColumnDefinition(nameof(QualityStatusCode))]
        public string QualityStatusCode { get; set; }

        /// <summary>
        /// LogisticUnitIdentKey is stored in the LogUnitIdentKey column.
        /// </summary>
        [SboColumnDefinition("LogUnitIdentKey")]
        public int? LogisticUnitIdentKey { get; set; }

        /// <summary>
        /// The same TordeniaInventoryLockingLevel enum as the locking detail record uses.
        /// </summary>
        [SboColumnDefinition(nameof(InventoryLockingLevel))]
        public TordeniaInventoryLockingLevel InventoryLockingLevel { get; set; }

        [SboColumnDefinition(nameof(Uom))]
        public string Uom { get; set; }

        [SboColumnDefinition(nameof(QuantityPerUom))]
        public double QuantityPerUom { get; set; }

        [SboColumnDefinition(nameof(QuantityUom2))]
        public double? QuantityUom2 { get; set; }

        [SboColumnDefinition(nameof(Uom2))]
        public string Uom2 { get; set; }

        /// <summary>
        /// A flag stored next to QuantityUom2 and Uom2.
        /// </summary>
        [SboColumnDefinition(nameof(MinimumQuantityUom2Required))]
        public bool MinimumQuantityUom2Required { get; set; }

        /// <summary>
        /// A double column kept apart from QuantityPerUom.
        /// </summary>
        [SboColumnDefinition(nameof(PickListQuantity))]
        public double PickListQuantity { get; set; }

        [SboColumnDefinition(nameof(ForceBatch))]
        public bool ForceBatch { get; set; }

        [SboColumnDefinition(nameof(IsSampleOrder))]
        public bool IsSampleOrder { get; set; }

        /// <summary>
        /// Line-level copies of the two stock statuses that the proposal header also carries.
        /// </summary>
        [SboColumnDefinition(nameof(FullStockStatus))]
        public TordeniaPickListProposalStockStatus FullStockStatus { get; set; }

        [SboColumnDefinition(nameof(NotExpiredStockStatus))]
        public TordeniaPickListProposalStockStatus NotExpiredStockStatus { get; set; }

        /// <summary>
        /// A column on the line, mapped like any other property.
        /// </summary>
        [SboColumnDefinition(nameof(InternalKey))]
        public int InternalKey { get; set; }

        /// <summary>
        /// Nullable, so a line may have no value for a temporary lock.
        /// </summary>
        [SboColumnDefinition(nameof(QuantityForTempLock))]
        public double? QuantityForTempLock { get; set; }

        /// <summary>
        /// The serial numbers to link to the line; not stored with it.
        /// </summary>
        public Collection<SerialNumberInfo> ListOfSerialNumbers { get; set; }
    }
}
