namespace Fensanix.Sbo.Logex.Data.ViewObjects
{
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Free stock per batch number and best before date.
    /// </summary>
    public class TordeniaGetFreeStockBatchNumberBestBeforeDateView : TordeniaViewObject
    {
        public TordeniaGetFreeStockBatchNumberBestBeforeDateView(ISboRecordset recordset)
            : base(recordset)
        {
        }

        public double Quantity => Recordset.GetTypedValue<double>("Quantity");
    }
}
