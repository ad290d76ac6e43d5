/*
 * Maps a record of TORDENIA_TINL that holds a quantity of stock for the document line named by
 * LockedByType, LockedByEntry and LockedByLine. It also records an optional base document, the
 * business partner, the item with its transactional info or serial number, where the stock lies
 * (warehouse, storage location, logistic unit, quality status), the locked quantities and the
 * level and status of the lock.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Stock locked for the time a document that locks it (LockedByType, LockedByEntry, LockedByLine) is open.
    /// </summary>
    [SboObjectType("TORDENIA_TINL")]
    [SboTableDefinition("TORDENIA_TINL")]
    public class TordeniaTempInventoryLocking : TordeniaDataInternalKey
    {
        /// <summary>
        /// The locking document's entry and line are plain ints and so are always present, whereas
        /// the base document's entry and line further down are nullable.
        /// </summary>
        [SboColumnDefinition(nameof(LockedByType))]
        public string LockedByType { get; set; }

        [SboColumnDefinition(nameof(LockedByEntry))]
        public int LockedByEntry { get; set; }

        [SboColumnDefinition(nameof(LockedByLine))]
        public int LockedByLine { get; set; }

        [SboColumnDefinition(nameof(BaseType))]
        public string BaseType { get; set; }

        [SboColumnDefinition(nameof(BaseEntry))]
        public int? BaseEntry { get; set; }

        [SboColumnDefinition(nameof(BaseLine))]
        public int? BaseLine { get; set; }

        [SboColumnDefinition(nameof(CardCode))]
        public string CardCode { get; set; }

        [SboColumnDefinition(nameof(CardName))]
        public string CardName { get; set; }

        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition(nameof(ItemTransactionalInfoKey))]
        public int? ItemTransactionalInfoKey { get; set; }

        [SboColumnDefinition(nameof(SerialNumber))]
        public string SerialNumber { get; set; }

        [SboColumnDefinition(nameof(TordeniaWhsCode))]
        public string TordeniaWhsCode { get; set; }

        /// <summary>
        /// StorageLocationCode, LogisticUnitIdentKey and InventoryLockingLevel map to shortened
        /// column names given as strings, so renaming these properties leaves their columns
        /// unchanged; every other property here follows its name through nameof.
        /// </summary>
        [SboColumnDefinition("StorLocCode")]
        public string StorageLocationCode { get; set; }

        [SboColumnDefinition("LogUnitIdentKey")]
        public int? LogisticUnitIdentKey { get; set; }

        [SboColumnDefinition(nameof(QualityStatusCode))]
        public string QualityStatusCode { get; set; }

        /// <summary>
        /// Quantity is a non-nullable double and reads 0 when unset, while QuantityUom2 is nullable
        /// and reads null.
        /// </summary>
        [SboColumnDefinition(nameof(Quantity))]
        public double Quantity { get; set; }

        [SboColumnDefinition(nameof(QuantityUom2))]
        public double? QuantityUom2 { get; set; }

        [SboColumnDefinition(nameof(Uom2))]
        public string Uom2 { get; set; }

        /// <summary>
        /// The level is kept as the TordeniaInventoryLockingLevel enum, so only its defined values
        /// are meant here.
        /// </summary>
        [SboColumnDefinition("InvLockLevel")]
        public TordeniaInventoryLockingLevel InventoryLockingLevel { get; set; }

        [SboColumnDefinition(nameof(InventoryLockStatusCode))]
        public string InventoryLockStatusCode { get; set; }

        [SboColumnDefinition(nameof(IsSystem))]
        public bool IsSystem { get; set; }
    }
}
