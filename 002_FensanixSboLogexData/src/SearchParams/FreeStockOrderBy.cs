namespace Fensanix.Sbo.Logex.Data.SearchParams
{
    /// <summary>
    /// The order in which free stock is offered.
    /// </summary>
    public enum FreeStockOrderBy
    {
        FEFO_PickLocation
    }
}
