namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// The stock level a move order line is created for.
    /// </summary>
    public enum TordeniaMoveOrderStockLevel
    {
    }
}
