/*
 * Gives typed access to a free stock detail row by reading each column by name through
 * GetTypedValue on every access, so nothing is cached and a column renamed in the query must be
 * renamed here too.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects
{
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Free stock per location and logistic unit, in the order it is to be picked.
    /// </summary>
    public class TordeniaGetFreeStockDetailView : TordeniaViewObject
    {
        public TordeniaGetFreeStockDetailView(ISboRecordset recordset)
            : base(recordset)
        {
        }

        public string ItemCode => Recordset.GetTypedValue<string>("ItemCode");

        public string StorageLocation => Recordset.GetTypedValue<string>("StorageLocation");

        /// <summary>
        /// This key is read as int?, and so is QuantityUom2, while Sequence, Quantity and the two
        /// flags use non-nullable types.
        /// </summary>
        public int? LogUnitIdentKey => Recordset.GetTypedValue<int?>("LogUnitIdentKey");

        public int Sequence => Recordset.GetTypedValue<int>("Sequence");

        public double Quantity => Recordset.GetTypedValue<double>("Quantity");

        public double? QuantityUom2 => Recordset.GetTypedValue<double?>("QuantityUom2");

        public bool IsFullPallet => Recordset.GetTypedValue<bool>("IsFullPallet");

        public bool IsPickLocation => Recordset.GetTypedValue<bool>("IsPickLocation");
    }
}
