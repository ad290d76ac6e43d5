/*
 * Exposes a packed stock row, with the move line it belongs to, its logistic and master units,
 * SSCC, location, quality status and quantities in two units, reading the recordset on each
 * property access.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects
{
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Stock packed on logistic units by a move.
    /// </summary>
    public class TordeniaPackingInventoryView : TordeniaViewObject
    {
        public TordeniaPackingInventoryView(ISboRecordset recordset)
            : base(recordset)
        {
        }

        /// <summary>
        /// MoveDocEntry and MoveLineNum are int?, so the type does not require a row to name a move
        /// line.
        /// </summary>
        public int? MoveDocEntry => Recordset.GetTypedValue<int?>("MoveDocEntry");

        public int? MoveLineNum => Recordset.GetTypedValue<int?>("MoveLineNum");

        public string ItemCode => Recordset.GetTypedValue<string>("ItemCode");

        public string ItemName => Recordset.GetTypedValue<string>("ItemName");

        public int? ItemTransactionalInfoKey => Recordset.GetTypedValue<int?>("ItemTransactionalInfoKey");

        /// <summary>
        /// This key is read from a column named LUID, while TordeniaInventoryView reads the same
        /// kind of key from LogUnitIdentKey.
        /// </summary>
        public int? LUID => Recordset.GetTypedValue<int?>("LUID");

        public int? MasterLUID => Recordset.GetTypedValue<int?>("MasterLUID");

        public string SSCC => Recordset.GetTypedValue<string>("SSCC");

        public string StorLocCode => Recordset.GetTypedValue<string>("StorLocCode");

        public string QualityStatusCode => Recordset.GetTypedValue<string>("QualityStatusCode");

        public double Quantity => Recordset.GetTypedValue<double>("Quantity");

        /// <summary>
        /// QuantityPerUom is a non-nullable double, and QuantityUom2 is the only quantity here that
        /// is typed as nullable.
        /// </summary>
        public double QuantityPerUom => Recordset.GetTypedValue<double>("QuantityPerUom");

        public double? QuantityUom2 => Recordset.GetTypedValue<double?>("QuantityUom2");

        public string Uom => Recordset.GetTypedValue<string>("Uom");

        public string Uom2 => Recordset.GetTypedValue<string>("Uom2");
    }
}
