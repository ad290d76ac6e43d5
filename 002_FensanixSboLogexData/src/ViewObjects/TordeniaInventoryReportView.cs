/*
 * Reads the quality status code and the quantity of an inventory report row from the recordset,
 * calling GetTypedValue anew on each property access.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects
{
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// The rows of the inventory report.
    /// </summary>
    public class TordeniaInventoryReportView : TordeniaViewObject
    {
        public TordeniaInventoryReportView(ISboRecordset recordset)
            : base(recordset)
        {
        }

        public string QualityStatusCode => Recordset.GetTypedValue<string>("QualityStatusCode");

        public double Quantity => Recordset.GetTypedValue<double>("Quantity");
    }
}
