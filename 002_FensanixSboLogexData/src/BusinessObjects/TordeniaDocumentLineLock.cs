/*
 * Maps a TORDENIA_DOLL record onto properties, keyed by TordeniaDataInternalKey. ObjType, DocEntry
 * and LineNum together name the base document line whose quantity is locked.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// The quantity of a base document line that pick list proposals have locked.
    /// </summary>
    [SboObjectType("TORDENIA_DOLL")]
    [SboTableDefinition("TORDENIA_DOLL")]
    public class TordeniaDocumentLineLock : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(ObjType))]
        public string ObjType { get; set; }

        [SboColumnDefinition(nameof(DocEntry))]
        public int DocEntry { get; set; }

        [SboColumnDefinition(nameof(LineNum))]
        public int LineNum { get; set; }

        /// <summary>
        /// Null when the lock is not tied to transactional info.
        /// </summary>
        [SboColumnDefinition(nameof(ItemTransactionalInfoKey))]
        public int? ItemTransactionalInfoKey { get; set; }

        [SboColumnDefinition(nameof(LockedQuantity))]
        public double LockedQuantity { get; set; }

        /// <summary>
        /// Optional second-unit quantity next to LockedQuantity, which is always present.
        /// </summary>
        [SboColumnDefinition(nameof(LockedQuantityUom2))]
        public double? LockedQuantityUom2 { get; set; }
    }
}
