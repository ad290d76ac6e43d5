/*
 * Gathers everything needed to add one document line, with no mapping or logic of its own: an ERP
 * base reference, a separate add-on base reference, the item with its quantities and batch data,
 * and target and source stock positions.
 */
namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System;
    using Foundation.Collections;

    /// <summary>
    /// One line to add to an ERP document, with the add-on's stock data for it.
    /// </summary>
    public class DocumentLineInfo
    {
        /// <summary>
        /// The base type appears twice, as the BaseType type and as the string BaseTypeForInv; the
        /// Tordenia-prefixed type, entry and line are kept apart from BaseEntry and BaseLine.
        /// </summary>
        public BaseType BaseType { get; set; }
        public string BaseTypeForInv { get; set; }
        public int? BaseEntry { get; set; }
        public int? BaseLine { get; set; }
        public string TordeniaBaseType { get; set; }
        public int? TordeniaBaseEntry { get; set; }
        public int? TordeniaBaseLine { get; set; }
        public string ItemCode { get; set; }
        public string ItemDescription { get; set; }
        public string WarehouseCode { get; set; }
        public string FromWarehouseCode { get; set; }
        /// <summary>
        /// Quantity and InventoryQuantity are non-nullable and read 0 unless set, while
        /// QuantityUom2, UnitPrice and Rate are nullable and read null.
        /// </summary>
        public double Quantity { get; set; }
        public double InventoryQuantity { get; set; }
        public double? QuantityUom2 { get; set; }
        public string Uom2 { get; set; }
        public double? UnitPrice { get; set; }
        public double? Rate { get; set; }
        public int? ProductionRun { get; set; }
        public int? ProductionBatch { get; set; }
        public string BatchNumber1 { get; set; }
        public string BatchNumber2 { get; set; }
        public DateTime? BestBeforeDate { get; set; }
        public string QualityStatusCode { get; set; }
        /// <summary>
        /// Source fields pair with unprefixed ones: SourceQualityStatus with QualityStatusCode,
        /// SourceStorageLocationCode with StorageLocationCode, and
        /// SourceLogisticUnitIdentificationKey with LogisticUnitIdentKey.
        /// </summary>
        public string SourceQualityStatus { get; set; }
        public string StorageLocationCode { get; set; }
        public string SourceStorageLocationCode { get; set; }
        public int? LogisticUnitIdentKey { get; set; }
        public int? SourceLogisticUnitIdentificationKey { get; set; }
        public int? MasterLUID { get; set; }
        public string SSCC { get; set; }
        public bool IsLogisticCarrier { get; set; }
        public ReasonInfo ReasonInfo { get; set; }
        /// <summary>
        /// Both dictionaries are keyed by string and stay null until assigned.
        /// </summary>
        public TordeniaDictionary<string, SerialNumberDetails> ListOfSerialNumbers { get; set; }
        public TordeniaDictionary<string, ReasonInfo> ListOfReasonsByZoneTypes { get; set; }
    }
}
