namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// The stock level a move order line is created for.
    /// </summary>
    public enum TordeniaMoveOrderStockLevel
    {
        // The level of a line that no creator sets: the enum's default value is stored.
        None
    }
}
