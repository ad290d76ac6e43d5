/*
 * Declares best before date generation for received goods: with Connection set, it takes an item
 * and an optional base date, returns a nullable date and whether the user may change it, and says
 * whether a manufacturing date may serve as the base.
 */
namespace Fensanix.Sbo.Logex.Data.Generators.BestBeforeDateGenerators
{
    using System;
    using Foundation.Collections;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Generates the best before date of received goods.
    /// </summary>
    public interface IBestBeforeDateReceptionGenerator
    {
        TordeniaDbConnection Connection { get; set; }

        DateTime? GenerateReceptionBestBeforeDate(TordeniaDictionary<string, TordeniaParameterValue> parameters, string itemCode, DateTime? baseDate, out bool canUserChange);

        bool CheckIfAllowToCalculateBasedOnManufacturingDate(TordeniaDictionary<string, TordeniaParameterValue> parameters);
    }
}
