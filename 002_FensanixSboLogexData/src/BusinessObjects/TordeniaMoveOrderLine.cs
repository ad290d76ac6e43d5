/*
 * Maps a TORDENIA_MOLI row, a line of a move order, onto properties: the item to move, its source
 * and destination location and logistic unit, and its quantities in one or two units of measure.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A move order line: an item quantity to move from its source to its destination.
    /// </summary>
    [SboTableDefinition("TORDENIA_MOLI")]
    public class TordeniaMoveOrderLine : TordeniaDocumentLine
    {
        /// <summary>
        /// The line status uses the same TordeniaMoveOrderStatus enum as the header, so a line and
        /// its order share one set of states.
        /// </summary>
        [SboColumnDefinition(nameof(MoveOrderLineStatus))]
        public TordeniaMoveOrderStatus MoveOrderLineStatus { get; set; }

        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition(nameof(ItemDescription))]
        public string ItemDescription { get; set; }

        [SboColumnDefinition(nameof(ItemTransactionalInfoKey))]
        public int? ItemTransactionalInfoKey { get; set; }

        /// <summary>
        /// Unlike a move line, this line has a single quality status instead of one each for source
        /// and destination.
        /// </summary>
        [SboColumnDefinition(nameof(QualityStatusCode))]
        public string QualityStatusCode { get; set; }

        /// <summary>
        /// Source and destination use the abbreviated SrcStorLocCode, SrcLogUnitIdentKey,
        /// DestStorLocCode and DestLogUnitIdentKey columns.
        /// </summary>
        [SboColumnDefinition("SrcStorLocCode")]
        public string SourceStorageLocationCode { get; set; }

        [SboColumnDefinition("SrcLogUnitIdentKey")]
        public int? SourceLogisticUnitIdentKey { get; set; }

        [SboColumnDefinition("DestStorLocCode")]
        public string DestinationStorageLocationCode { get; set; }

        [SboColumnDefinition("DestLogUnitIdentKey")]
        public int? DestinationLogisticUnitIdentKey { get; set; }

        [SboColumnDefinition(nameof(Uom))]
        public string Uom { get; set; }

        [SboColumnDefinition(nameof(QuantityPerUom))]
        public double QuantityPerUom { get; set; }

        /// <summary>
        /// The open second-unit quantity is stored in OpenQtyUom2, apart from QuantityUom2; both
        /// are nullable.
        /// </summary>
        [SboColumnDefinition("OpenQtyUom2")]
        public double? OpenQuantityUom2 { get; set; }

        [SboColumnDefinition(nameof(Uom2))]
        public string Uom2 { get; set; }

        /// <summary>
        /// An enum that the data layer converts to its stored code.
        /// </summary>
        [SboColumnDefinition(nameof(StockLevel))]
        public TordeniaMoveOrderStockLevel StockLevel { get; set; }

        [SboColumnDefinition(nameof(QuantityUom2))]
        public double? QuantityUom2 { get; set; }
    }
}
