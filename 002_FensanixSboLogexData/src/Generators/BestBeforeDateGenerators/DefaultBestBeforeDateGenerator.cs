/*
 * Computes best before dates for production, disassembly and goods receipts by adding an item's
 * expiry definition to a base date. It also reports change rights and generator options read from
 * the BBD- parameter keys, each defaulting to false. Production first looks up the item of the
 * production order, while disassembly and reception take the item code directly, and reception may
 * count from a manufacturing date. Every date path ends in GetBestBeforeDate, which queries the
 * database, so Connection must be set before any of them is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data.Generators.BestBeforeDateGenerators
{
    /// <summary>
    /// The best before date is the production (or given manufacturing) date plus the years, months and days of the
    /// item's expiry definition, moved to the end of that month when the definition says so; an item without an
    /// expiry definition gets none. The change rights come from the parameters (default: no).
    /// </summary>
    public class DefaultBestBeforeDateGenerator : SboProvider, IBestBeforeDateGenerator, IBestBeforeDateReceptionGenerator
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public DateTime? GenerateBestBeforeDateForProduction(TordeniaDictionary<string, TordeniaParameterValue> parameters, int productionOrderDocEntry, out bool isUserAllowedToChange)
        {
            isUserAllowedToChange = TordeniaParameterValueProvider.GetParameterValue(parameters, "BBD-UAC", false);
            using (ISboRecordset order = SboRecordsetHelperCommon.RunQuery(s_log, "SELECT \"ItemCode\" FROM \"OWOR\" WHERE \"DocEntry\" = @docEntry", Connection,
                       new Dictionary<string, object> { { "@docEntry", productionOrderDocEntry } }))
            {
                // A production order entry with no OWOR row gives null rather than an error, the
                // same result as an item without an expiry definition.
                return order.EoF ? null : GetBestBeforeDate(order.GetTypedValue<string>("ItemCode"), DateTime.Today);
            }
        }

        public DateTime? GenerateBestBeforeDateForDisassembly(TordeniaDictionary<string, TordeniaParameterValue> parameters, int productionOrderDocEntry, string itemCode, out bool isUserAllowedToChange)
        {
            isUserAllowedToChange = TordeniaParameterValueProvider.GetParameterValue(parameters, "BBD-UAC", false);
            // productionOrderDocEntry is not read here, so the date depends only on the item and
            // today.
            return GetBestBeforeDate(itemCode, DateTime.Today);
        }

        public void GetGeneratorParameters(TordeniaDictionary<string, TordeniaParameterValue> parameters, out bool isUserAllowedToChange, out bool isUserAllowedToChangeDuringProduction, out bool saveOnProductionOrder, out bool generateBBDOnEveryReceipt)
        {
            isUserAllowedToChange = TordeniaParameterValueProvider.GetParameterValue(parameters, "BBD-UAC", false);
            isUserAllowedToChangeDuringProduction = TordeniaParameterValueProvider.GetParameterValue(parameters, "BBD-UACP", false);
            saveOnProductionOrder = TordeniaParameterValueProvider.GetParameterValue(parameters, "BBD-SOPO", false);
            generateBBDOnEveryReceipt = TordeniaParameterValueProvider.GetParameterValue(parameters, "BBD-GER", false);
        }

        /// <summary>
        /// Counts from the given manufacturing date, or from today.
        /// </summary>
        public DateTime? GenerateReceptionBestBeforeDate(TordeniaDictionary<string, TordeniaParameterValue> parameters, string itemCode, DateTime? baseDate, out bool canUserChange)
        {
            canUserChange = TordeniaParameterValueProvider.GetParameterValue(parameters, "BBD-UAC", false);
            // A null baseDate falls back to today, so a caller that does not count from a
            // manufacturing date can pass null.
            return GetBestBeforeDate(itemCode, baseDate ?? DateTime.Today);
        }

        public bool CheckIfAllowToCalculateBasedOnManufacturingDate(TordeniaDictionary<string, TordeniaParameterValue> parameters)
        {
            return TordeniaParameterValueProvider.GetParameterValue(parameters, "BBD-CBMD", false);
        }

        private DateTime? GetBestBeforeDate(string itemCode, DateTime baseDate)
        {
            using (ISboRecordset definition = SboRecordsetHelperCommon.RunQuery(s_log, SboCommands.GetQueryGetExpiryDefinitionForProduction(itemCode, Connection.DbTool), Connection))
            {
                // With no expiry definition row the item has no best before date, so null is
                // returned rather than the base date.
                if (definition.EoF)
                {
                    return null;
                }
                // Only the date part is used, and years, then months, then days are added in that
                // order. For example, from the 31st of January plus 1 month and 2 days, AddMonths
                // clamps to the last day of February, and the two days then land in early March.
                DateTime date = baseDate.Date.AddYears(ToInt(definition["U_TORDENIA_YEAR"])).AddMonths(ToInt(definition["U_TORDENIA_MONT"])).AddDays(ToInt(definition["U_TORDENIA_DAYS"]));
                // When U_TORDENIA_ENDM is Y, the date moves to the last day of its month, so a
                // computed 10th of April becomes the 30th of April. Any other value keeps the
                // computed date.
                return definition.GetTypedValue<string>("U_TORDENIA_ENDM") == "Y" ? new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month)) : date;
            }
        }

        private static int ToInt(object value)
        {
            // Null, DBNull and blank values count as 0, so a missing part of the definition adds
            // nothing. Non-numeric text still throws from Convert.ToInt32.
            return value == null || value is DBNull || string.IsNullOrWhiteSpace(Convert.ToString(value, CultureInfo.InvariantCulture)) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }
    }
}
