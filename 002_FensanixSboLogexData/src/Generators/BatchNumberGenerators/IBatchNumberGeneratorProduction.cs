/*
 * Declares the batch number generator contract for production receipts: once Connection is set, a
 * caller can get the number together with whether the user may change it, or get all three change
 * and save flags at once.
 */
namespace Fensanix.Sbo.Logex.Data.Generators.BatchNumberGenerators
{
    using Foundation.Collections;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Generates the batch number of a production receipt.
    /// </summary>
    public interface IBatchNumberGeneratorProduction
    {
        TordeniaDbConnection Connection { get; set; }

        string GenerateBatchNumberForProduction(TordeniaDictionary<string, TordeniaParameterValue> parameters, int productionOrderDocEntry, out bool isUserAllowedToChange);

        void GetGeneratorParameters(TordeniaDictionary<string, TordeniaParameterValue> parameters, out bool isUserAllowedToChange, out bool isUserAllowedToChangeDuringProduction, out bool saveOnProductionOrder);
    }
}
