namespace Fensanix.Sbo.Logex.Shared.Enums
{
    // Each enum is cast by value from and to the data layer's enum of the same meaning
    // (TordeniaMoveOrderStatus, TordeniaMoveOrderType, TordeniaMoveInOneTime,
    // TordeniaMoveOrderStockLevel), so members and order follow those enums.

    public enum MoveOrderStatus
    {
        NothingMoved
    }

    public enum MoveOrderType
    {
        PutAway,
        PutAwayProduction,
        Replenish
    }

    public enum MoveInOneTime
    {
        CanBeInOneTime,
        CannotBeMovedInOneTime,
        MustBeMovedInOneTime
    }

    public enum MoveOrderStockLevel
    {
        None
    }
}
