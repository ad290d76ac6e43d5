/*
 * Reads item master rows with the add-on's item fields, the company's quantity decimals and each
 * item's packaging types. It turns them into TordeniaItemInfo objects and derives rounding and
 * catch-weight figures from them. Every read goes through ReadItemInfos, which runs one query for
 * the item rows and a second for their packaging types, then stores each found item in a static
 * cache shared by all instances and connections. GetItemInfo always queries, and so also refreshes
 * the cache, while the cached lookups query only the codes the cache lacks. Items that are not
 * found are never cached, so asking for them again queries again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;

using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Reads the item master data (OITM with the add-on's item fields) the add-on works with, and
    /// the quantity rules that follow from it.
    /// </summary>
    public class TordeniaItemAllConnectionsProvider : SboProvider
    {
        /// <summary>
        /// The statement ends with IN so that ReadItemInfos can append a parenthesised list of
        /// parameter placeholders. The two subqueries add the same values to every row: the
        /// warehouse code of the item's default location or zone (MAX picks one value, NULL when no
        /// row matches) and the company-wide quantity decimals.
        /// </summary>
        private const string ItemInfoSelect = "SELECT \"ItemCode\", \"ItemName\", \"InvntryUom\", \"InvntItem\", \"ManBtchNum\", \"ManSerNum\", \"U_TORDENIA_UOM2\", \"U_TORDENIA_ISLC\","
            + " \"U_TORDENIA_BAT2\", \"U_TORDENIA_BBD\", \"U_TORDENIA_SENU\", \"U_TORDENIA_CWIT\", \"U_TORDENIA_CWTP\", \"U_TORDENIA_CWAW\","
            + " \"U_TORDENIA_SLTY\", \"U_TORDENIA_RQSR\", \"U_TORDENIA_QQSR\", \"U_TORDENIA_DLOC\","
            + " (SELECT MAX(\"TordeniaWhsCode\") FROM \"TORDENIA_OSEL\" WHERE \"Code\" = \"OITM\".\"U_TORDENIA_DLOC\") AS \"DefaultLocationWhsCode\","
            + " (SELECT MAX(\"QtyDec\") FROM \"OADM\") AS \"QtyDec\" FROM \"OITM\" WHERE \"ItemCode\" IN ";

        /// <summary>
        /// The item infos read so far, per company database and item code.
        /// </summary>
        private static readonly Dictionary<string, TordeniaItemInfo> s_cache = new Dictionary<string, TordeniaItemInfo>();

        public TordeniaItemAllConnectionsProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// The item info read from the database now; null for an unknown item.
        /// </summary>
        public TordeniaItemInfo GetItemInfo(string itemCode)
        {
            TordeniaItemInfo itemInfo;
            // TryGetValue leaves itemInfo null when the query returned no row for the code, which
            // is how an unknown item comes back as null.
            ReadItemInfos(new[] { itemCode }).TryGetValue(itemCode, out itemInfo);
            return itemInfo;
        }

        /// <summary>
        /// The item info, read once per company and then kept; null for an unknown item.
        /// </summary>
        public TordeniaItemInfo GetCachedItemInfo(string itemCode)
        {
            // The returned dictionary holds an entry for the requested code even when the item is
            // unknown, with null as its value.
            return GetCachedItemInfoInDictionary(new[] { itemCode })[itemCode];
        }

        /// <summary>
        /// The item infos of the given items by item code; an unknown item maps to null.
        /// </summary>
        public TordeniaDictionary<string, TordeniaItemInfo> GetCachedItemInfoInDictionary(IEnumerable<string> itemCodes)
        {
            TordeniaDictionary<string, TordeniaItemInfo> result = new TordeniaDictionary<string, TordeniaItemInfo>();
            List<string> missing = new List<string>();
            // The lock covers only the cache lookups and the database read below runs outside it,
            // so two threads missing the same item may both read it; the later write then replaces
            // the earlier entry.
            lock (s_cache)
            {
                // Distinct keeps a repeated code from being looked up and added to the result
                // twice.
                foreach (string itemCode in itemCodes.Distinct())
                {
                    TordeniaItemInfo itemInfo;
                    if (s_cache.TryGetValue(CacheKey(itemCode), out itemInfo))
                    {
                        result.Add(itemCode, itemInfo);
                    }
                    else
                    {
                        missing.Add(itemCode);
                    }
                }
            }

            // The database is queried only when some code was not cached, so ReadItemInfos never
            // gets an empty list from here, and all missing codes go into one query.
            if (missing.Count > 0)
            {
                Dictionary<string, TordeniaItemInfo> read = ReadItemInfos(missing);
                foreach (string itemCode in missing)
                {
                    TordeniaItemInfo itemInfo;
                    // A code the database did not return stays null and is added as null, without
                    // being cached.
                    read.TryGetValue(itemCode, out itemInfo);
                    result.Add(itemCode, itemInfo);
                }
            }

            return result;
        }

        private string CacheKey(string itemCode)
        {
            // Prefixing the company database name keeps items of different companies apart in the
            // one static cache; for example, company A with item X gives the key "A|X".
            return Connection.ConnectionStringObject.CompanyDB + "|" + itemCode;
        }

        private Dictionary<string, TordeniaItemInfo> ReadItemInfos(IList<string> itemCodes)
        {
            Dictionary<string, TordeniaItemInfo> result = new Dictionary<string, TordeniaItemInfo>();
            // One placeholder per code, numbered by position: three codes give "@p0, @p1, @p2",
            // and the codes are passed to the command in that same order.
            string placeholders = string.Join(", ", itemCodes.Select((code, i) => "@p" + i));
            using (DbDataReader reader = ProviderCommands.Create(Connection, ItemInfoSelect + "(" + placeholders + ")", itemCodes.Cast<object>().ToArray()).ExecuteReader())
            {
                while (reader.Read())
                {
                    // Y/N flags go through IsYes, nullable text fields use as string so that a
                    // database NULL becomes null, and numeric fields fall back to 0 when NULL.
                    // Both decimal counts come from the single company QtyDec value, or 6 when it
                    // is NULL. ManageMethod is SerialNumber only for serial-managed items; every
                    // other item, batch-managed or not, gets ByBatch.
                    TordeniaItemInfo itemInfo = new TordeniaItemInfo
                    {
                        ItemCode = Convert.ToString(reader["ItemCode"]),
                        Description = Convert.ToString(reader["ItemName"]),
                        InventoryUom = Convert.ToString(reader["InvntryUom"]),
                        IsInventoryItem = IsYes(reader["InvntItem"]),
                        HasBatchnumber = IsYes(reader["ManBtchNum"]),
                        HasSAPSerialNumber = IsYes(reader["ManSerNum"]),
                        ManageMethod = IsYes(reader["ManSerNum"]) ? SboItemManageMethod.SerialNumber : SboItemManageMethod.ByBatch,
                        IsLogisticCarrier = IsYes(reader["U_TORDENIA_ISLC"]),
                        Uom2 = reader["U_TORDENIA_UOM2"] as string,
                        HasSecondBatchNumber = IsYes(reader["U_TORDENIA_BAT2"]),
                        HasBestBeforeDate = IsYes(reader["U_TORDENIA_BBD"]),
                        HasSerialNumber = IsYes(reader["U_TORDENIA_SENU"]),
                        IsCatchWeightItem = IsYes(reader["U_TORDENIA_CWIT"]),
                        CatchWeightWeightTolerancePercentage = reader["U_TORDENIA_CWTP"] is DBNull ? 0 : Convert.ToDouble(reader["U_TORDENIA_CWTP"]),
                        AverageWeightUom2 = reader["U_TORDENIA_CWAW"] is DBNull ? 0 : Convert.ToDouble(reader["U_TORDENIA_CWAW"]),
                        UomDecimals = reader["QtyDec"] is DBNull ? 6 : Convert.ToInt32(reader["QtyDec"]),
                        Uom2Decimals = reader["QtyDec"] is DBNull ? 6 : Convert.ToInt32(reader["QtyDec"]),
                        ItemStorageLocationType = reader["U_TORDENIA_SLTY"] as string,
                        ReleasedQualityStatusCodeReception = reader["U_TORDENIA_RQSR"] as string,
                        QuarantinedQualityStatusCodeReception = reader["U_TORDENIA_QQSR"] as string,
                        DefaultWarehouseLocationOrZone = new TordeniaDictionary<string, string>(),
                        ListOfPackagingTypes = new Collection<TordeniaItemPackagingTypeInfo>()
                    };
                    // The default location or zone counts for the warehouse it lies in.
                    if (!(reader["DefaultLocationWhsCode"] is DBNull))
                    {
                        // The location code is stored under its warehouse, so the dictionary holds
                        // at most one entry per item.
                        itemInfo.DefaultWarehouseLocationOrZone.Add(Convert.ToString(reader["DefaultLocationWhsCode"]), Convert.ToString(reader["U_TORDENIA_DLOC"]));
                    }
                    result[itemInfo.ItemCode] = itemInfo;
                }
            }

            // The second query reuses the same placeholders and values, and ORDER BY InternalKey
            // fixes the order in which packaging types are appended to each item's list.
            using (DbDataReader reader = ProviderCommands.Create(Connection, "SELECT \"ItemCode\", \"PackagingTypeCode\", \"Quantity\" FROM \"TORDENIA_IPTY\" WHERE \"ItemCode\" IN (" + placeholders + ") ORDER BY \"InternalKey\"",
                itemCodes.Cast<object>().ToArray()).ExecuteReader())
            {
                while (reader.Read())
                {
                    TordeniaItemInfo itemInfo;
                    // Rows whose item is not in the first result are skipped.
                    if (result.TryGetValue(Convert.ToString(reader[0]), out itemInfo))
                    {
                        itemInfo.ListOfPackagingTypes.Add(new TordeniaItemPackagingTypeInfo
                        {
                            ItemCode = itemInfo.ItemCode,
                            PackagingTypeCode = Convert.ToString(reader[1]),
                            Quantity = Convert.ToDouble(reader[2])
                        });
                    }
                }
            }

            // The cache is written under the same lock as the lookups, so readers never see the
            // shared dictionary half-updated.
            lock (s_cache)
            {
                foreach (TordeniaItemInfo itemInfo in result.Values)
                {
                    s_cache[CacheKey(itemInfo.ItemCode)] = itemInfo;
                }
            }

            return result;
        }

        private static bool IsYes(object value)
        {
            // Only an exact "Y" counts as yes; "N", NULL (which Convert.ToString turns into an
            // empty string) and any other value count as no.
            return Convert.ToString(value) == "Y";
        }

        /// <summary>
        /// The quantity rounded to the decimals of the item's unit.
        /// </summary>
        public static double RoundQuantity(TordeniaItemInfo itemInfo, double quantity)
        {
            // The number of decimals is the item's UomDecimals, that is, the company's QtyDec or 6
            // when it is NULL.
            return FormattingHelper.RoundSAPDecimal(quantity, itemInfo.UomDecimals);
        }

        public double RoundQuantity(string itemCode, double quantity)
        {
            // Uses the cached info, so the item must exist: for an unknown code the info is null,
            // and its decimals cannot be read.
            return RoundQuantity(GetCachedItemInfo(itemCode), quantity);
        }

        /// <summary>
        /// The expected weight (second unit) of a number of pieces of a catch-weight item; null for
        /// other items, which have no second quantity.
        /// </summary>
        public static double? CalculateWeightFromPieces(double quantity, TordeniaItemInfo itemInfo)
        {
            if (!itemInfo.IsCatchWeightItem)
            {
                // Without the catch-weight flag there is no second quantity, even when an average
                // weight is set.
                return null;
            }

            // For example, 10 pieces with an average weight of 2.5 give 25, rounded to the Uom2
            // decimals.
            return FormattingHelper.RoundSAPDecimal(quantity * itemInfo.AverageWeightUom2, itemInfo.Uom2Decimals);
        }

        /// <summary>
        /// The largest weight the pieces may have: the expected weight plus the item's tolerance.
        /// </summary>
        public static double GetMaximumWeightForCatchWeightItem(double quantity, TordeniaItemInfo itemInfo)
        {
            // Does not check the catch-weight flag. With the numbers above and a tolerance of 4
            // percent, the maximum is 25 * 1.04 = 26.
            return FormattingHelper.RoundSAPDecimal(quantity * itemInfo.AverageWeightUom2 * (1 + itemInfo.CatchWeightWeightTolerancePercentage / 100), itemInfo.Uom2Decimals);
        }

        /// <summary>
        /// True when the weight differs from the expected weight of the pieces by no more than the
        /// item's tolerance.
        /// </summary>
        public static bool IsCatchWeightWithinTolerance(double quantity, double quantityUom2, TordeniaItemInfo itemInfo)
        {
            // The band is symmetric around the expected weight, and this check does not round. For
            // example, 10 pieces, an average of 2.5 and 4 percent give an expected 25 and an
            // allowed difference of 1, so 24 to 26 passes and 26.5 does not; with a tolerance of
            // 0, only exactly 25 passes.
            double expected = quantity * itemInfo.AverageWeightUom2;
            return Math.Abs(quantityUom2 - expected) <= Math.Abs(expected) * itemInfo.CatchWeightWeightTolerancePercentage / 100;
        }
    }
}
