/*
 * Maps a TORDENIA_MVLI row, a line of a move document, onto properties. It records the item and
 * its transactional info, then a source and a destination that each consist of a storage location,
 * a logistic unit and a quality status, followed by unit of measure, packing and reason fields.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A move line: an item quantity moved from its source to its destination.
    /// </summary>
    [SboTableDefinition("TORDENIA_MVLI")]
    public class TordeniaMoveLine : TordeniaDocumentLine
    {
        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition(nameof(ItemDescription))]
        public string ItemDescription { get; set; }

        [SboColumnDefinition(nameof(ItemTransactionalInfoKey))]
        public int? ItemTransactionalInfoKey { get; set; }

        /// <summary>
        /// The source fields are stored under Src-prefixed columns and the destination fields under
        /// Dest-prefixed ones, with StorLoc and LogUnitIdent spelled short.
        /// </summary>
        [SboColumnDefinition("SrcStorLocCode")]
        public string SourceStorageLocationCode { get; set; }

        /// <summary>
        /// Logistic unit keys are nullable on both sides, so a line can move stock that sits in no
        /// logistic unit.
        /// </summary>
        [SboColumnDefinition("SrcLogUnitIdentKey")]
        public int? SourceLogisticUnitIdentKey { get; set; }

        /// <summary>
        /// Source and destination keep separate quality status codes, so one line can carry a
        /// change of quality status.
        /// </summary>
        [SboColumnDefinition("SrcQualityStatusCode")]
        public string SourceQualityStatusCode { get; set; }

        [SboColumnDefinition("DestStorLocCode")]
        public string DestinationStorageLocationCode { get; set; }

        [SboColumnDefinition("DestLogUnitIdentKey")]
        public int? DestinationLogisticUnitIdentKey { get; set; }

        [SboColumnDefinition("DestQualityStatusCode")]
        public string DestinationQualityStatusCode { get; set; }

        /// <summary>
        /// A nullable key held next to the IsLogisticCarrier flag.
        /// </summary>
        [SboColumnDefinition(nameof(MasterLUID))]
        public int? MasterLUID { get; set; }

        [SboColumnDefinition(nameof(IsLogisticCarrier))]
        public bool IsLogisticCarrier { get; set; }

        [SboColumnDefinition(nameof(Uom))]
        public string Uom { get; set; }

        /// <summary>
        /// A double per unit of measure, stored alongside Uom.
        /// </summary>
        [SboColumnDefinition(nameof(QuantityPerUom))]
        public double QuantityPerUom { get; set; }

        /// <summary>
        /// QuantityUom2 and Uom2 describe an optional second unit.
        /// </summary>
        [SboColumnDefinition(nameof(QuantityUom2))]
        public double? QuantityUom2 { get; set; }

        [SboColumnDefinition(nameof(Uom2))]
        public string Uom2 { get; set; }

        [SboColumnDefinition(nameof(BoxCode))]
        public string BoxCode { get; set; }

        [SboColumnDefinition(nameof(Compartment))]
        public string Compartment { get; set; }

        [SboColumnDefinition(nameof(Information1))]
        public string Information1 { get; set; }

        /// <summary>
        /// The reason code, its free text and a reason location are kept as three separate strings.
        /// </summary>
        [SboColumnDefinition(nameof(ReasonCode))]
        public string ReasonCode { get; set; }

        [SboColumnDefinition(nameof(ReasonFreeText))]
        public string ReasonFreeText { get; set; }

        [SboColumnDefinition(nameof(ReasonLocationCode))]
        public string ReasonLocationCode { get; set; }
    }
}
