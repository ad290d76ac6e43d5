/*
 * Maps one serial number record of TORDENIA_SENU: which item and transactional info it belongs to,
 * the logistic unit and warehouse it sits in, and whether it is in stock.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A serial number of an item, where it is and whether it is in stock.
    /// </summary>
    [SboObjectType("TORDENIA_SENU")]
    [SboTableDefinition("TORDENIA_SENU")]
    public class TordeniaSerialNumber : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(SerialNumber))]
        public string SerialNumber { get; set; }

        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition(nameof(ItriKey))]
        public int? ItriKey { get; set; }

        [SboColumnDefinition(nameof(LUID))]
        public int? LUID { get; set; }

        /// <summary>
        /// The property name differs from its column, so this mapping stays on "TordeniaWhsCode"
        /// even if the property is renamed.
        /// </summary>
        [SboColumnDefinition("TordeniaWhsCode")]
        public string TordeniaWarehouseCode { get; set; }

        /// <summary>
        /// A plain bool, so every record reads as either in stock or not; it can never be unknown.
        /// </summary>
        [SboColumnDefinition(nameof(InStock))]
        public bool InStock { get; set; }

        [SboColumnDefinition(nameof(PoolCode))]
        public string PoolCode { get; set; }

        [SboColumnDefinition(nameof(Information1))]
        public string Information1 { get; set; }

        [SboColumnDefinition(nameof(Information2))]
        public string Information2 { get; set; }

        /// <summary>
        /// Nullable, so a serial number that is not packed on a logistic unit holds null here.
        /// </summary>
        [SboColumnDefinition(nameof(PackedOnLuid))]
        public int? PackedOnLuid { get; set; }
    }
}
