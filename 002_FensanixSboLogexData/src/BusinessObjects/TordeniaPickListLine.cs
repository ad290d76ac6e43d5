/*
 * Maps a TORDENIA_PLLI row, a pick list line, onto properties. It records the item and where to
 * take it from, the quantity asked for in up to two units, and the quantities picked and packed,
 * with reason fields for a pick that falls short.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A pick list line: an item quantity to pick from a location, and what was picked and packed.
    /// </summary>
    [SboTableDefinition("TORDENIA_PLLI")]
    public class TordeniaPickListLine : TordeniaDocumentLine
    {
        /// <summary>
        /// The line status shares the TordeniaPickListStatus enum, and its stored letters, with the
        /// header status.
        /// </summary>
        [SboColumnDefinition(nameof(PickListLineStatus))]
        public TordeniaPickListStatus PickListLineStatus { get; set; }

        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition(nameof(ItemDescription))]
        public string ItemDescription { get; set; }

        [SboColumnDefinition(nameof(ItemTransactionalInfoKey))]
        public int? ItemTransactionalInfoKey { get; set; }

        [SboColumnDefinition(nameof(QualityStatusCode))]
        public string QualityStatusCode { get; set; }

        /// <summary>
        /// StorageLocationCode and LogisticUnitIdentKey are stored in the shorter StorLocCode and
        /// LogUnitIdentKey columns.
        /// </summary>
        [SboColumnDefinition("StorLocCode")]
        public string StorageLocationCode { get; set; }

        [SboColumnDefinition("LogUnitIdentKey")]
        public int? LogisticUnitIdentKey { get; set; }

        /// <summary>
        /// A second nullable logistic unit key, held apart from LogisticUnitIdentKey.
        /// </summary>
        [SboColumnDefinition(nameof(OnlyForLogisticUnitIdentKey))]
        public int? OnlyForLogisticUnitIdentKey { get; set; }

        /// <summary>
        /// An int column stored on each line.
        /// </summary>
        [SboColumnDefinition(nameof(Sequence))]
        public int Sequence { get; set; }

        [SboColumnDefinition(nameof(Uom))]
        public string Uom { get; set; }

        [SboColumnDefinition(nameof(QuantityPerUom))]
        public double QuantityPerUom { get; set; }

        [SboColumnDefinition(nameof(QuantityUom2))]
        public double? QuantityUom2 { get; set; }

        /// <summary>
        /// The open second-unit quantity is stored in OpenQtyUom2. Like QuantityUom2, it is
        /// nullable and paired with Uom2.
        /// </summary>
        [SboColumnDefinition("OpenQtyUom2")]
        public double? OpenQuantityUom2 { get; set; }

        [SboColumnDefinition(nameof(Uom2))]
        public string Uom2 { get; set; }

        /// <summary>
        /// Picked and packed quantities are always present in the first unit, while their
        /// second-unit counterparts may be null.
        /// </summary>
        [SboColumnDefinition(nameof(QuantityPicked))]
        public double QuantityPicked { get; set; }

        [SboColumnDefinition(nameof(QuantityPickedUom2))]
        public double? QuantityPickedUom2 { get; set; }

        [SboColumnDefinition(nameof(QuantityPacked))]
        public double QuantityPacked { get; set; }

        [SboColumnDefinition(nameof(QuantityPackedUom2))]
        public double? QuantityPackedUom2 { get; set; }

        /// <summary>
        /// The reason for not picking in full is held as a code and as free text.
        /// </summary>
        [SboColumnDefinition(nameof(ReasonCodeNotFullPicking))]
        public string ReasonCodeNotFullPicking { get; set; }

        [SboColumnDefinition(nameof(ReasonFreeTextNotFullPicking))]
        public string ReasonFreeTextNotFullPicking { get; set; }

        /// <summary>
        /// Stored separately from the line's current quantity fields.
        /// </summary>
        [SboColumnDefinition(nameof(OriginalQuantity))]
        public double OriginalQuantity { get; set; }

        /// <summary>
        /// A boolean flag on each line.
        /// </summary>
        [SboColumnDefinition(nameof(SentToWAS))]
        public bool SentToWAS { get; set; }

        [SboColumnDefinition(nameof(Version))]
        public string Version { get; set; }
    }
}
