/*
 * Contract for creating replenish orders for the given storage location codes, driven by the
 * supplied parameters over the assigned connection.
 */
namespace Fensanix.Sbo.Logex.Data.Generators.ReplenishmentGenerators
{
    using System.Collections.Generic;
    using Foundation.Collections;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Creates the replenish orders for pick locations.
    /// </summary>
    public interface IReplenishmentGenerator
    {
        TordeniaDbConnection Connection { get; set; }

        void CreateReplenishOrders(TordeniaDictionary<string, TordeniaParameterValue> parameters, List<string> locationCodes);
    }
}
