using System.Globalization;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Sbo.Logex.Shared;

namespace Fensanix.Sbo.Logex.Data {
    /// <summary>
    /// SELECTek amiket nem tudunk ServiceLayerrel lekérdezni.
    /// </summary>
    public static partial class SboCommands {

        /// <summary>
        /// Builds a query that returns the pick list's RouteKey only when its route has DocStatus
        /// 'C'. The inner join drops pick lists whose RouteKey matches no route, so an empty result
        /// means either no route or a route that is not closed.
        /// </summary>
        public static string GetQueryGetClosedRouteForPickList(int pickListDocEntry, CultureInfo cultureDatabase) {
            System.Text.StringBuilder queryBuilder = new System.Text.StringBuilder();
            queryBuilder.Append("SELECT ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "RouteKey");
            queryBuilder.Append(" FROM ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLHE"));
            queryBuilder.Append(" INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_RTHE"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_RTHE", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "RouteKey");
            queryBuilder.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "DocEntry");
            queryBuilder.Append(" = ");
            // The document entry is formatted with the database culture rather than the thread
            // culture, so the literal matches the database's number format.
            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(pickListDocEntry, cultureDatabase));
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_RTHE", "DocStatus");
            queryBuilder.Append(" = ");
            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("C", cultureDatabase));
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Builds the grouped query of open sales documents with per-document open and total
        /// figures. A null or empty tordeniaWhsCode means all warehouses. The text is then passed on,
        /// and this method returns whatever that call returns.
        /// </summary>
        public static string GetQueryGetAllOpenSalesDocsNotDelivered(string tordeniaWhsCode, DbTool dbTool) {
            DbQueryBuilder queryBuilder = dbTool.GetQueryBuilder(false);
            queryBuilder.Append("SELECT ");
            // Every non-aggregated column selected here must also appear in the GROUP BY at the
            // end, or the database rejects the query.
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "ObjType", "ObjType");
            queryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "DocEntry", "DocEntry");
            queryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "DocNum", "DocNum");
            queryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "CardCode", "CardCode");
            queryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "CardName", "CardName");
            queryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "ShipToCode", "ShipToCode");
            queryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "Address2", "ShipToAddress");
            queryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "DocDueDate", "DocDueDate");
            queryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OSHP", "TrnspName", "ShippingType");
            queryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "NumAtCard", "NumAtCard");
            queryBuilder.Append(", ");
            queryBuilder.Append("SUM(");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "OpenQty");
            queryBuilder.Append(") AS \"OpenQuantity\"");
            queryBuilder.Append(", ");
            queryBuilder.Append("SUM(");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OITM_MEASUREMENTS", "SVolume");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OLGT", "SizeInMM");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OLGT", "SizeInMM");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OLGT", "SizeInMM");
            queryBuilder.Append(" * ");
            // SizeInMM cubed gives cubic millimetres, and 1E-9 turns that into cubic metres. For
            // example, SVolume 2 with SizeInMM 100 gives 2 * 100^3 * 1E-9 = 0.002 per unit, which
            // is then multiplied by the open quantity.
            queryBuilder.Append("1E-9");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "OpenQty");
            queryBuilder.Append(") AS \"OpenVolume\"");
            queryBuilder.Append(", ");
            queryBuilder.Append("SUM(");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OITM_MEASUREMENTS", "SWeight1");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OWGT", "WightInMG");
            queryBuilder.Append(" * ");
            // WightInMG * 1E-6 turns milligrams into kilograms. For example, SWeight1 500 with
            // WightInMG 1000 gives 0.5 per unit.
            queryBuilder.Append("1E-6");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "OpenQty");
            queryBuilder.Append(") AS \"OpenWeight\"");
            queryBuilder.Append(", ");
            queryBuilder.Append("SUM(");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "LineTotal");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "OpenQty");
            // Prorates the line total to the open part. For example, LineTotal 100, Quantity 10
            // and OpenQty 4 give 40.
            queryBuilder.Append(" / ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "Quantity");
            queryBuilder.Append(") AS \"OpenPrice\"");
            queryBuilder.Append(", ");
            queryBuilder.Append("SUM(");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "Quantity");
            queryBuilder.Append(") AS \"TotalQuantity\"");
            queryBuilder.Append(", ");
            // Counts distinct items, not lines, so two lines of the same item count once.
            queryBuilder.Append("COUNT(DISTINCT ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "ItemCode");
            queryBuilder.Append(") AS \"UniqueItems\"");
            queryBuilder.Append(", ");
            queryBuilder.Append("SUM(");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OITM_MEASUREMENTS", "SVolume");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OLGT", "SizeInMM");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OLGT", "SizeInMM");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OLGT", "SizeInMM");
            queryBuilder.Append(" * ");
            queryBuilder.Append("1E-9");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "Quantity");
            queryBuilder.Append(") AS \"TotalVolume\"");
            queryBuilder.Append(", ");
            queryBuilder.Append("SUM(");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OITM_MEASUREMENTS", "SWeight1");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OWGT", "WightInMG");
            queryBuilder.Append(" * ");
            queryBuilder.Append("1E-6");
            queryBuilder.Append(" * ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "Quantity");
            queryBuilder.Append(") AS \"TotalWeight\"");
            queryBuilder.Append(", ");
            queryBuilder.Append("SUM(");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "LineTotal");
            queryBuilder.Append(") AS \"TotalPrice\"");
            queryBuilder.Append("\r\n FROM ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OINV"));
            queryBuilder.Append("\r\n INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("INV1"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "DocEntry");
            queryBuilder.Append("\r\n INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OITM_MANAGED_BY_TORDENIA"));
            // Only this join carries the builder's no-lock hint.
            queryBuilder.Append(queryBuilder.WITH_NOLOCK);
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemCode");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "ItemCode");
            queryBuilder.Append("\r\n INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OCRD"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "CardCode"); 
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OCRD", "CardCode");
            // These are left joins, so a line with no shipping type, lock row, measurement or unit
            // still counts. Its volume or weight term is NULL, which SUM skips, and a document
            // whose lines all lack measurements gets a NULL total.
            queryBuilder.Append("\r\n LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OSHP"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "TrnspCode");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OSHP", "TrnspCode");
            // The lock row is matched on document, line and object type together.
            queryBuilder.Append("\r\n LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_DOLL"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_DOLL", "DocEntry"); 
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "DocEntry");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_DOLL", "LineNum");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "LineNum");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_DOLL", "ObjType");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "ObjType");
            queryBuilder.Append("\r\n LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OITM_MEASUREMENTS"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OITM_MEASUREMENTS", "ItemCode");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemCode");
            queryBuilder.Append(" AND ");
            // Measurements are matched on the line's own unit of measure, so volume and weight are
            // per unit of the quantity they are multiplied by.
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "UomEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OITM_MEASUREMENTS", "UomEntry");   
            queryBuilder.Append("\r\n LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OLGT"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OLGT", "UnitCode");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OITM_MEASUREMENTS", "SVolUnit");
            queryBuilder.Append("\r\n LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OWGT"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OWGT", "UnitCode");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OITM_MEASUREMENTS", "SWght1Unit");
            queryBuilder.Append("\r\n WHERE ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "Confirmed");
            queryBuilder.Append(" = ", queryBuilder.AsString("Y"));
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "InvntSttus");
            queryBuilder.Append(" = ", queryBuilder.AsString('O'));
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "isIns");
            queryBuilder.Append(" = ", queryBuilder.AsString("Y"));
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "LineStatus");
            queryBuilder.Append(" = ", queryBuilder.AsString('O'));
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "BaseType");
            queryBuilder.Append(" = ", queryBuilder.AsString(17.ToString()));
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OITM_MANAGED_BY_TORDENIA", "InvntItem");
            queryBuilder.Append(" = ", queryBuilder.AsString("Y"));
            // A line counts only if some quantity is left after locks. A line with no lock row is
            // treated as locked 0. For example, OpenQty 5 with LockedQuantity 5 is excluded, while
            // OpenQty 5 with no lock row is included. The sums above still use the full OpenQty,
            // not the unlocked remainder.
            queryBuilder.Append(" AND ( ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "OpenQty");
            queryBuilder.Append(" - ");
            queryBuilder.Append(queryBuilder.IFNULL);
            queryBuilder.Append("( ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_DOLL", "LockedQuantity");
            queryBuilder.Append(", 0 ) > 0 )");
            // The warehouse filter is added only for a non-empty code.
            if (tordeniaWhsCode != null && !string.IsNullOrEmpty(tordeniaWhsCode)) {
                queryBuilder.Append(" AND ");
                SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "WhsCode");
                queryBuilder.Append(" = ");
                // Maps the add-on warehouse code to its SBO warehouse code. If no row matches, the
                // subquery yields NULL, the comparison is never true, and no documents are
                // returned.
                queryBuilder.Append(" ( SELECT TOP 1 ");
                SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "TORDENIA_OSWH", "SboWhsCode", "SboWhsCode");
                queryBuilder.Append(" FROM ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSWH"));
                queryBuilder.Append(" WHERE ");
                SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OSWH", "Code");
                queryBuilder.Append(" = ", queryBuilder.AsString(tordeniaWhsCode));
                queryBuilder.Append(" ) ");
            }
            // Appended while the WHERE clause is still open and before GROUP BY, so the
            // frozen-partner condition joins the other conditions with AND.
            GetFrozenBusinessPartnerFilterSQLWherePart(queryBuilder, "AND");
            // This list must match the non-aggregated columns of the SELECT one for one.
            queryBuilder.Append(" GROUP BY ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "ObjType");
            queryBuilder.Append(",");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "DocEntry");
            queryBuilder.Append(",");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "DocNum");
            queryBuilder.Append(",");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "DocDueDate");
            queryBuilder.Append(",");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "CardCode");
            queryBuilder.Append(",");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "CardName");
            queryBuilder.Append(",");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "Address2");
            queryBuilder.Append(",");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "ShipToCode");
            queryBuilder.Append(",");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OSHP", "TrnspName");
            queryBuilder.Append(",");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "NumAtCard");
            return GetQueryGetAllOpenSalesOrderNotDelivered(tordeniaWhsCode, queryBuilder.ToString(), dbTool);
        }
    }
}
