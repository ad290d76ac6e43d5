namespace Fensanix.Sbo.Logex.Data.SearchParams
{
    /// <summary>
    /// The level of detail of the inventory report.
    /// </summary>
    public enum InventoryReportGroupByParameter
    {
        Detail
    }
}
