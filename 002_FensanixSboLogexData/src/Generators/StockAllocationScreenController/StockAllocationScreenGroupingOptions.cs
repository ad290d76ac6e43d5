namespace Fensanix.Sbo.Logex.Data.Generators.StockAllocationScreenController
{
    /// <summary>
    /// How the stock allocation screen groups its rows.
    /// </summary>
    public enum StockAllocationScreenGroupingOptions
    {
        SalesDocument,
        Customer
    }
}
