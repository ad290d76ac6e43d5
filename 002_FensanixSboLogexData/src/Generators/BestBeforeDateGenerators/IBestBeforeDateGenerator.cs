/*
 * Declares how production and disassembly receipts get a best before date: with Connection set, a
 * generator returns a nullable date plus whether the user may change it. It separately reports the
 * change, change-during-production, save-on-order and generate-on-every-receipt options.
 */
namespace Fensanix.Sbo.Logex.Data.Generators.BestBeforeDateGenerators
{
    using System;
    using Foundation.Collections;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Generates the best before date of a production or disassembly receipt.
    /// </summary>
    public interface IBestBeforeDateGenerator
    {
        TordeniaDbConnection Connection { get; set; }

        DateTime? GenerateBestBeforeDateForProduction(TordeniaDictionary<string, TordeniaParameterValue> parameters, int productionOrderDocEntry, out bool isUserAllowedToChange);

        DateTime? GenerateBestBeforeDateForDisassembly(TordeniaDictionary<string, TordeniaParameterValue> parameters, int productionOrderDocEntry, string itemCode, out bool isUserAllowedToChange);

        void GetGeneratorParameters(TordeniaDictionary<string, TordeniaParameterValue> parameters, out bool isUserAllowedToChange, out bool isUserAllowedToChangeDuringProduction, out bool saveOnProductionOrder, out bool generateBBDOnEveryReceipt);
    }
}
