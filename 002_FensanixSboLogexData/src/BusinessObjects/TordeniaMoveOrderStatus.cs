namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// Progress of a move order and of its lines.
    /// </summary>
    public enum TordeniaMoveOrderStatus
    {
        NothingMoved
    }
}
