using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;
using System.Reflection;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.SearchObjects;
using Fensanix.Sbo.Logex.Data.SearchParams;
using Fensanix.Sbo.Logex.Data.ViewObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Reads the stock (TORDENIA_INVT): the stock records themselves, their quantities and the
    /// part of them that no locking holds.
    /// </summary>
    public class TordeniaInventoryProvider : SboProvider
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Stands in for an empty key list: no stock record has it, so the query finds nothing.
        /// </summary>
        private const int NoInventoryKey = -1;

        public TordeniaInventoryProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// The stock records with the given keys.
        /// </summary>
        public TordeniaInventoryView GetInventoryForKeys(IList<int> inventoryKeys)
        {
            return GetInventoryView<TordeniaInventoryView>(inventoryKeys, null);
        }

        private T GetInventoryView<T>(IList<int> inventoryKeys, string orderBy)
        {
            string query = SboCommands.GetQueryGetInventoryForKey(inventoryKeys.Count == 0 ? new List<int> { NoInventoryKey } : inventoryKeys, Connection.DbTool);
            return SboRecordsetHelperCommon.RunQuery<T>(s_log, orderBy == null ? query : query + " ORDER BY " + orderBy, Connection);
        }

        /// <summary>
        /// The storage location the logistic unit is on; null when it holds no stock.
        /// </summary>
        public string GetLocationOfLUID(int luid)
        {
            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, SboCommands.GetLocationOfLuid(luid, Connection.DbCultureInfo), Connection))
            {
                return rs.EoF ? null : rs.GetTypedValue<string>("StorLocCode");
            }
        }

        /// <summary>
        /// The stock quantity of an item that matches the filters; the quantity in the second unit
        /// comes back through <paramref name="quantityUom2"/> (null when no stock record has one).
        /// With a check flag set, a null filter value only matches stock without that value.
        /// </summary>
        public double GetStockQuantity(string itemCode, int? itemTransactionalInfoKey, bool checkSpecificItemTransactionalInfoKey, string batchNumber, DateTime? bestBeforeDate,
            string locationCode, string qualityStatusCode, int? luid, bool checkSpecificBatchBestBefore, bool checkSpecificLUID, bool updateLock, out double? quantityUom2)
        {
            Collection<string> qualityStatusCodes = string.IsNullOrEmpty(qualityStatusCode) ? null : new Collection<string> { qualityStatusCode };
            string query = SboCommands.GetQueryGetQuantityForSpecificItemExtended(itemCode, itemTransactionalInfoKey, checkSpecificItemTransactionalInfoKey, batchNumber, bestBeforeDate,
                locationCode, qualityStatusCodes, luid, checkSpecificBatchBestBefore, checkSpecificLUID, updateLock, null, Connection.DbTool);
            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
            {
                quantityUom2 = null;
                if (rs.EoF)
                {
                    return 0;
                }

                if (rs.GetTypedValue<int>(SboRecordsetHelperCommon.GetSpecialColumnNameForNullCheck("QuantityUom2")) == 0)
                {
                    quantityUom2 = rs.GetTypedValue<double>("QuantityUom2");
                }

                return rs.GetTypedValue<double?>("Quantity") ?? 0;
            }
        }

        /// <summary>
        /// True when the logistic unit holds only the item, exactly the given quantity of it.
        /// </summary>
        public bool IsFullMonoPallet(int luid, string itemCode, double quantity)
        {
            using (DbDataReader reader = ProviderCommands.Create(Connection, "SELECT COUNT(DISTINCT \"ItemCode\"), MAX(\"ItemCode\"), SUM(\"Quantity\") FROM \"TORDENIA_INVT\" WHERE \"LogUnitIdentKey\" = @p0", luid).ExecuteReader())
            {
                return reader.Read() && Convert.ToInt32(reader[0]) == 1 && Convert.ToString(reader[1]) == itemCode
                    && Math.Abs(Convert.ToDouble(reader[2]) - quantity) < 0.000001;
            }
        }

        /// <summary>
        /// The stock of the item in the warehouse, except on the location to replenish, with one of
        /// the quality statuses; with order "FEFO" the first to expire comes first, otherwise the
        /// oldest stock record.
        /// </summary>
        public TordeniaInventoryView GetInventoryForFEFOForReplenishment(string destinationLocationCode, string tordeniaWarehouseCode, string itemCode, Collection<string> qualityStatusCodes, string orderBy)
        {
            List<object> values = new List<object> { itemCode, tordeniaWarehouseCode, destinationLocationCode };
            string sql = "SELECT \"TORDENIA_INVT\".\"InternalKey\" FROM \"TORDENIA_INVT\" INNER JOIN \"TORDENIA_OSEL\" ON \"TORDENIA_OSEL\".\"Code\" = \"TORDENIA_INVT\".\"StorLocCode\""
                + " WHERE \"TORDENIA_INVT\".\"ItemCode\" = @p0 AND \"TORDENIA_OSEL\".\"TordeniaWhsCode\" = @p1 AND \"TORDENIA_INVT\".\"StorLocCode\" <> @p2 AND \"TORDENIA_INVT\".\"Quantity\" > 0"
                + " AND \"TORDENIA_INVT\".\"QualityStatusCode\" IN (" + Placeholders(values, qualityStatusCodes) + ")";
            return GetInventoryView<TordeniaInventoryView>(ProviderCommands.ReadKeys(Connection, sql, values.ToArray()), StockOrder(orderBy == "FEFO"));
        }

        private static string StockOrder(bool firstExpiringFirst)
        {
            string byKey = "\"TORDENIA_INVT\".\"InternalKey\"";
            return firstExpiringFirst ? "CASE WHEN \"TORDENIA_ITRI\".\"BestBeforeDate\" IS NULL THEN 1 ELSE 0 END, \"TORDENIA_ITRI\".\"BestBeforeDate\", " + byKey : byKey;
        }

        /// <summary>
        /// Adds the values as parameters after those already in the list and returns their
        /// placeholders, separated by commas.
        /// </summary>
        private static string Placeholders(List<object> values, IEnumerable<string> added)
        {
            List<string> placeholders = new List<string>();
            foreach (string value in added)
            {
                placeholders.Add("@p" + values.Count);
                values.Add(value);
            }

            return string.Join(", ", placeholders);
        }

        /// <summary>
        /// The stock records of the report's item, storage location, logistic unit and
        /// transactional info (each filter only when given), one row per record.
        /// </summary>
        public TordeniaInventoryReportView GetInventoryReport(InventoryReportParams reportParams)
        {
            List<object> values = new List<object>();
            string sql = "SELECT \"InternalKey\" FROM \"TORDENIA_INVT\" WHERE 1 = 1";
            sql += Filter(values, "ItemCode", reportParams.ItemCodeFrom);
            sql += Filter(values, "StorLocCode", reportParams.StorageLocationFrom);
            sql += Filter(values, "LogUnitIdentKey", string.IsNullOrEmpty(reportParams.LUID) ? null : (object)Convert.ToInt32(reportParams.LUID));
            sql += Filter(values, "ItemTransactionalInfoKey", string.IsNullOrEmpty(reportParams.ItemTransactionalInfoKey) ? null : (object)Convert.ToInt32(reportParams.ItemTransactionalInfoKey));
            return GetInventoryView<TordeniaInventoryReportView>(ProviderCommands.ReadKeys(Connection, sql, values.ToArray()), StockOrder(false));
        }

        private static string Filter(List<object> values, string column, object value)
        {
            if (value == null || (value is string && (string)value == string.Empty))
            {
                return string.Empty;
            }

            values.Add(value);
            return " AND \"" + column + "\" = @p" + (values.Count - 1);
        }

        /// <summary>
        /// The stock of an item that no locking holds, one row per transactional info (or per
        /// logistic unit at that grouping level), without empty rows. Lockings of the document
        /// line to ignore do not count; with a date, stock expiring before it (plus the customer's
        /// shelf life when asked) is left out, and so is stock on the locations disallowed for
        /// picking when asked. With order FEFO the first to expire comes first.
        /// </summary>
        public T GetFreeStock<T>(GetFreeStockParams freeStockParams)
        {
            bool byLuid = freeStockParams.GroupingLevel == InventoryGroupingLevel.LUID;
            string groupColumn = byLuid ? "LogUnitIdentKey" : "ItemTransactionalInfoKey";
            DateTime? expiryLimit = freeStockParams.DateToGetExpiredStock;
            if (expiryLimit.HasValue && freeStockParams.AddShelfLifeToDateToGetExpiredStock && !string.IsNullOrEmpty(freeStockParams.CardCode))
            {
                int? shelfLife = new TordeniaShelfLifeItemBusinessPartnerProvider(Connection).GetShelfLifeOfItemBusinessPartnerAndCountryCode(freeStockParams.ItemCode, freeStockParams.CardCode, null);
                expiryLimit = expiryLimit.Value.AddDays(shelfLife ?? 0);
            }

            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "@itemCode", freeStockParams.ItemCode },
                { "@whsCode", freeStockParams.TordeniaWarehouseCode },
                { "@itriKey", freeStockParams.ItemTransactionalInfoKey },
                { "@luid", freeStockParams.LogisticUnitIdentificationKey },
                { "@expiryLimit", expiryLimit },
                { "@ignoreType", freeStockParams.IgnoreDocType },
                { "@ignoreEntry", freeStockParams.IgnoreDocEntry },
                { "@ignoreLine", freeStockParams.IgnoreDocLine }
            };

            string qualityStatusFilter = string.Empty;
            if (freeStockParams.QualityStatusCodes != null && freeStockParams.QualityStatusCodes.Count > 0)
            {
                List<string> placeholders = new List<string>();
                foreach (string qualityStatusCode in freeStockParams.QualityStatusCodes)
                {
                    string name = "@qs" + placeholders.Count;
                    placeholders.Add(name);
                    parameters.Add(name, qualityStatusCode);
                }

                qualityStatusFilter = " AND I.\"QualityStatusCode\" IN (" + string.Join(", ", placeholders) + ")";
            }

            string sql = "SELECT * FROM (SELECT I.\"" + groupColumn + "\" AS \"" + groupColumn + "\", MAX(I.\"ItemCode\") AS \"ItemCode\", MAX(T.\"BatchNumber\") AS \"BatchNumber\","
                + " MAX(T.\"BestBeforeDate\") AS \"BestBeforeDate\", SUM(I.\"Quantity\") - IFNULL((SELECT SUM(L.\"Quantity\") FROM \"TORDENIA_INLD\" L"
                + " WHERE L.\"ItemCode\" = @itemCode AND L.\"" + groupColumn + "\" = I.\"" + groupColumn + "\""
                + " AND (@whsCode IS NULL OR L.\"TordeniaWhsCode\" IS NULL OR L.\"TordeniaWhsCode\" = @whsCode)"
                + " AND NOT (L.\"BaseType\" <=> @ignoreType AND L.\"BaseEntry\" <=> @ignoreEntry AND L.\"BaseLine\" <=> @ignoreLine)), 0) AS \"Quantity\""
                + " FROM \"TORDENIA_INVT\" I LEFT JOIN \"TORDENIA_OSEL\" E ON E.\"Code\" = I.\"StorLocCode\" LEFT JOIN \"TORDENIA_ITRI\" T ON T.\"InternalKey\" = I.\"ItemTransactionalInfoKey\""
                + " WHERE I.\"ItemCode\" = @itemCode AND (@whsCode IS NULL OR E.\"TordeniaWhsCode\" = @whsCode)"
                + " AND (@itriKey IS NULL OR I.\"ItemTransactionalInfoKey\" = @itriKey) AND (@luid IS NULL OR I.\"LogUnitIdentKey\" = @luid)"
                + " AND (@expiryLimit IS NULL OR T.\"BestBeforeDate\" IS NULL OR T.\"BestBeforeDate\" >= @expiryLimit)"
                + qualityStatusFilter
                + (freeStockParams.ExcludeDisallowedLocations ? " AND I.\"StorLocCode\" NOT IN (SELECT \"Code\" FROM \"TORDENIA_DISALLOWED_LOCATIONS_FOR_PICKING\")" : string.Empty)
                + " GROUP BY I.\"" + groupColumn + "\") F WHERE F.\"Quantity\" > 0 ORDER BY "
                + (freeStockParams.OrderBy == FreeStockOrderBy.FEFO_PickLocation ? "CASE WHEN F.\"BestBeforeDate\" IS NULL THEN 1 ELSE 0 END, F.\"BestBeforeDate\", " : string.Empty)
                + "F.\"" + groupColumn + "\"";

            return SboRecordsetHelperCommon.RunQuery<T>(s_log, sql, Connection, parameters);
        }
    }
}
