namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// Kind of move order; TordeniaMoveOrderTypeConvertor maps it to the stored code.
    /// </summary>
    public enum TordeniaMoveOrderType
    {
        PutAway,
        PutAwayProduction,
        Replenish
    }
}
