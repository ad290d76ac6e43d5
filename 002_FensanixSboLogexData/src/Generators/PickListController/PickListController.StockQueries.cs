/*
 * Holds the stock lookups of the pick list controller: the locations under a dock, the locations
 * excluded from picking, and the free stock a pick list line may draw from. Each one runs SQL
 * through SboRecordsetHelperCommon and logs through the shared s_log. The instance queries use
 * Connection, while GetDisallowedLocations takes the connection as an argument, so it can run
 * without a controller instance.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.ViewObjects;

namespace Fensanix.Sbo.Logex.Data.Generators.PickListController
{
    public partial class PickListController
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The storage locations whose parent element is the dock.
        /// </summary>
        private Collection<string> GetLocationsUnderDock(string dockCode)
        {
            var locations = new Collection<string>();
            using (ISboRecordset recordset = SboRecordsetHelperCommon.RunQuery(s_log, "SELECT \"Code\" FROM \"TORDENIA_OSEL\" WHERE \"ParentCode\" = @dock", Connection,
                new Dictionary<string, object> { { "@dock", dockCode } }))
            {
                // Every row is copied before the using block disposes the recordset, so the
                // returned collection stays usable afterwards.
                for (; !recordset.EoF; recordset.MoveNext())
                {
                    locations.Add(recordset.GetTypedValue<string>("Code"));
                }
            }
            return locations;
        }

        /// <summary>
        /// The locations that must not be picked from, as cached at start-up.
        /// </summary>
        private static HashSet<string> GetDisallowedLocations(TordeniaDbConnection connection)
        {
            // A HashSet gives fast membership checks and drops duplicate codes.
            var locations = new HashSet<string>();
            using (ISboRecordset recordset = SboRecordsetHelperCommon.RunQuery(s_log, "SELECT \"Code\" FROM \"TORDENIA_DISALLOWED_LOCATIONS_FOR_PICKING\"", connection))
            {
                for (; !recordset.EoF; recordset.MoveNext())
                {
                    locations.Add(recordset.GetTypedValue<string>("Code"));
                }
            }
            return locations;
        }

        /// <summary>
        /// The free stock of the line's item (and of its batch, quality status and logistic unit when the line
        /// names them) per location and logistic unit in the warehouse; stock locked for the line's base does
        /// not count as taken. "*BIGGEST PALLET FIRST*" (and no order) gives the biggest quantity first;
        /// other orders give the pick locations first, in their pick sequence.
        /// </summary>
        private TordeniaGetFreeStockDetailView GetFreeStockOnPickLocations(string warehouse, TordeniaPickList pickList, TordeniaPickListLine pickListLine, PickListControllerParameters parameters)
        {
            // Matches lock rows to an inventory row on item, location, logistic unit and batch
            // info. The <=> operator is null-safe equality, so a null unit or batch key matches a
            // null lock key. Locks whose base type, entry and line all equal this line's own base
            // are excluded, so stock already reserved for this line stays available to it.
            string lockFilter = "L.\"ItemCode\" = I.\"ItemCode\" AND L.\"StorLocCode\" = I.\"StorLocCode\" AND L.\"LogUnitIdentKey\" <=> I.\"LogUnitIdentKey\""
                + " AND L.\"ItemTransactionalInfoKey\" <=> I.\"ItemTransactionalInfoKey\""
                + " AND NOT (L.\"BaseType\" <=> @baseType AND L.\"BaseEntry\" <=> @baseEntry AND L.\"BaseLine\" <=> @baseLine)";
            // Free quantity per item, location and unit is stock minus locks held for other
            // documents; for example, 100 on hand with 30 locked elsewhere gives 70, and rows at
            // zero or below are dropped by the outer filter. A location without an OSSL row gets
            // sequence 0. The order is biggest quantity first when CustomStockOrderBy is empty or
            // the biggest-pallet marker; any other value gives pick locations first, then
            // sequence, then location code.
            string sql = "SELECT * FROM (SELECT I.\"ItemCode\", I.\"StorLocCode\" AS \"StorageLocation\", I.\"LogUnitIdentKey\", IFNULL(S.\"Sequence\", 0) AS \"Sequence\","
                + " SUM(I.\"Quantity\" - IFNULL((SELECT SUM(L.\"Quantity\") FROM \"TORDENIA_INLD\" L WHERE " + lockFilter + "), 0)) AS \"Quantity\","
                + " SUM(I.\"QuantityUom2\") AS \"QuantityUom2\","
                + " MAX(CASE WHEN U.\"FullPallet\" = 'Y' THEN 1 ELSE 0 END) AS \"IsFullPallet\","
                + " MAX(CASE WHEN S.\"IsPickLocation\" = 'Y' THEN 1 ELSE 0 END) AS \"IsPickLocation\""
                + " FROM \"TORDENIA_INVT\" I INNER JOIN \"TORDENIA_OSEL\" E ON E.\"Code\" = I.\"StorLocCode\""
                + " LEFT JOIN \"TORDENIA_OSSL\" S ON S.\"Code\" = I.\"StorLocCode\" LEFT JOIN \"TORDENIA_LUID\" U ON U.\"InternalKey\" = I.\"LogUnitIdentKey\""
                + " WHERE I.\"ItemCode\" = @itemCode AND E.\"TordeniaWhsCode\" = @whsCode"
                + " AND (@itriKey IS NULL OR I.\"ItemTransactionalInfoKey\" = @itriKey) AND (@qualityStatus IS NULL OR I.\"QualityStatusCode\" = @qualityStatus)"
                + " AND (@luid IS NULL OR I.\"LogUnitIdentKey\" = @luid)"
                + " GROUP BY I.\"ItemCode\", I.\"StorLocCode\", I.\"LogUnitIdentKey\", S.\"Sequence\") F WHERE F.\"Quantity\" > 0 ORDER BY "
                + (parameters.CustomStockOrderBy == "*BIGGEST PALLET FIRST*" || string.IsNullOrEmpty(parameters.CustomStockOrderBy)
                    ? "F.\"Quantity\" DESC, F.\"Sequence\""
                    : "F.\"IsPickLocation\" DESC, F.\"Sequence\", F.\"StorageLocation\"");
            // Optional filters are switched off by passing null: a null batch key, quality status
            // or unit key makes its "@x IS NULL OR" condition true, so the line narrows only the
            // stock it names.
            var values = new Dictionary<string, object>
            {
                { "@itemCode", pickListLine.ItemCode },
                { "@whsCode", warehouse },
                { "@itriKey", pickListLine.ItemTransactionalInfoKey },
                { "@qualityStatus", pickListLine.QualityStatusCode },
                { "@luid", pickListLine.OnlyForLogisticUnitIdentKey },
                { "@baseType", pickListLine.BaseType },
                { "@baseEntry", pickListLine.BaseEntry },
                { "@baseLine", pickListLine.BaseLine }
            };
            // The recordset is not disposed here; the view receives it still open.
            return new TordeniaGetFreeStockDetailView(SboRecordsetHelperCommon.RunQuery(s_log, sql, Connection, values));
        }
    }
}
