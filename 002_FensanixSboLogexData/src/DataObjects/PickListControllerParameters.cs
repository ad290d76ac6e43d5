namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// Settings with which the pick list controller picks stock for pick list lines.
    /// </summary>
    public class PickListControllerParameters
    {
        public bool CanPickFullLUFromBulk { get; set; }
        public bool MustFirstPickFullLUFromBulk { get; set; }
        public bool CanPickBulkQtyFromBulk { get; set; }
        public bool OnlyPickFromItemUnderDock { get; set; }
        public string CustomStockOrderBy { get; set; }
    }
}
