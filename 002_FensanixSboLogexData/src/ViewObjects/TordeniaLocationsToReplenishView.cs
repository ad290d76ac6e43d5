/*
 * Reads one pick location's replenishment figures from the recordset, with every quantity typed as
 * double and fetched anew on each access.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects
{
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Pick locations and the quantities to replenish them with.
    /// </summary>
    public class TordeniaLocationsToReplenishView : TordeniaViewObject
    {
        public TordeniaLocationsToReplenishView(ISboRecordset recordset)
            : base(recordset)
        {
        }

        public string ItemCode => Recordset.GetTypedValue<string>("ItemCode");

        public string StorLocCode => Recordset.GetTypedValue<string>("StorLocCode");

        public double ReplenishQty => Recordset.GetTypedValue<double>("ReplenishQty");

        public double MaxNumberOfItems => Recordset.GetTypedValue<double>("MaxNumberOfItems");

        public double QtyOnStorLoc => Recordset.GetTypedValue<double>("QtyOnStorLoc");

        public double QtyOnRepOrder => Recordset.GetTypedValue<double>("QtyOnRepOrder");

        /// <summary>
        /// QtyToReplenish and QtyToReplenishPickList are separate columns read as they stand, and
        /// no property here derives them from MaxNumberOfItems, QtyOnStorLoc or QtyOnRepOrder.
        /// </summary>
        public double QtyToReplenish => Recordset.GetTypedValue<double>("QtyToReplenish");

        public double QtyToReplenishPickList => Recordset.GetTypedValue<double>("QtyToReplenishPickList");
    }
}
