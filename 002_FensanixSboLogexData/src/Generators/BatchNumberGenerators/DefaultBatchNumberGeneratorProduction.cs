/*
 * Produces the batch number for a production receipt as today's date in yyyyMMdd form, and reads
 * the batch number change rights from the parameter set under the BNG- keys, each defaulting to
 * false. Both methods read BNG-UAC, so the change right reported with a number matches the one
 * GetGeneratorParameters gives.
 */
using System;
using System.Globalization;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;

namespace Fensanix.Sbo.Logex.Data.Generators.BatchNumberGenerators
{
    /// <summary>
    /// The batch number of a production receipt is the production date (yyyyMMdd). The change rights come from the
    /// parameters (default: no).
    /// </summary>
    public class DefaultBatchNumberGeneratorProduction : SboProvider, IBatchNumberGeneratorProduction
    {
        public string GenerateBatchNumberForProduction(TordeniaDictionary<string, TordeniaParameterValue> parameters, int productionOrderDocEntry, out bool isUserAllowedToChange)
        {
            isUserAllowedToChange = TordeniaParameterValueProvider.GetParameterValue(parameters, "BNG-UAC", false);
            // InvariantCulture keeps the date digits the same whatever the thread culture.
            // productionOrderDocEntry is not read, so all receipts made on one day get the same
            // number.
            return DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        public void GetGeneratorParameters(TordeniaDictionary<string, TordeniaParameterValue> parameters, out bool isUserAllowedToChange, out bool isUserAllowedToChangeDuringProduction, out bool saveOnProductionOrder)
        {
            isUserAllowedToChange = TordeniaParameterValueProvider.GetParameterValue(parameters, "BNG-UAC", false);
            isUserAllowedToChangeDuringProduction = TordeniaParameterValueProvider.GetParameterValue(parameters, "BNG-UACP", false);
            saveOnProductionOrder = TordeniaParameterValueProvider.GetParameterValue(parameters, "BNG-SOPO", false);
        }
    }
}
