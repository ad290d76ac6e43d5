using System;
using System.Globalization;
using System.Text;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors;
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
            // Values are written into the text as literals rather than parameters, so the returned
            // string runs as it is.
            System.Text.StringBuilder queryBuilder = new System.Text.StringBuilder();
            queryBuilder.Append("SELECT ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "RouteKey");
            queryBuilder.Append(" FROM ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLHE"));
            queryBuilder.Append(" INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_RTHE"));
            queryBuilder.Append(" ON ");
            // The route's DocEntry is matched against the pick list's RouteKey, so a pick list
            // with a NULL RouteKey never joins.
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_RTHE", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "RouteKey");
            queryBuilder.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "DocEntry");
            queryBuilder.Append(" = ");
            // The document entry is formatted with the database culture rather than the thread
            // culture, so the literal matches the database's number format.
            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(pickListDocEntry, cultureDatabase));
            // Both conditions sit in the one WHERE clause, so a pick list whose route is still
            // open yields no row rather than a NULL key.
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_RTHE", "DocStatus");
            queryBuilder.Append(" = ");
            // The status goes through the same formatter as the document entry, so it is escaped
            // in the same way.
            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("C", cultureDatabase));
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Builds the grouped query of open sales documents with per-document open and total
        /// figures. A null or empty tordeniaWhsCode means all warehouses. The text is then passed on,
        /// and this method returns whatever that call returns.
        /// </summary>
        public static string GetQueryGetAllOpenSalesDocsNotDelivered(string tordeniaWhsCode, DbTool dbTool) {
            // The builder comes from dbTool, and the dialect-dependent pieces used below,
            // WITH_NOLOCK and IFNULL, are taken from that builder rather than written literally.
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
            // Address2 is returned under the alias ShipToAddress; the sales order half uses the
            // same alias for its Address2.
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "Address2", "ShipToAddress");
            queryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "DocDueDate", "DocDueDate");
            queryBuilder.Append(", ");
            // This column comes from the left-joined OSHP, so a document without a shipping type
            // gets NULL here.
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OSHP", "TrnspName", "ShippingType");
            queryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "OINV", "NumAtCard", "NumAtCard");
            queryBuilder.Append(", ");
            // The open figures use the line's OpenQty, while the total figures further down use
            // its full Quantity. For a line of 10 with 4 open, the open sums count 4 and the
            // totals count 10.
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
            // TotalQuantity sums the whole quantities only of lines that pass the filters below,
            // not of the whole document, so closed or fully locked lines are left out of the
            // totals too.
            queryBuilder.Append("SUM(");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "Quantity");
            queryBuilder.Append(") AS \"TotalQuantity\"");
            queryBuilder.Append(", ");
            // Counts distinct items, not lines, so two lines of the same item count once.
            queryBuilder.Append("COUNT(DISTINCT ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "ItemCode");
            queryBuilder.Append(") AS \"UniqueItems\"");
            queryBuilder.Append(", ");
            // Same volume formula as OpenVolume, multiplied by Quantity instead of OpenQty.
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
            // Same weight formula as OpenWeight, multiplied by Quantity.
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
            // TotalPrice is the plain sum of LineTotal, with no proration.
            queryBuilder.Append("SUM(");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "LineTotal");
            queryBuilder.Append(") AS \"TotalPrice\"");
            queryBuilder.Append("\r\n FROM ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OINV"));
            // These inner joins require every counted line to have a row in
            // TORDENIA_OITM_MANAGED_BY_TORDENIA and the document's partner to exist in OCRD; lines
            // of items without that row are dropped.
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
            // OCRD is joined so that the frozen and valid columns read by
            // GetFrozenBusinessPartnerFilterSQLWherePart are available.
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
            // The measurements join on the managed item row, which equals the line's item through
            // the earlier inner join.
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
            // OLGT supplies the size for the measurement's volume unit and OWGT the weight for its
            // weight unit; when either is missing, the matching product is NULL.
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
            // Only documents with Confirmed 'Y', an open InvntSttus and isIns 'Y' count, with open
            // lines whose BaseType is 17 and whose item has InvntItem 'Y'.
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
            // The number is turned into text before AsString, so BaseType is compared with its
            // string form.
            queryBuilder.Append(" = ", queryBuilder.AsString(17.ToString()));
            queryBuilder.Append(" AND ");
            // InvntItem is read from the managed item table, not from OITM.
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
                // TOP 1 keeps the subquery to a single value even when several rows share the
                // code.
                SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "TORDENIA_OSWH", "SboWhsCode", "SboWhsCode");
                queryBuilder.Append(" FROM ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSWH"));
                queryBuilder.Append(" WHERE ");
                SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_OSWH", "Code");
                // The warehouse code is inlined through AsString here, not passed as a parameter.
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
            // The finished reserve invoice text becomes the second branch of the UNION ALL built
            // there, so the returned string is the sales order query followed by this one. Each
            // branch selects nineteen columns.
            return GetQueryGetAllOpenSalesOrderNotDelivered(tordeniaWhsCode, queryBuilder.ToString(), dbTool);
        }
        /// <summary>
        /// Appends "AND table.column = parameter" when the value is given.
        /// </summary>
        private static void AppendParameterFilter(DbQueryBuilder queryBuilder, string tableName, string columnName, object value)
        {
            // A null value adds nothing. A nullable int or enum without a value boxes to null, so
            // every unset optional filter is skipped. An empty string is not null, so it still
            // filters for an empty column value.
            if (value != null)
            {
                // Each condition starts with AND on a new line, so the WHERE clause must already
                // hold a first condition; the callers use "1 = 1" or the required DocEntry for
                // that.
                queryBuilder.CRLF.And.EscTableColumnName(tableName, columnName).Eq.ParameterWithValue(value);
            }
        }

        /// <summary>
        /// Appends the select list of the given columns of one table; "Column:Alias" renames a
        /// column.
        /// </summary>
        private static void AppendSelectColumns(DbQueryBuilder queryBuilder, string tableName, params string[] columnNames)
        {
            // Writes only SELECT and the column list; the caller appends FROM.
            queryBuilder.Append("SELECT ");
            for (int i = 0; i < columnNames.Length; i++)
            {
                // "QuantityPicked:QtyPicked" gives the column QuantityPicked under the name
                // QtyPicked. A name without a colon keeps its own name, and any text after a
                // second colon is ignored.
                string[] columnAndAlias = columnNames[i].Split(':');
                // The comma goes before every column but the first, so the list has no trailing
                // comma.
                queryBuilder.Append(i == 0 ? string.Empty : ", ").EscTableColumnName(tableName, columnAndAlias[0]);
                if (columnAndAlias.Length > 1)
                {
                    queryBuilder.As.EscColumnName(columnAndAlias[1]);
                }
            }
        }

        /// <summary>
        /// Pick list headers in document order, each filter only when given, with its values as
        /// parameters.
        /// </summary>
        public static DbQueryBuilder GetPickListHeaderInfo(int? docEntry, TordeniaDocumentStatus? docStatus, string cardCode, int? priority, string destStorLocCode, TordeniaPickListStatus? pickListStatus, int? waveKey, string pickListType, DbTool dbTool)
        {
            DbQueryBuilder queryBuilder = dbTool.GetQueryBuilder(false);
            AppendSelectColumns(queryBuilder, "TORDENIA_PLHE", "DocEntry", "Version", "WaveKey", "PickListType", "Priority", "DocStatus", "PickListStatus", "CardCode", "ShipToCode", "DestStorLocCode", "PickPackRemarks");
            // "1 = 1" is always true, so the query returns every header when no filter is given,
            // and each optional filter can begin with AND.
            queryBuilder.CRLF.From.EscTableName("TORDENIA_PLHE").Where.Append("1 = 1");
            // For example, docEntry 5 with every other argument null yields one condition after 1
            // = 1: DocEntry equal to a parameter holding 5.
            AppendParameterFilter(queryBuilder, "TORDENIA_PLHE", "DocEntry", docEntry);
            // Enum filters are converted to their column values by the convertors; an unset enum
            // passes null and is skipped.
            AppendParameterFilter(queryBuilder, "TORDENIA_PLHE", "DocStatus", docStatus.HasValue ? TordeniaDocumentStatusConvertor.Me.ConvertBOPropertyToColumn(docStatus.Value) : null);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLHE", "CardCode", cardCode);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLHE", "Priority", priority);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLHE", "DestStorLocCode", destStorLocCode);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLHE", "PickListStatus", pickListStatus.HasValue ? TordeniaPickListStatusConvertor.Me.ConvertBOPropertyToColumn(pickListStatus.Value) : null);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLHE", "WaveKey", waveKey);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLHE", "PickListType", pickListType);
            queryBuilder.CRLF.OrderBy.EscTableColumnName("TORDENIA_PLHE", "DocEntry");
            return queryBuilder;
        }

        /// <summary>
        /// The lines of one pick list with their SSCC, batch and best-before date, each other
        /// filter only when given, with its values as parameters.
        /// </summary>
        public static DbQueryBuilder GetPickListLineInfo(int docEntry, int? lineNum, TordeniaDocumentLineStatus? lineStatus, string itemCode, string storLocCode, int? logUnitIdentKey, string sscc, string qualityStatusCode, TordeniaPickListStatus? pickListLineStatus, int? itemTransactionalInfoKey, string batchNumber, DbTool dbTool)
        {
            DbQueryBuilder queryBuilder = dbTool.GetQueryBuilder(false);
            AppendSelectColumns(queryBuilder, "TORDENIA_PLLI", "DocEntry", "LineNum", "Version", "LineStatus", "PickListLineStatus", "ItemCode", "StorLocCode", "QualityStatusCode", "LogUnitIdentKey",
                "ItemTransactionalInfoKey", "Quantity", "OpenQty", "QuantityPicked:QtyPicked", "QuantityPacked:QtyPacked", "Uom", "QuantityPerUom", "QuantityUom2", "OpenQtyUom2", "QuantityPickedUom2:QtyPickedUom2", "QuantityPackedUom2:QtyPackedUom2", "Uom2", "SentToWAS");
            // The SSCC, batch number and best-before date follow the line columns and come from
            // left-joined tables, so a line without a logistic unit or transactional info still
            // appears, with NULLs there.
            queryBuilder.Comma.EscTableColumnName("TORDENIA_LUID", "SSCC").Comma.EscTableColumnName("TORDENIA_ITRI", "BatchNumber").Comma.EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate")
                .CRLF.From.EscTableName("TORDENIA_PLLI")
                .CRLF.LeftJoin.EscTableName("TORDENIA_LUID").On.EscTableColumnName("TORDENIA_LUID", "InternalKey").Eq.EscTableColumnName("TORDENIA_PLLI", "LogUnitIdentKey")
                .CRLF.LeftJoin.EscTableName("TORDENIA_ITRI").On.EscTableColumnName("TORDENIA_ITRI", "InternalKey").Eq.EscTableColumnName("TORDENIA_PLLI", "ItemTransactionalInfoKey")
                .CRLF.Where.EscTableColumnName("TORDENIA_PLLI", "DocEntry").Eq.ParameterWithValue(docEntry);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLLI", "LineNum", lineNum);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLLI", "LineStatus", lineStatus.HasValue ? TordeniaDocumentLineStatusConvertor.Me.ConvertBOPropertyToColumn(lineStatus.Value) : null);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLLI", "ItemCode", itemCode);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLLI", "StorLocCode", storLocCode);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLLI", "LogUnitIdentKey", logUnitIdentKey);
            // Filtering on SSCC, or further down on batch number, compares a joined column, so
            // lines whose join found no row drop out as soon as such a filter is given.
            AppendParameterFilter(queryBuilder, "TORDENIA_LUID", "SSCC", sscc);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLLI", "QualityStatusCode", qualityStatusCode);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLLI", "PickListLineStatus", pickListLineStatus.HasValue ? TordeniaPickListStatusConvertor.Me.ConvertBOPropertyToColumn(pickListLineStatus.Value) : null);
            AppendParameterFilter(queryBuilder, "TORDENIA_PLLI", "ItemTransactionalInfoKey", itemTransactionalInfoKey);
            AppendParameterFilter(queryBuilder, "TORDENIA_ITRI", "BatchNumber", batchNumber);
            queryBuilder.CRLF.OrderBy.EscTableColumnName("TORDENIA_PLLI", "LineNum");
            return queryBuilder;
        }

        /// <summary>
        /// Move order headers in document order, each filter only when given, with its values as
        /// parameters.
        /// </summary>
        public static DbQueryBuilder GetMoveOrderHeaders(DbTool dbTool, int? docEntry, TordeniaMoveOrderStatus? moveOrderStatus, DateTime? dueDate, int? priority, TordeniaMoveOrderType? moveOrderType, TordeniaMoveInOneTime? moveLogUnitIn1Time, int? lockedBy, string fromTordeniaWhsCode, string toTordeniaWhsCode, string remarks, TordeniaDocumentStatus? docStatus, bool? canceled, int? userSign)
        {
            DbQueryBuilder queryBuilder = dbTool.GetQueryBuilder(false);
            AppendSelectColumns(queryBuilder, "TORDENIA_MOHE", "DocEntry", "Version", "MoveOrderStatus", "DueDate", "Priority", "MoveOrderType", "MoveLogUnitIn1Time", "LockedBy", "FromTordeniaWhsCode", "ToTordeniaWhsCode", "Remarks", "DocStatus", "Canceled", "UserSign");
            // Same always-true start as the pick list headers.
            queryBuilder.CRLF.From.EscTableName("TORDENIA_MOHE").Where.Append("1 = 1");
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "DocEntry", docEntry);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "MoveOrderStatus", moveOrderStatus.HasValue ? TordeniaMoveOrderStatusConvertor.Me.ConvertBOPropertyToColumn(moveOrderStatus.Value) : null);
            // DueDate is compared by equality, so it matches only the exact value passed.
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "DueDate", dueDate);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "Priority", priority);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "MoveOrderType", moveOrderType.HasValue ? TordeniaMoveOrderTypeConvertor.Me.ConvertBOPropertyToColumn(moveOrderType.Value) : null);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "MoveLogUnitIn1Time", moveLogUnitIn1Time.HasValue ? TordeniaMoveInOneTimeConvertor.Me.ConvertBOPropertyToColumn(moveLogUnitIn1Time.Value) : null);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "LockedBy", lockedBy);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "FromTordeniaWhsCode", fromTordeniaWhsCode);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "ToTordeniaWhsCode", toTordeniaWhsCode);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "Remarks", remarks);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "DocStatus", docStatus.HasValue ? TordeniaDocumentStatusConvertor.Me.ConvertBOPropertyToColumn(docStatus.Value) : null);
            // The bool is written as "Y" or "N" to match the column; null skips the filter.
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "Canceled", canceled.HasValue ? (canceled.Value ? "Y" : "N") : null);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOHE", "UserSign", userSign);
            queryBuilder.CRLF.OrderBy.EscTableColumnName("TORDENIA_MOHE", "DocEntry");
            return queryBuilder;
        }

        /// <summary>
        /// Move order lines in document and line order, each filter only when given, with its
        /// values as parameters.
        /// </summary>
        public static DbQueryBuilder GetMoveOrderLines(DbTool dbTool, int? docEntry, int? lineNum, int? baseEntry, int? baseLine, string baseType, int? destLogUnitIdentKey, string destStorLocCode, string itemCode, string itemDescription, int? itemTransactionalInfoKey, TordeniaDocumentLineStatus? lineStatus, TordeniaMoveOrderStatus? moveOrderLineStatus, double? openQty, double? openQtyUom2, string qualityStatusCode, double? quantity, double? quantityPerUom, double? quantityUom2, int? srcLogUnitIdentKey, int? srcMasterLogUnitIdentKey, string srcStorLocCode, TordeniaMoveOrderStockLevel? stockLevel, string uom, string uom2, string waBoxCode)
        {
            DbQueryBuilder queryBuilder = dbTool.GetQueryBuilder(false);
            // The column ItemDescription is returned under the name Dscription, while the filter
            // below uses the column name.
            AppendSelectColumns(queryBuilder, "TORDENIA_MOLI", "DocEntry", "LineNum", "Version", "BaseEntry", "BaseLine", "BaseType", "DestLogUnitIdentKey", "DestStorLocCode", "ItemCode", "ItemDescription:Dscription", "ItemTransactionalInfoKey",
                "LineStatus", "MoveOrderLineStatus", "OpenQty", "OpenQtyUom2", "QualityStatusCode", "Quantity", "QuantityPerUom", "QuantityUom2", "SrcLogUnitIdentKey", "SrcMasterLogUnitIdentKey", "SrcStorLocCode", "StockLevel", "Uom", "Uom2", "WABoxCode");
            queryBuilder.CRLF.From.EscTableName("TORDENIA_MOLI").Where.Append("1 = 1");
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "DocEntry", docEntry);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "LineNum", lineNum);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "BaseEntry", baseEntry);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "BaseLine", baseLine);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "BaseType", baseType);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "DestLogUnitIdentKey", destLogUnitIdentKey);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "DestStorLocCode", destStorLocCode);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "ItemCode", itemCode);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "ItemDescription", itemDescription);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "ItemTransactionalInfoKey", itemTransactionalInfoKey);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "LineStatus", lineStatus.HasValue ? TordeniaDocumentLineStatusConvertor.Me.ConvertBOPropertyToColumn(lineStatus.Value) : null);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "MoveOrderLineStatus", moveOrderLineStatus.HasValue ? TordeniaMoveOrderStatusConvertor.Me.ConvertBOPropertyToColumn(moveOrderLineStatus.Value) : null);
            // Quantity filters are equality tests on the stored value, so they match only the
            // exact number given.
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "OpenQty", openQty);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "OpenQtyUom2", openQtyUom2);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "QualityStatusCode", qualityStatusCode);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "Quantity", quantity);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "QuantityPerUom", quantityPerUom);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "QuantityUom2", quantityUom2);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "SrcLogUnitIdentKey", srcLogUnitIdentKey);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "SrcMasterLogUnitIdentKey", srcMasterLogUnitIdentKey);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "SrcStorLocCode", srcStorLocCode);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "StockLevel", stockLevel.HasValue ? TordeniaMoveOrderStockLevelConvertor.Me.ConvertBOPropertyToColumn(stockLevel.Value) : null);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "Uom", uom);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "Uom2", uom2);
            AppendParameterFilter(queryBuilder, "TORDENIA_MOLI", "WABoxCode", waBoxCode);
            // Ordered by document and then by line, so the lines of one move order come together
            // in line order.
            queryBuilder.CRLF.OrderBy.EscTableColumnName("TORDENIA_MOLI", "DocEntry").Comma.EscTableColumnName("TORDENIA_MOLI", "LineNum");
            return queryBuilder;
        }

        /// <summary>
        /// The storage location the LUID's stock is on.
        /// </summary>
        public static string GetLocationOfLuid(int luid, CultureInfo cultureDatabase)
        {
            // Unlike the builder-based queries, this one inlines the LUID as a literal formatted
            // with the database culture.
            var sb = new StringBuilder();
            // DISTINCT merges stock rows of the LUID on the same location into one row. Stock
            // spread over several locations still yields several rows, and no stock yields none.
            sb.AppendFormat("SELECT DISTINCT {0} AS {1} FROM {2} WHERE {3} = {4}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_INVT", "StorLocCode"), SqlCommandHelper.EscapeColumnName("StorLocCode"),
                SqlCommandHelper.EscapeTableName("TORDENIA_INVT"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_INVT", "LogUnitIdentKey"), SqlCommandHelper.FormatAndEscapeColumnValue(luid, cultureDatabase));
            return sb.ToString();
        }
        /// <summary>
        /// Appends, after the conjunction, the condition that the business partner (OCRD) is
        /// active today: not inside its frozen period and, when it has a valid period, inside it.
        /// An open end of a period counts as unlimited.
        /// </summary>
        private static void GetFrozenBusinessPartnerFilterSQLWherePart(DbQueryBuilder queryBuilder, string conjunction)
        {
            // The date comes from the application's clock and is written into the text as
            // constants, so a built query keeps checking against the day it was built on.
            DateTime today = DateTime.Today;
            // For example, a partner with frozenFor 'Y', no frozenFrom and frozenTo yesterday is
            // not frozen today, because frozenTo >= today fails; with frozenTo tomorrow it is
            // frozen and excluded. A partner with validFor 'Y' and validTo yesterday is outside
            // its valid period and excluded. validFor 'N' or NULL never excludes, and a NULL
            // frozenFor counts as 'N'.
            queryBuilder.Append(" ", conjunction, " NOT ( ").If_Null.Append("(").EscTableColumnName("OCRD", "frozenFor").Append(", 'N')").Eq.AppendConstantValues("Y")
                .And.If_Null.Append("(").EscTableColumnName("OCRD", "frozenFrom").Comma.AppendConstantValues(today).Append(")").Append(" <= ").AppendConstantValues(today)
                .And.If_Null.Append("(").EscTableColumnName("OCRD", "frozenTo").Comma.AppendConstantValues(today).Append(")").Append(" >= ").AppendConstantValues(today).Append(" )")
                .And.Not.Append("( ").If_Null.Append("(").EscTableColumnName("OCRD", "validFor").Append(", 'N')").Eq.AppendConstantValues("Y")
                .And.Append("( ").If_Null.Append("(").EscTableColumnName("OCRD", "validFrom").Comma.AppendConstantValues(today).Append(")").Append(" > ").AppendConstantValues(today)
                .Or.If_Null.Append("(").EscTableColumnName("OCRD", "validTo").Comma.AppendConstantValues(today).Append(")").Append(" < ").AppendConstantValues(today).Append(" ) )");
        }

        /// <summary>
        /// The open, not yet delivered sales orders with the same per-document figures as the
        /// reserve invoices, followed by the reserve invoice query that is passed in.
        /// </summary>
        private static string GetQueryGetAllOpenSalesOrderNotDelivered(string tordeniaWhsCode, string reserveInvoicesQuery, DbTool dbTool)
        {
            DbQueryBuilder queryBuilder = dbTool.GetQueryBuilder(false);
            // The same list drives the SELECT and the GROUP BY, so the two cannot drift apart.
            string[] headerColumns = { "ObjType", "DocEntry", "DocNum", "CardCode", "CardName", "ShipToCode", "Address2", "DocDueDate", "NumAtCard" };
            queryBuilder.Append("SELECT ");
            foreach (var column in headerColumns)
            {
                // Address2 gets the alias ShipToAddress, the name the reserve invoice half uses;
                // every other column keeps its own name. Each entry ends with a comma because more
                // columns always follow.
                queryBuilder.EscTableColumnName("ORDR", column).As.EscColumnName(column == "Address2" ? "ShipToAddress" : column).Append(", ");
            }
            queryBuilder.EscTableColumnName("OSHP", "TrnspName").As.EscColumnName("ShippingType").Append(", ");
            // Both fragments end with " * " so that appending a quantity column completes the
            // product. SUM({1}{0}) thus becomes the volume product times OpenQty.
            string volume = SqlCommandHelper.EscapeTableColumnName("TORDENIA_OITM_MEASUREMENTS", "SVolume") + " * " + SqlCommandHelper.EscapeTableColumnName("OLGT", "SizeInMM") + " * " + SqlCommandHelper.EscapeTableColumnName("OLGT", "SizeInMM") + " * " + SqlCommandHelper.EscapeTableColumnName("OLGT", "SizeInMM") + " * 1E-9 * ";
            string weight = SqlCommandHelper.EscapeTableColumnName("TORDENIA_OITM_MEASUREMENTS", "SWeight1") + " * " + SqlCommandHelper.EscapeTableColumnName("OWGT", "WightInMG") + " * 1E-6 * ";
            // The three line columns are escaped once here and reused in every aggregate.
            string openQty = SqlCommandHelper.EscapeTableColumnName("RDR1", "OpenQty");
            string quantity = SqlCommandHelper.EscapeTableColumnName("RDR1", "Quantity");
            string lineTotal = SqlCommandHelper.EscapeTableColumnName("RDR1", "LineTotal");
            // Placeholder {0} is OpenQty in the first format and Quantity in the second, so the
            // open and total figures differ only in which quantity they multiply.
            queryBuilder.AppendFormat("SUM({0}) AS \"OpenQuantity\", SUM({1}{0}) AS \"OpenVolume\", SUM({2}{0}) AS \"OpenWeight\", SUM({3} * {0} / {4}) AS \"OpenPrice\", ", openQty, volume, weight, lineTotal, quantity)
                .AppendFormat("SUM({0}) AS \"TotalQuantity\", COUNT(DISTINCT {1}) AS \"UniqueItems\", SUM({2}{0}) AS \"TotalVolume\", SUM({3}{0}) AS \"TotalWeight\", SUM({4}) AS \"TotalPrice\"",
                    quantity, SqlCommandHelper.EscapeTableColumnName("RDR1", "ItemCode"), volume, weight, lineTotal)
                .CRLF.From.EscTableName("ORDR")
                .CRLF.InnerJoin.EscTableName("RDR1").On.EscTableColumnName("RDR1", "DocEntry").Eq.EscTableColumnName("ORDR", "DocEntry")
                .CRLF.InnerJoin.EscTableName("TORDENIA_OITM_MANAGED_BY_TORDENIA").WithNoLock.On.EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemCode").Eq.EscTableColumnName("RDR1", "ItemCode")
                .CRLF.InnerJoin.EscTableName("OCRD").On.EscTableColumnName("ORDR", "CardCode").Eq.EscTableColumnName("OCRD", "CardCode")
                .CRLF.LeftJoin.EscTableName("OSHP").On.EscTableColumnName("ORDR", "TrnspCode").Eq.EscTableColumnName("OSHP", "TrnspCode")
                .CRLF.LeftJoin.EscTableName("TORDENIA_DOLL").On.EscTableColumnName("TORDENIA_DOLL", "DocEntry").Eq.EscTableColumnName("RDR1", "DocEntry")
                  .And.EscTableColumnName("TORDENIA_DOLL", "LineNum").Eq.EscTableColumnName("RDR1", "LineNum").And.EscTableColumnName("TORDENIA_DOLL", "ObjType").Eq.EscTableColumnName("ORDR", "ObjType")
                .CRLF.LeftJoin.EscTableName("TORDENIA_OITM_MEASUREMENTS").On.EscTableColumnName("TORDENIA_OITM_MEASUREMENTS", "ItemCode").Eq.EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemCode")
                  .And.EscTableColumnName("RDR1", "UomEntry").Eq.EscTableColumnName("TORDENIA_OITM_MEASUREMENTS", "UomEntry")
                .CRLF.LeftJoin.EscTableName("OLGT").On.EscTableColumnName("OLGT", "UnitCode").Eq.EscTableColumnName("TORDENIA_OITM_MEASUREMENTS", "SVolUnit")
                .CRLF.LeftJoin.EscTableName("OWGT").On.EscTableColumnName("OWGT", "UnitCode").Eq.EscTableColumnName("TORDENIA_OITM_MEASUREMENTS", "SWght1Unit")
                .CRLF.Where.EscTableColumnName("ORDR", "Confirmed").Eq.AppendConstantValues("Y")
                .And.EscTableColumnName("ORDR", "DocStatus").Eq.AppendConstantValues("O")
                .And.EscTableColumnName("RDR1", "LineStatus").Eq.AppendConstantValues("O")
                .And.EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "InvntItem").Eq.AppendConstantValues("Y")
                .And.Append("( ").Append(openQty, " - ", queryBuilder.IFNULL, "( ", SqlCommandHelper.EscapeTableColumnName("TORDENIA_DOLL", "LockedQuantity"), ", 0 ) > 0 )");
            // This half checks DocStatus where the reserve invoice half checks InvntSttus and
            // isIns, and it has no base type condition. The warehouse filter is added only for a
            // non-empty code, mapping the add-on code to its SBO warehouse code through a
            // subquery.
            if (!string.IsNullOrEmpty(tordeniaWhsCode))
            {
                queryBuilder.And.EscTableColumnName("RDR1", "WhsCode").Eq.Append("( ").Select.EscTableColumnName("TORDENIA_OSWH", "SboWhsCode").From.EscTableName("TORDENIA_OSWH")
                    .Where.EscTableColumnName("TORDENIA_OSWH", "Code").Eq.AppendConstantValues(tordeniaWhsCode).Append(" )");
            }
            // Appended before GROUP BY, so it joins the WHERE conditions with AND.
            GetFrozenBusinessPartnerFilterSQLWherePart(queryBuilder, "AND");
            queryBuilder.Append(" GROUP BY ");
            foreach (var column in headerColumns)
            {
                // Every listed column is followed by a comma because TrnspName always comes last.
                queryBuilder.EscTableColumnName("ORDR", column).Append(", ");
            }
            // UNION ALL keeps every row of both branches, and the result takes its column names
            // from this first branch.
            queryBuilder.EscTableColumnName("OSHP", "TrnspName")
                .CRLF.Append(" UNION ALL ").CRLF.Append(reserveInvoicesQuery);
            return queryBuilder.ToString();
        }
    }
}
