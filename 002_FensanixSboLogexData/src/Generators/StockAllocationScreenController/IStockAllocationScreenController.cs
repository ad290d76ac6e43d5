/*
 * Each of the three lookups takes the same pair of inputs, the parameter values and a grouping
 * option, and returns a string. Connection is settable, so whoever creates an implementation can
 * hand it the database connection before asking.
 */
namespace Fensanix.Sbo.Logex.Data.Generators.StockAllocationScreenController
{
    using Foundation.Collections;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Names the view, sort order and localization key of the stock allocation screen.
    /// </summary>
    public interface IStockAllocationScreenController
    {
        TordeniaDbConnection Connection { get; set; }

        string GetViewName(TordeniaDictionary<string, TordeniaParameterValue> parameters, StockAllocationScreenGroupingOptions groupingOption);

        string GetOrderBy(TordeniaDictionary<string, TordeniaParameterValue> parameters, StockAllocationScreenGroupingOptions groupingOption);

        string GetLocalizationKey(TordeniaDictionary<string, TordeniaParameterValue> parameters, StockAllocationScreenGroupingOptions groupingOption);
    }
}
