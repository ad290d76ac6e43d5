namespace Fensanix.Sbo.Logex.Data.SearchParams
{
    /// <summary>
    /// The level of detail at which free stock is grouped.
    /// </summary>
    public enum InventoryGroupingLevel
    {
        BatchNumberBestBeforeDate,
        LUID
    }
}
