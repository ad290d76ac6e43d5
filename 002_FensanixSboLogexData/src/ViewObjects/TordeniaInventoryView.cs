/*
 * Gives typed access to a stock record row, with each getter calling GetTypedValue on the
 * recordset at every read.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects
{
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A stock record (TORDENIA_INVT) with its item.
    /// </summary>
    public class TordeniaInventoryView : TordeniaViewObject
    {
        public TordeniaInventoryView(ISboRecordset recordset)
            : base(recordset)
        {
        }

        /// <summary>
        /// InventoryKey reads the InternalKey column, and ItemTransactionalKey, LUID and Uom
        /// likewise read columns with other names, so it is the column names, not the property
        /// names, that must match the query.
        /// </summary>
        public int InventoryKey => Recordset.GetTypedValue<int>("InternalKey");

        public string ItemCode => Recordset.GetTypedValue<string>("ItemCode");

        public string ItemName => Recordset.GetTypedValue<string>("ItemName");

        public int? ItemTransactionalKey => Recordset.GetTypedValue<int?>("ItemTransactionalInfoKey");

        public int? LUID => Recordset.GetTypedValue<int?>("LogUnitIdentKey");

        public string StorLocCode => Recordset.GetTypedValue<string>("StorLocCode");

        public string QualityStatusCode => Recordset.GetTypedValue<string>("QualityStatusCode");

        public double Quantity => Recordset.GetTypedValue<double>("Quantity");

        public string Uom => Recordset.GetTypedValue<string>("InvntryUom");
    }
}
