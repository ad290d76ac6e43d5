/*
 * Maps rows of the IGN1 table onto a line object, with the same stock columns as the other
 * document lines, and also implements ITordeniaProductionReceiptLine so it can be handled through
 * that interface too.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;
    using Providers;

    /// <summary>
    /// A line of the document: an item quantity and the add-on's stock data for it.
    /// </summary>
    [SboTableDefinition("IGN1")]
    public class TordeniaProductionReceiptLine : TordeniaDocumentLine, ITordeniaStockDocumentLine, ITordeniaProductionReceiptLine
    {
        /// <summary>
        /// nameof makes the column name follow the property name, so a rename here moves the
        /// mapping; WhsCode and the U_ columns below are fixed strings and stay put on a rename.
        /// </summary>
        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition("U_TORDENIA_QTY2")]
        public double? QuantityUom2 { get; set; }

        [SboColumnDefinition("WhsCode")]
        public string WarehouseCode { get; set; }

        [SboColumnDefinition("U_TORDENIA_LOCO")]
        public string StorageLocationCode { get; set; }

        /// <summary>
        /// The nullable keys and quantity can hold no value instead of defaulting to 0.
        /// </summary>
        [SboColumnDefinition("U_TORDENIA_LUID")]
        public int? LogisticUnitIdentKey { get; set; }

        [SboColumnDefinition("U_TORDENIA_ITRI")]
        public int? ItemTransactionalInfoKey { get; set; }

        [SboColumnDefinition("U_TORDENIA_QSC")]
        public string QualityStatusCode { get; set; }

        [SboColumnDefinition("U_TORDENIA_RSNC")]
        public string ReasonCode { get; set; }

        [SboColumnDefinition("U_TORDENIA_UFTX")]
        public string ReasonFreeText { get; set; }
    }
}
