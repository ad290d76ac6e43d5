/*
 * Builds SQL text for warehouse lookups: quality status transitions, report settings, stock rows
 * by key, expiry definitions, production receipts, replenish move orders, zone types, fixed and
 * suggested storage locations, SSCC numbering and inventory detail. Two styles are mixed: some
 * methods fill a StringBuilder through SqlCommandHelper's escape and format calls with the
 * database culture, others use the DbQueryBuilder that DbTool hands out, whose fluent keywords,
 * IFNULL, lock hints and server type checks follow the database in use. No method runs a query.
 * Every public method returns SQL text, except GetQueryGetVoidReplenishOrders, which returns its
 * builder. The methods share no state; the private GetLinkedMasterLUIDSubSelect only writes into
 * the builder that GetQueryGetInventoryForKey passes to it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Sbo.Logex.Shared.Enums;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors;

namespace Fensanix.Sbo.Logex.Data
{
    public static partial class SboCommands
    {
        /// <summary>
        /// Lists the statuses a quality status may move to. It reads the TORDENIA_QSTT rows whose
        /// ParentCode is the given code and joins each to TORDENIA_QYST to get the target's name.
        /// The result columns are Code (the target status), Name and AskForReason. Because the join
        /// is inner, a transition whose target code has no TORDENIA_QYST row is dropped.
        /// </summary>
        public static string GetQueryGetQualityStatusTransitions(string qualityStatusCode, int? userSign, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            qry.Append("SELECT ");
            qry.AddTableColumnNameWithAs("TORDENIA_QSTT", "GoToQualityStatusCode", "Code");
            qry.Append(", ");
            qry.AddTableColumnNameWithAs("TORDENIA_QYST", "Name", "Name");
            qry.Append(", ");
            qry.AddTableColumnNameWithAs("TORDENIA_QSTT", "AskForReason", "AskForReason");
            qry.Append(" FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_QSTT"));
            qry.Append(" INNER JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_QYST"));
            qry.Append(" ON ");
            qry.AddTableColumnName("TORDENIA_QYST", "Code");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_QSTT", "GoToQualityStatusCode");
            // With a user given, the join keeps transitions whose UserGroup equals that user's
            // U_TORDENIA_USGR, plus transitions with no UserGroup, which stay open to every user. If no
            // OUSR row has that INTERNAL_K, no rows are returned. Without a user, every transition
            // of the parent status is returned.
            if (userSign != null)
            {
                qry.AppendFormat("\r\n INNER JOIN {0} ON ({1} = {2} OR {2} IS NULL) ",
                    SqlCommandHelper.EscapeColumnName("OUSR"),
                    SqlCommandHelper.EscapeTableColumnName("OUSR", "U_TORDENIA_USGR"),
                    SqlCommandHelper.EscapeTableColumnName("TORDENIA_QSTT", "UserGroup"));

                // This AND extends the ON of the OUSR join, not the WHERE. It must therefore be
                // appended before the WHERE below. It removes the other users' OUSR rows before
                // they can pair with transitions.
                qry.AppendFormat("\r\n AND {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("OUSR", "INTERNAL_K"), SqlCommandHelper.FormatAndEscapeColumnValue(userSign.Value, cultureDatabase));
            }

            qry.Append(" WHERE ");
            // ParentCode is written without a table name, so the database accepts it only if
            // exactly one of the joined tables has a column of that name.
            qry.Append(SqlCommandHelper.EscapeColumnName("ParentCode"));
            qry.Append(" = ");
            // The status code goes through FormatAndEscapeColumnValue with the database culture,
            // like the user key above.
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(qualityStatusCode, cultureDatabase));
            return qry.ToString();
        }

        /// <summary>
        /// There is no WHERE clause, so this and the two queries below return the column from every
        /// TORDENIA_OSCO row.
        /// </summary>
        public static string GetQueryGetReportPath()
        {
            var qry = new StringBuilder();
            qry.Append("SELECT ");
            qry.AddTableColumnName("TORDENIA_OSCO", "ReportPath");
            qry.Append(" FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSCO"));
            return qry.ToString();
        }

        public static string GetQueryGetCrystalReportConnectionName()
        {
            var qry = new StringBuilder();
            qry.Append("SELECT ");
            qry.AddTableColumnName("TORDENIA_OSCO", "CrystalReportConnectionName");
            qry.Append(" FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSCO"));
            return qry.ToString();
        }

        public static string GetQueryGetCoresuiteReportPath()
        {
            var qry = new StringBuilder();
            qry.Append("SELECT ");
            qry.AddTableColumnName("TORDENIA_OSCO", "CoresuiteReportPath");
            qry.Append(" FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSCO"));
            return qry.ToString();
        }

        /// <summary>
        /// Gives the TordeniaWhsCode of the TORDENIA_OSEL row whose Code equals the given code. The
        /// result is empty when no row has that code.
        /// </summary>
        public static string GetQueryGetWarehouseForOseCode(string oseCode, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            qry.Append("SELECT ");
            qry.AddTableColumnNameWithAs("TORDENIA_OSEL", "TordeniaWhsCode", "TordeniaWhsCode");
            qry.Append(" FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSEL"));
            qry.Append(" WHERE ");
            qry.Append(SqlCommandHelper.EscapeColumnName("Code"));
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(oseCode, cultureDatabase));
            return qry.ToString();
        }

        /// <summary>
        /// Builds one stock row per requested TORDENIA_INVT key. Batch data comes from
        /// TORDENIA_ITRI, item name and units from TORDENIA_OITM_MANAGED_BY_TORDENIA, the master
        /// LUID from the LUID link rows and the inventory unit code from OUOM. IFNULL and
        /// WITH_NOLOCK come from the DbTool builder, so they match the server type.
        /// </summary>
        public static string GetQueryGetInventoryForKey(IList<int> inventoryKeyList, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            qry.Append("SELECT ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ITRI", "BatchNumber", "BatchNumber"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ITRI", "BestBeforeDate", "BestBeforeDate"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_INVT", "ItemCode", "ItemCode"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_INVT", "ItemTransactionalInfoKey", "ItemTransactionalInfoKey"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_INVT", "LogUnitIdentKey", "LogUnitIdentKey"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_INVT", "QualityStatusCode", "QualityStatusCode"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_INVT", "Quantity", "Quantity"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_INVT", "StorLocCode", "StorLocCode"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemName", "ItemName"));
            // InvntryUom takes OUOM.UomCode when the left join below found a unit, and the item's
            // own InvntryUom text otherwise. For example, an item with IUoMEntry 5 and an OUOM row
            // 5 coded KG yields KG.
            qry.AppendFormat(", " + qry.IFNULL + "({0}, {1}) AS {2} ", SqlCommandHelper.EscapeTableColumnName("OUOM", "UomCode"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "InvntryUom"),
                SqlCommandHelper.EscapeColumnName("InvntryUom"));

            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_LMLU", "MasterLUID", "MasterLUID"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_INVT", "QuantityUom2", "QuantityUom2"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_OITM_MANAGED_BY_TORDENIA", "U_TORDENIA_UOM2", "U_TORDENIA_UOM2"));
            qry.Append(", ");
            // InternalKey is the last select item and is added plainly, without the
            // GetSelectPartsColumnAndIsColumnNull wrapping used for the other columns.
            qry.AddTableColumnName("TORDENIA_INVT", "InternalKey");

            qry.Append("\r\n FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_INVT"));
            qry.Append("\r\n INNER JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OITM_MANAGED_BY_TORDENIA"));

            // The builder's WITH_NOLOCK text is placed right after the joined table name and
            // before ON. Moving it after ON would put it inside the join condition.
            qry.Append(qry.WITH_NOLOCK);
            qry.Append(" ON ");
            qry.AddTableColumnName("TORDENIA_INVT", "ItemCode");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemCode");

            // The LEFT JOIN keeps stock rows that have no batch data. For those rows, BatchNumber
            // and BestBeforeDate come back null.
            qry.Append("\r\n LEFT JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_ITRI"));
            qry.Append(" ON ");
            qry.AddTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_ITRI", "InternalKey");


            // The helper writes the join keyword and a source aliased TORDENIA_LMLU. The ON clause and
            // the MasterLUID column depend on that alias.
            GetLinkedMasterLUIDSubSelect("\r\n LEFT JOIN ", "TORDENIA_LMLU", qry);
            // If TORDENIA_LMLU holds more than one row for a LUID, the stock row is repeated once
            // for each of those rows.
            qry.Append(" ON ");
            qry.AddTableColumnName("TORDENIA_INVT", "LogUnitIdentKey");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_LMLU", "LUID");

            qry.Append("\r\n LEFT JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("OUOM"));
            qry.Append(" ON ");
            qry.AddTableColumnName("OUOM", "UomEntry");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "IUoMEntry");
            qry.Append(" AND ");
            qry.AddTableColumnName("OUOM", "UomEntry");
            // UomEntry -1 is kept out of the match. An item whose IUoMEntry is -1 therefore never
            // picks up an OUOM row and falls back to its own InvntryUom in the select.
            qry.Append(" <> -1 ");

            qry.Append("\r\n WHERE ");
            qry.AddTableColumnName("TORDENIA_INVT", "InternalKey");
            // One row is returned per matching TORDENIA_INVT key. Keys with no stock row, or whose item
            // has no TORDENIA_OITM_MANAGED_BY_TORDENIA row, are silently absent.
            qry.Append(" IN ( ", inventoryKeyList, " ) ");

            return qry.ToString();
        }

        public static string GetQueryGetExpiryDefinitionForProduction(string itemCode, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            qry.Append("SELECT ", qry.IFNULL, "(");
            qry.AddTableColumnName("@TORDENIA_EXDE", "U_TORDENIA_DAYS");
            qry.Append(",0) AS ");
            qry.Append(SqlCommandHelper.EscapeColumnName("U_TORDENIA_DAYS"));
            qry.Append(", ", qry.IFNULL, "(");
            qry.AddTableColumnName("@TORDENIA_EXDE", "U_TORDENIA_MONT");
            qry.Append(",0) AS ");
            qry.Append(SqlCommandHelper.EscapeColumnName("U_TORDENIA_MONT"));
            qry.Append(", ", qry.IFNULL, "(");
            qry.AddTableColumnName("@TORDENIA_EXDE", "U_TORDENIA_YEAR");
            qry.Append(",0) AS ");
            qry.Append(SqlCommandHelper.EscapeColumnName("U_TORDENIA_YEAR"));
            qry.Append(", ", qry.IFNULL, "(");
            qry.AddTableColumnName("@TORDENIA_EXDE", "U_TORDENIA_ENDM");
            qry.Append(",'N') AS ");
            qry.Append(SqlCommandHelper.EscapeColumnName("U_TORDENIA_ENDM"));
            qry.Append(" FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName("@TORDENIA_EXDE"));
            qry.Append(" INNER JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OITM_MANAGED_BY_TORDENIA"));
            qry.Append(qry.WITH_NOLOCK);
            qry.Append(" ON ");
            qry.AddTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "U_TORDENIA_EXDP");
            qry.Append(" = ");
            qry.AddTableColumnName("@TORDENIA_EXDE", "Code");
            qry.Append(" WHERE ");
            qry.Append(SqlCommandHelper.EscapeColumnName("ItemCode"));
            // The item code is quoted by qry.AsString, not by SqlCommandHelper. ItemCode is
            // unqualified, so it must exist in only one of the two tables.
            qry.Append(" = ", qry.AsString(itemCode));
            return qry.ToString();
        }

        /// <summary>
        /// Lists the batch data (best-before date, batch number, internal batch number) of stock
        /// detail rows booked by production receipts whose IGN1 lines are based on the given
        /// production order. TORDENIA_INVD links to IGN1 by DocEntry and line number, and to
        /// TORDENIA_ITRI for the batch. There is no DISTINCT, so a batch received on several lines
        /// appears once per line.
        /// </summary>
        public static string GetQueryGetProductionReceiptsForProductionOrder(int productionOrderDocEntry, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            qry.Append("SELECT ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ITRI", "BestBeforeDate", "BestBeforeDate"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ITRI", "BatchNumber", "BatchNumber"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ITRI", "InternalBatchNumber", "InternalBatchNumber"));
            qry.Append(" FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_INVD"));
            qry.Append(" INNER JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_ITRI"));
            qry.Append(" ON ");
            qry.AddTableColumnName("TORDENIA_ITRI", "InternalKey");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_INVD", "ItemTransactionalInfoKey");
            qry.Append(" INNER JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("IGN1"));
            qry.Append(" ON ");
            qry.AddTableColumnName("IGN1", "DocEntry");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_INVD", "DocEntry");
            qry.Append(" AND ");
            qry.AddTableColumnName("IGN1", "LineNum");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_INVD", "DocLineNum");
            qry.Append(" AND ");
            qry.AddTableColumnName("TORDENIA_INVD", "TransType");
            qry.Append(" = ");
            // The transaction type filter sits in the IGN1 join condition. With an inner join,
            // this removes other detail rows just as a WHERE would. The enum's integer is turned
            // into a string before it is formatted.
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(((int)InventoryTransactionType.ProductionReceipt).ToString(), cultureDatabase));
            qry.Append(" WHERE ");
            qry.AddTableColumnName("IGN1", "BaseEntry");
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(productionOrderDocEntry, cultureDatabase));
            qry.Append(" AND ");
            qry.AddTableColumnName("IGN1", "BaseType");
            qry.Append(" = ");
            // BaseType must match the production order object type as well as BaseEntry. A receipt
            // line based on another kind of document that has the same DocEntry number is
            // therefore not counted.
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(((int)BaseObjectType.ProductionOrder).ToString(), cultureDatabase));
            return qry.ToString();
        }

        /// <summary>
        /// Finds replenish move-order lines (type 'R') whose header and line status are both 'N'
        /// and whose OpenQty is above zero. It returns the header DocEntry, the line OpenQty,
        /// LineNum and both statuses, one row per line.
        /// </summary>
        public static string GetQueryGetNotPickedReplenishOrders(string itemCode, string destinationLocation, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            qry.Append("SELECT ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_MOHE", "DocEntry", "DocEntry"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_MOLI", "OpenQty", "OpenQty"));
            qry.Append(", ");
            qry.AddTableColumnNameWithAs("TORDENIA_MOLI", "LineNum", "LineNum");
            qry.Append(", ");
            qry.AddTableColumnNameWithAs("TORDENIA_MOHE", "MoveOrderStatus", "MoveOrderStatus");
            qry.Append(", ");
            qry.AddTableColumnNameWithAs("TORDENIA_MOLI", "MoveOrderLineStatus", "MoveOrderLineStatus");
            qry.Append(" FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_MOHE"));
            qry.Append(" INNER JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_MOLI"));
            qry.Append(" ON ");
            qry.AddTableColumnName("TORDENIA_MOHE", "DocEntry");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_MOLI", "DocEntry");
            qry.Append(" WHERE ");
            qry.AddTableColumnName("TORDENIA_MOHE", "MoveOrderStatus");
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue('N', cultureDatabase));
            qry.Append(" AND ");
            qry.AddTableColumnName("TORDENIA_MOLI", "MoveOrderLineStatus");
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue('N', cultureDatabase));
            qry.Append(" AND ");
            qry.AddTableColumnName("TORDENIA_MOLI", "OpenQty");
            qry.Append(" > 0 ");
            qry.Append(" AND ");
            qry.AddTableColumnName("TORDENIA_MOHE", "MoveOrderType");
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue('R', cultureDatabase));
            // A null or empty item code or destination adds no condition. Passing neither lists
            // every such line in every location.
            if (!string.IsNullOrEmpty(itemCode))
            {
                qry.Append(" AND ");
                qry.AddTableColumnName("TORDENIA_MOLI", "ItemCode");
                qry.Append(" = ");
                qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, cultureDatabase));
            }
            if (!string.IsNullOrEmpty(destinationLocation))
            {
                qry.Append(" AND ");
                qry.AddTableColumnName("TORDENIA_MOLI", "DestStorLocCode");
                qry.Append(" = ");
                qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(destinationLocation, cultureDatabase));
            }
            return qry.ToString();
        }

        /// <summary>
        /// Builds the query for open replenish orders (DocStatus 'O', type 'R') with a line that
        /// current stock cannot serve. A line qualifies in three cases: no TORDENIA_INVT row
        /// matches its item, batch key, source LUID, quality status and source location; a matching
        /// row holds less than OpenQty; or the item has no TORDENIA_SLIT row at the destination.
        /// The builder itself is returned, so the caller can append to it before calling ToString.
        /// </summary>
        public static DbQueryBuilder GetQueryGetVoidReplenishOrders(DbTool dbTool)
        {
            //  NOTE: Added IF something is not in TORDENIA_INVT there can inbalances, because it will take appropriate locations.
            var qryVoidRplOrders = dbTool.GetQueryBuilder(false);
            qryVoidRplOrders.Select.CRLF.EscTableColumnName("TORDENIA_MOHE", "DocEntry");

            qryVoidRplOrders.CRLF.From.CRLF.EscTableName("TORDENIA_MOHE");
            qryVoidRplOrders.CRLF.InnerJoin.EscTableName("TORDENIA_MOLI").On.CRLF.EscTableColumnName("TORDENIA_MOHE", "DocEntry").Eq.EscTableColumnName("TORDENIA_MOLI", "DocEntry");

            qryVoidRplOrders.CRLF.LeftJoin.EscTableName("TORDENIA_INVT").On.CRLF.EscTableColumnName("TORDENIA_INVT", "ItemCode").Eq.EscTableColumnName("TORDENIA_MOLI", "ItemCode");
            // Each pair of lines compares one stock column with the matching line column, both
            // wrapped in IFNULL with the same default. In SQL, NULL never equals NULL, so without
            // the defaults a line without a source LUID could never match a stock row without a
            // LUID; with them, 0 = 0 matches.
            qryVoidRplOrders.CRLF.And.If_Null.Append("(").EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey").Comma.AppendConstantValues(0).Append(")");
            qryVoidRplOrders.CRLF.Eq.If_Null.Append("(").EscTableColumnName("TORDENIA_MOLI", "ItemTransactionalInfoKey").Comma.AppendConstantValues(0).Append(")");
            qryVoidRplOrders.CRLF.And.If_Null.Append("(").EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Comma.AppendConstantValues(0).Append(")");
            qryVoidRplOrders.CRLF.Eq.If_Null.Append("(").EscTableColumnName("TORDENIA_MOLI", "SrcLogUnitIdentKey").Comma.AppendConstantValues(0).Append(")");
            qryVoidRplOrders.CRLF.And.If_Null.Append("(").EscTableColumnName("TORDENIA_INVT", "QualityStatusCode").Comma.AppendConstantValues("").Append(")");
            qryVoidRplOrders.CRLF.Eq.If_Null.Append("(").EscTableColumnName("TORDENIA_MOLI", "QualityStatusCode").Comma.AppendConstantValues("").Append(")");
            qryVoidRplOrders.CRLF.And.If_Null.Append("(").EscTableColumnName("TORDENIA_INVT", "StorLocCode").Comma.AppendConstantValues("").Append(")");
            qryVoidRplOrders.CRLF.Eq.If_Null.Append("(").EscTableColumnName("TORDENIA_MOLI", "SrcStorLocCode").Comma.AppendConstantValues("").Append(")");

            // This LEFT JOIN finds whether the item has a TORDENIA_SLIT row under the destination
            // location. A missing row shows up as a NULL ParentCode in the WHERE below.
            qryVoidRplOrders.CRLF.LeftJoin.EscTableName("TORDENIA_SLIT").On.CRLF.EscTableColumnName("TORDENIA_SLIT", "ItemCode").Eq.EscTableColumnName("TORDENIA_MOLI", "ItemCode");
            // The ParentCode condition is part of the join, not of the WHERE. A TORDENIA_SLIT row
            // for the item at another location therefore leaves ParentCode null, just like no row
            // at all.
            qryVoidRplOrders.CRLF.And.EscTableColumnName("TORDENIA_SLIT", "ParentCode").Eq.EscTableColumnName("TORDENIA_MOLI", "DestStorLocCode");

            qryVoidRplOrders.CRLF.Where.CRLF.EscTableColumnName("TORDENIA_MOHE", "DocStatus").Eq.AppendConstantValues("O");
            qryVoidRplOrders.CRLF.And.EscTableColumnName("TORDENIA_MOHE", "MoveOrderType").Eq.AppendConstantValues('R');

            // A bare member access is not a valid C# statement, so the value is assigned to the
            // discard. The bracket opened here closes after the TORDENIA_SLIT check. This keeps
            // the three OR conditions inside one AND with the status and type filters.
            _ = qryVoidRplOrders.CRLF.And.Append("(").EscTableColumnName("TORDENIA_INVT", "ItemCode").IsNull;
            // If several TORDENIA_INVT rows match one line, each is compared separately. The line
            // qualifies if any one of them holds less than OpenQty. For example, OpenQty 10
            // against a matching stock row of 4 qualifies.
            qryVoidRplOrders.CRLF.Or.EscTableColumnName("TORDENIA_MOLI", "OpenQty").Gt.EscTableColumnName("TORDENIA_INVT", "Quantity");
            qryVoidRplOrders.CRLF.Or.EscTableColumnName("TORDENIA_SLIT", "ParentCode").IsNull.Append(")");

            // There is no DISTINCT. An order appears once per qualifying pairing of line and stock
            // row, so callers can get the same DocEntry several times.
            return qryVoidRplOrders;
        }

        /// <summary>
        /// Returns each DocEntry once for open replenish orders (DocStatus 'O', type 'R') that have
        /// at least one line whose MoveOrderLineStatus is 'N'. DISTINCT folds several such lines of
        /// one order into one row.
        /// </summary>
        public static string GetQueryGetAllOpenNotMovedReplenishOrders(List<string> locationCodes, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            qry.Append("SELECT DISTINCT");
            qry.AddTableColumnNameWithAs("TORDENIA_MOHE", "DocEntry", "DocEntry");
            qry.Append(" FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_MOHE"));
            qry.Append(" INNER JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_MOLI"));
            qry.Append(" ON ");
            qry.AddTableColumnName("TORDENIA_MOHE", "DocEntry");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_MOLI", "DocEntry");
            qry.Append(" LEFT JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_SLIT"));
            qry.Append(" ON ");
            qry.AddTableColumnName("TORDENIA_SLIT", "ItemCode");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_MOLI", "ItemCode");
            qry.Append(" AND ");
            qry.AddTableColumnName("TORDENIA_SLIT", "ParentCode");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_MOLI", "DestStorLocCode");
            qry.Append(" WHERE ");
            qry.AddTableColumnName("TORDENIA_MOHE", "DocStatus");
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue("O", cultureDatabase));
            qry.Append(" AND ");
            qry.AddTableColumnName("TORDENIA_MOLI", "MoveOrderLineStatus");
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue('N', cultureDatabase));
            qry.Append(" AND ");
            qry.AddTableColumnName("TORDENIA_MOHE", "MoveOrderType");
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue('R', cultureDatabase));
            // A null or empty list leaves out the destination filter, so such orders of every
            // location are returned.
            if (locationCodes != null && locationCodes.Count > 0)
            {
                qry.Append(" AND ");
                qry.AddTableColumnName("TORDENIA_MOLI", "DestStorLocCode");
                qry.Append(" IN ( ");
                qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(locationCodes, cultureDatabase));
                qry.Append(" ) ");
            }
            return qry.ToString();
        }
        /// <summary>
        /// The zone types allowed for any of the items.
        /// </summary>
        public static string GetZoneTypesForItems(Collection<string> itemCodes, DbTool dbTool)
        {
            // Zone types come from TORDENIA_ITZT. DISTINCT returns a type allowed for two of the
            // items only once.
            var qry = dbTool.GetQueryBuilder(false);
            qry.Select.Distinct.EscTableColumnName("TORDENIA_ITZT", "ZoneTypeCode").From.EscTableName("TORDENIA_ITZT")
               .Where.EscTableColumnName("TORDENIA_ITZT", "ItemCode").In.Append(" ( ").AppendConstantValues(itemCodes).Append(" ) ");
            return qry.ToString();
        }

        /// <summary>
        /// The batch key (InternalKey) of the item's oldest batch in stock on a bulk location,
        /// i.e. not a pick location, of the warehouse: earliest best-before date, then lowest key.
        /// </summary>
        public static string GetOldestBatchOnBulkLocationForLocationSuggestions(string tordeniaWhsCode, string itemCode, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            qry.Append("SELECT ");
            // TOP 1 goes right after SELECT on servers other than HANA, and HANA gets LIMIT 1 at
            // the end. The two checks are exact opposites, so exactly one of them adds a limit and
            // the query yields at most one key.
            if (dbTool.DbServerType != DbServerType.HANA)
            {
                qry.Append("TOP 1 ");
            }
            // Stock rows are tied to their batch row, to TORDENIA_OSEL for the warehouse and to
            // TORDENIA_OSSL for the pick flag. A null IsPickLocation counts as 'N'. Ordering by
            // date and then by key breaks ties: two batches with the same date and keys 12 and 7
            // give 7.
            qry.EscTableColumnName("TORDENIA_ITRI", "InternalKey").From.EscTableName("TORDENIA_INVT")
               .Append(" INNER JOIN ").EscTableName("TORDENIA_ITRI").On.EscTableColumnName("TORDENIA_ITRI", "InternalKey").Eq.EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey")
               .Append(" INNER JOIN ").EscTableName("TORDENIA_OSEL").On.EscTableColumnName("TORDENIA_OSEL", "Code").Eq.EscTableColumnName("TORDENIA_INVT", "StorLocCode")
               .Append(" INNER JOIN ").EscTableName("TORDENIA_OSSL").On.EscTableColumnName("TORDENIA_OSSL", "Code").Eq.EscTableColumnName("TORDENIA_INVT", "StorLocCode")
               .Where.EscTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWhsCode)
               .And.EscTableColumnName("TORDENIA_INVT", "ItemCode").Eq.AppendConstantValues(itemCode)
               .And.Append("IFNULL(").EscTableColumnName("TORDENIA_OSSL", "IsPickLocation").Append(", 'N')").Eq.AppendConstantValues("N")
               .OrderBy.EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate").Comma.EscTableColumnName("TORDENIA_ITRI", "InternalKey");
            if (dbTool.DbServerType == DbServerType.HANA)
            {
                qry.Append(" LIMIT 1");
            }
            return qry.ToString();
        }

        /// <summary>
        /// The fixed locations (TORDENIA_SLIT) of the warehouse for the items, and those without
        /// an item, each with its fixed item (null when none).
        /// </summary>
        public static string GetFixedLocations(string tordeniaWhsCode, Collection<string> itemCodes, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            // Code is the TORDENIA_SLIT ParentCode. The TORDENIA_OSEL join keeps only locations of
            // the warehouse. The bracket with IsNull OR IN keeps both locations without an item
            // and those fixed to one of the given items. A location with several TORDENIA_SLIT
            // rows appears once per row.
            qry.Select.EscTableColumnName("TORDENIA_SLIT", "ParentCode").As.EscColumnName("Code").Comma.EscTableColumnName("TORDENIA_SLIT", "ItemCode").From.EscTableName("TORDENIA_SLIT")
               .Append(" INNER JOIN ").EscTableName("TORDENIA_OSEL").On.EscTableColumnName("TORDENIA_OSEL", "Code").Eq.EscTableColumnName("TORDENIA_SLIT", "ParentCode")
               .Where.EscTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWhsCode)
               .And.Append("( ").EscTableColumnName("TORDENIA_SLIT", "ItemCode").IsNull.Or.EscTableColumnName("TORDENIA_SLIT", "ItemCode").In.Append(" ( ").AppendConstantValues(itemCodes).Append(" ) )");
            return qry.ToString();
        }

        /// <summary>
        /// The put-away zone of the given locations; no row when none of them lies in a zone.
        /// </summary>
        public static string GetFirstPutAwayZone(Collection<string> locationCodes, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            // Locations whose ParentCode is not a TORDENIA_OSZO code drop out through the inner
            // join. When several of the given locations lie in zones, one row per location comes
            // back in no set order. Which zone is read first is then up to the database.
            qry.Select.EscTableColumnName("TORDENIA_OSZO", "Code").From.EscTableName("TORDENIA_OSEL")
               .Append(" INNER JOIN ").EscTableName("TORDENIA_OSZO").On.EscTableColumnName("TORDENIA_OSZO", "Code").Eq.EscTableColumnName("TORDENIA_OSEL", "ParentCode")
               .Where.EscTableColumnName("TORDENIA_OSEL", "Code").In.Append(" ( ").AppendConstantValues(locationCodes).Append(" ) ");
            return qry.ToString();
        }

        /// <summary>
        /// The active storage locations of the warehouse that can be suggested, with their free
        /// room for logistic units and whether they are empty. The zone types, the storage
        /// location types and the zones of the fixed locations narrow the list when given; the
        /// preferred locations are always kept.
        /// </summary>
        public static string GetStorageLocationForSuggestedLocations(string tordeniaWhsCode, Collection<string> zoneTypeCodes, bool allowToSuggestPickLocations, string orderByClause, Collection<string> preferredLocationCodes, Collection<string> fixedLocationCodes, int numberOfLogisticUnits, Collection<string> storageLocationTypes, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            // FREE_SPACE_FOR_LOG_UNITS is MaxNumberOfLogUnits minus the number of distinct LUIDs
            // stocked on the location. IS_EMPTY is 1 when no stock row joined. For example, a
            // maximum of 5 with stock rows on LUIDs 11, 11 and 14 gives 5 - 2 = 3. A null maximum
            // makes the subtraction null.
            qry.Select.EscTableColumnName("TORDENIA_OSSL", "Code").As.EscColumnName("CODE").Comma
               .EscTableColumnName("TORDENIA_OSSL", "Name").As.EscColumnName("DESCRIPTION").Comma
               .EscTableColumnName("TORDENIA_OSWH", "Code").As.EscColumnName("WAREHOUSECODE").Comma
               .EscTableColumnName("TORDENIA_OSWH", "Name").As.EscColumnName("WAREHOUSENAME").Comma
               .EscTableColumnName("TORDENIA_OSWH", "SboWhsCode").Comma
               .EscTableColumnName("TORDENIA_OSSL", "BlockMoveWhenNotEmpty").Comma
               .EscTableColumnName("TORDENIA_OSSL", "MaxNumberOfLogUnits").Append(" - COUNT(DISTINCT ").EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Append(")").As.EscColumnName("FREE_SPACE_FOR_LOG_UNITS").Comma
               .Append("CASE COUNT(").EscTableColumnName("TORDENIA_INVT", "InternalKey").Append(") WHEN 0 THEN 1 ELSE 0 END").As.EscColumnName("IS_EMPTY")
               .CRLF.From.EscTableName("TORDENIA_OSSL")
               .Append(" INNER JOIN ").EscTableName("TORDENIA_OSEL").On.EscTableColumnName("TORDENIA_OSEL", "Code").Eq.EscTableColumnName("TORDENIA_OSSL", "Code")
               .Append(" INNER JOIN ").EscTableName("TORDENIA_OSWH").On.EscTableColumnName("TORDENIA_OSWH", "Code").Eq.EscTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode")
               // The zone is named PAZ and the stock joined as TORDENIA_INVT, so that the default
               // order of the location controller applies as it stands.
               .LeftJoin.EscTableName("TORDENIA_OSZO").Append(" ").EscTableName("PAZ").On.EscTableColumnName("PAZ", "Code").Eq.EscTableColumnName("TORDENIA_OSEL", "ParentCode")
               .LeftJoin.EscTableName("TORDENIA_INVT").On.EscTableColumnName("TORDENIA_INVT", "StorLocCode").Eq.EscTableColumnName("TORDENIA_OSSL", "Code")
               .CRLF.Where.EscTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWhsCode)
               .And.EscTableColumnName("TORDENIA_OSSL", "IsActive").Eq.AppendConstantValues("Y");
            // Unless pick locations are allowed, a location whose IsPickLocation is anything other
            // than 'N' is excluded. A null flag counts as 'N'.
            if (!allowToSuggestPickLocations)
            {
                qry.And.Append("IFNULL(").EscTableColumnName("TORDENIA_OSSL", "IsPickLocation").Append(", 'N')").Eq.AppendConstantValues("N");
            }
            // The group starts with 1 = 1 so that each optional filter below can begin with AND,
            // whichever of them comes first. The finished shape is ( ( 1 = 1 AND zone types AND
            // location types AND fixed ) OR preferred ).
            qry.CRLF.And.Append("( ( 1 = 1");
            if (zoneTypeCodes != null && zoneTypeCodes.Count > 0)
            {
                qry.And.EscTableColumnName("PAZ", "ZoneTypeCode").In.Append(" ( ").AppendConstantValues(zoneTypeCodes).Append(" ) ");
            }
            if (storageLocationTypes != null && storageLocationTypes.Count > 0)
            {
                qry.And.EscTableColumnName("TORDENIA_OSSL", "StorageLocationType").In.Append(" ( ").AppendConstantValues(storageLocationTypes).Append(" ) ");
            }
            if (fixedLocationCodes != null && fixedLocationCodes.Count > 0)
            {
                // When fixed locations are given, a candidate's ParentCode must equal the
                // ParentCode of one of them in TORDENIA_OSEL. Only locations sharing a parent with
                // a fixed location stay.
                qry.And.EscTableColumnName("TORDENIA_OSEL", "ParentCode").In.Append(" ( ").Select.EscTableColumnName("TORDENIA_OSEL", "ParentCode").From.EscTableName("TORDENIA_OSEL")
                   .Where.EscTableColumnName("TORDENIA_OSEL", "Code").In.Append(" ( ").AppendConstantValues(fixedLocationCodes).Append(" ) ) ");
            }
            qry.Append(" )");
            // This OR sits outside the inner bracket but inside the outer one. A preferred
            // location therefore skips the zone type, location type and fixed filters. It still
            // needs the warehouse, active and pick-location conditions and the HAVING room check.
            if (preferredLocationCodes != null && preferredLocationCodes.Count > 0)
            {
                qry.Or.EscTableColumnName("TORDENIA_OSSL", "Code").In.Append(" ( ").AppendConstantValues(preferredLocationCodes).Append(" ) ");
            }
            // GROUP BY lists every selected non-aggregate column plus TORDENIA_OSSL.Sequence,
            // PAZ.Sequence and PAZ.SortPickSequenceDescending. A grouped query can order only by
            // grouped columns or aggregates, so these extras are what orderByClause can sort on
            // besides the selected columns.
            qry.Append(" ) ").CRLF.Append(" GROUP BY ").EscTableColumnName("TORDENIA_OSSL", "Code").Comma.EscTableColumnName("TORDENIA_OSSL", "Name").Comma
               .EscTableColumnName("TORDENIA_OSWH", "Code").Comma.EscTableColumnName("TORDENIA_OSWH", "Name").Comma.EscTableColumnName("TORDENIA_OSWH", "SboWhsCode").Comma
               .EscTableColumnName("TORDENIA_OSSL", "BlockMoveWhenNotEmpty").Comma.EscTableColumnName("TORDENIA_OSSL", "MaxNumberOfLogUnits").Comma.EscTableColumnName("TORDENIA_OSSL", "Sequence").Comma
               .EscTableColumnName("PAZ", "Sequence").Comma.EscTableColumnName("PAZ", "SortPickSequenceDescending");
            // A location without a maximum has room for any number of units.
            qry.Append(" HAVING ").EscTableColumnName("TORDENIA_OSSL", "MaxNumberOfLogUnits").IsNull.Append().Or.EscTableColumnName("TORDENIA_OSSL", "MaxNumberOfLogUnits").Append(" - COUNT(DISTINCT ")
               .EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Append(") >= ").AppendConstantValues(numberOfLogisticUnits);
            // orderByClause is appended as written. A null or empty clause leaves the rows in no
            // set order.
            if (!string.IsNullOrEmpty(orderByClause))
            {
                qry.CRLF.Append(" ORDER BY ").Append(orderByClause);
            }
            return qry.ToString();
        }

        /// <summary>
        /// Every fixed item row (TORDENIA_SLIT): the location and its item, null for a fixed
        /// location without an item.
        /// </summary>
        public static string GetAllFixedItems(DbTool dbTool)
        {
            // A location appears once per TORDENIA_SLIT row, so a location fixed to two items
            // gives two rows.
            var qry = dbTool.GetQueryBuilder(false);
            qry.Select.EscTableColumnName("TORDENIA_SLIT", "ParentCode").As.EscColumnName("Code").Comma.EscTableColumnName("TORDENIA_SLIT", "ItemCode").From.EscTableName("TORDENIA_SLIT");
            return qry.ToString();
        }

        public static string GetAllZones(DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            // Returns one Code per TORDENIA_OSZO row, in no set order.
            qry.Select.EscTableColumnName("TORDENIA_OSZO", "Code").From.EscTableName("TORDENIA_OSZO");
            return qry.ToString();
        }

        public static string GetQueryGetZoneTypesForItem(string itemCode, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            // The condition comes from GetWhereClauseGetZoneTypesOfItem, which
            // GetQueryGetItemZoneType also uses, so both queries select the item's rows the same
            // way.
            qry.AppendFormat("SELECT {0} FROM {1} WHERE {2}", SqlCommandHelper.EscapeColumnName("ZoneTypeCode"), SqlCommandHelper.EscapeTableName("TORDENIA_ITZT"), GetWhereClauseGetZoneTypesOfItem(itemCode, cultureDatabase));
            return qry.ToString();
        }

        public static string GetQueryGetItemsForZoneType(string zoneTypeCode, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            // This is the reverse of GetQueryGetZoneTypesForItem: it lists the items linked to one
            // zone type in TORDENIA_ITZT.
            qry.AppendFormat("SELECT {0} FROM {1} WHERE {2} = {3}", SqlCommandHelper.EscapeColumnName("ItemCode"), SqlCommandHelper.EscapeTableName("TORDENIA_ITZT"),
                SqlCommandHelper.EscapeColumnName("ZoneTypeCode"), SqlCommandHelper.FormatAndEscapeColumnValue(zoneTypeCode, cultureDatabase));
            return qry.ToString();
        }

        /// <summary>
        /// Condition only, without WHERE.
        /// </summary>
        public static string GetWhereClauseGetZoneTypesOfItem(string itemCode, CultureInfo cultureDatabase)
        {
            // ItemCode is unqualified, so the condition fits only queries in which just one table
            // has that column.
            return string.Format("{0} = {1}", SqlCommandHelper.EscapeColumnName("ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, cultureDatabase));
        }

        public static string GetQueryGetItemZoneType(string itemCode, string zoneTypeCode, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            // Returns the InternalKey of the item's link to that zone type. An empty result means
            // the item is not linked to it.
            qry.AppendFormat("SELECT {0} FROM {1} WHERE {2} AND {3} = {4}", SqlCommandHelper.EscapeColumnName("InternalKey"), SqlCommandHelper.EscapeTableName("TORDENIA_ITZT"),
                GetWhereClauseGetZoneTypesOfItem(itemCode, cultureDatabase), SqlCommandHelper.EscapeColumnName("ZoneTypeCode"), SqlCommandHelper.FormatAndEscapeColumnValue(zoneTypeCode, cultureDatabase));
            return qry.ToString();
        }
        /// <summary>
        /// The production order with its lines (component item and planned quantity), the
        /// batch and best-before fields of the order and those of the sales order line it was
        /// made for. One row per line; an order without lines still gives one row.
        /// </summary>
        public static string GetQueryGetProdOrderInfoForGenerators(int productionOrderDocEntry, CultureInfo cultureDatabase, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            // The aliases WOR1_ItemCode and RDR1_... keep the line columns apart from OWOR's own
            // ItemCode when the row is read. RDR1 is matched on the order's OriginAbs and on the
            // product item. If that sales order has two lines for the product, every component row
            // is repeated. Rows come ordered by WOR1 LineNum.
            qry.Select.EscTableColumnName("OWOR", "Type").Comma.EscTableColumnName("OWOR", "ItemCode").Comma
               .EscTableColumnName("OWOR", "U_TORDENIA_BTCH").Comma.EscTableColumnName("OWOR", "U_TORDENIA_BTC2").Comma.EscTableColumnName("OWOR", "U_TORDENIA_BBDT").Comma
               .EscTableColumnName("WOR1", "ItemCode").As.EscColumnName("WOR1_ItemCode").Comma.EscTableColumnName("WOR1", "PlannedQty").Comma
               .EscTableColumnName("RDR1", "U_TORDENIA_BATC").As.EscColumnName("RDR1_U_TORDENIA_BATC").Comma
               .EscTableColumnName("RDR1", "U_TORDENIA_BAT2").As.EscColumnName("RDR1_U_TORDENIA_BAT2")
               .CRLF.From.EscTableName("OWOR")
               .CRLF.LeftJoin.EscTableName("WOR1").On.EscTableColumnName("WOR1", "DocEntry").Eq.EscTableColumnName("OWOR", "DocEntry")
               .CRLF.LeftJoin.EscTableName("RDR1").On.EscTableColumnName("RDR1", "DocEntry").Eq.EscTableColumnName("OWOR", "OriginAbs")
                 .And.EscTableColumnName("RDR1", "ItemCode").Eq.EscTableColumnName("OWOR", "ItemCode")
               .CRLF.Where.EscTableColumnName("OWOR", "DocEntry").Eq.AppendConstantValues(productionOrderDocEntry)
               .OrderBy.EscTableColumnName("WOR1", "LineNum");
            return qry.ToString();
        }

        /// <summary>
        /// The items a disassembly order produces: the items of its lines, each once.
        /// </summary>
        public static string GetQueryGetDisassemblyInfoForGenerators(int productionOrderDocEntry, CultureInfo cultureDatabase, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            qry.Select.Distinct.EscTableColumnName("WOR1", "ItemCode").From.EscTableName("WOR1")
               .Where.EscTableColumnName("WOR1", "DocEntry").Eq.AppendConstantValues(productionOrderDocEntry);
            return qry.ToString();
        }

        /// <summary>
        /// Every variable GTIN configuration row of the user table.
        /// </summary>
        public static string GetVariableGTINConfiguration(DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            // The columns are unqualified, since only @TORDENIA_VGTN is read. There is no ORDER
            // BY, so rows come in no set order.
            qry.Select.EscColumnName("U_Prefix").Comma.EscColumnName("U_StartIndex").Comma.EscColumnName("U_Length").Comma.EscColumnName("U_Decimals").Comma.EscColumnName("U_ValuePurpose")
               .From.EscTableName("@TORDENIA_VGTN");
            return qry.ToString();
        }

        /// <summary>
        /// The pick list types a pick list of this type is split into.
        /// </summary>
        public static string GetPickListTypeInfo(string pickListType, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            // The result is empty when no @TORDENIA_PLTY row has a Code equal to pickListType.
            qry.Select.EscColumnName("U_TORDENIA_ItemPickPLTY").Comma.EscColumnName("U_TORDENIA_FullPalletPLTY").From.EscTableName("@TORDENIA_PLTY")
               .Where.EscColumnName("Code").Eq.AppendConstantValues(pickListType);
            return qry.ToString();
        }

        /// <summary>
        /// The number of tables of this name in the company database.
        /// </summary>
        public static string GetTableExistsQuery(string tableName, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            // A result of 0 means no table of that name. Without a schema condition, tables with
            // the same name in several schemas are all counted; the HANA branch adds one.
            qry.Select.Append("COUNT(*)").From.Append("INFORMATION_SCHEMA.TABLES").Where.Append("TABLE_NAME").Eq.AppendConstantValues(tableName);
            if (dbTool.DbServerType == DbServerType.HANA)
            {
                qry.And.Append("TABLE_SCHEMA = DATABASE()");
            }
            return qry.ToString();
        }

        /// <summary>
        /// The number of SSCC range rows other than the given one.
        /// </summary>
        public static string GetQueryGetNumberOfSSCCLines(int internalKey, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            // A result of 0 means the given row is the only SSCC range row, or that the table has
            // no rows at all.
            qry.AppendFormat("SELECT COUNT(*) FROM {0} WHERE {1} <> {2}", SqlCommandHelper.EscapeTableName("TORDENIA_SSCC"), SqlCommandHelper.EscapeColumnName("InternalKey"),
                SqlCommandHelper.FormatAndEscapeColumnValue(internalKey, cultureDatabase));
            return qry.ToString();
        }

        /// <summary>
        /// Locks every row of the table until the transaction ends, so concurrent writers wait.
        /// </summary>
        public static string ObtainTableLockForHana(string tableName, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            // The rows read are not used; the statement matters only for its row locks. It must
            // therefore run inside the same transaction as the writes it guards.
            qry.Append("SELECT * FROM ").EscTableName(tableName).Append(" FOR UPDATE");
            return qry.ToString();
        }

        /// <summary>
        /// Takes the next SSCC of the range in one command: the first statement moves the current
        /// SSCC on (after the end of the range it starts again at StartRange + 1), the second reads
        /// it as 17 digits followed by the GS1 check digit (weights 3 and 1 from the right).
        /// </summary>
        public static string GetQueryGenerateNewSSCCForHana()
        {
            string current = SqlCommandHelper.EscapeColumnName("CurrentSSCC");
            string digits = SqlCommandHelper.EscapeColumnName("Digits");
            var query = new StringBuilder();
            // The UPDATE touches every TORDENIA_SSCC row. With StartRange 100, EndRange 999 and
            // CurrentSSCC 999, the sum 999 + 1 = 1000 exceeds 999, so CurrentSSCC becomes 101;
            // from 500 it simply becomes 501.
            query.AppendFormat("UPDATE {0} SET {1} = CASE WHEN {1} + 1 > {2} THEN {3} + 1 ELSE {1} + 1 END;\r\n", SqlCommandHelper.EscapeTableName("TORDENIA_SSCC"), current,
                SqlCommandHelper.EscapeColumnName("EndRange"), SqlCommandHelper.EscapeColumnName("StartRange"));
            // || joins the padded digits and the check digit into one string. The sum starts at
            // MOD(0 so that every term the loop adds can begin with +.
            query.AppendFormat("SELECT {0} || MOD(10 - MOD(0", digits);
            for (int position = 1; position <= 17; position++)
            {
                // Odd positions get weight 3 and even positions weight 1. Since 17 is odd, the
                // rightmost digit always weighs 3.
                query.AppendFormat(" + SUBSTRING({0}, {1}, 1) * {2}", digits, position, position % 2 == 1 ? 3 : 1);
            }
            // LPAD pads CurrentSSCC to 17 digits: 12345 becomes 00000000000012345. Its terms are
            // 1*3 + 2*1 + 3*3 + 4*1 + 5*3 = 33, and MOD(10 - 3, 10) = 7, which gives
            // 000000000000123457. The outer MOD turns 10 into 0 when the sum is a multiple of 10.
            query.AppendFormat(", 10), 10) FROM ( SELECT LPAD(CAST({0} AS CHAR(17)), 17, '0') AS {1} FROM {2} ) {3}", current, digits, SqlCommandHelper.EscapeTableName("TORDENIA_SSCC"), SqlCommandHelper.EscapeTableName("S"));
            return query.ToString();
        }

        /// <summary>
        /// The batches of the item with this batch number that are in stock with the quality
        /// status.
        /// </summary>
        public static string GetQueryGetReleasedBatch(string qualityStatusCode, string batchNumber, string itemCode, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            // The join ties each TORDENIA_INVT row to its batch row. DISTINCT is needed because
            // stock rows on several locations can share one batch key.
            qry.AppendFormat("SELECT DISTINCT {0} FROM {1} INNER JOIN {2} ON {0} = {3}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_ITRI", "InternalKey"), SqlCommandHelper.EscapeTableName("TORDENIA_INVT"),
                SqlCommandHelper.EscapeTableName("TORDENIA_ITRI"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey"));
            qry.AppendFormat(" WHERE {0} = {1} AND {2} = {3} AND {4} = {5}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_INVT", "ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, cultureDatabase),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_ITRI", "BatchNumber"), SqlCommandHelper.FormatAndEscapeColumnValue(batchNumber, cultureDatabase),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_INVT", "QualityStatusCode"), SqlCommandHelper.FormatAndEscapeColumnValue(qualityStatusCode, cultureDatabase));
            return qry.ToString();
        }

        /// <summary>
        /// The inventory detail rows (TORDENIA_INVD) booked by one document of the transaction
        /// type, with the item, its units, the logistic carrier of the LUID and the item's
        /// U_TORDENIA_LOCA flag. Quantities are in the inventory unit. updateLock locks the rows.
        /// </summary>
        public static string GetQueryGetInventoryDetail(int docEntry, string transType, bool updateLock, CultureInfo cultureDatabase, DbTool dbTool)
        {
            var qry = dbTool.GetQueryBuilder(false);
            // QuantityPerUom is the constant 1, because Quantity is already in the inventory unit.
            qry.Select.EscTableColumnName("TORDENIA_INVD", "DocEntry").Comma.EscTableColumnName("TORDENIA_INVD", "DocLineNum").Comma
               .EscTableColumnName("TORDENIA_INVD", "TransType").Comma.EscTableColumnName("TORDENIA_INVD", "StorLocCode").Comma.EscTableColumnName("TORDENIA_INVD", "LogUnitIdentKey").Comma
               .EscTableColumnName("TORDENIA_INVD", "ItemCode").Comma.EscTableColumnName("TORDENIA_INVD", "ItemTransactionalInfoKey").Comma
               .EscTableColumnName("TORDENIA_INVD", "Quantity").Comma.EscTableColumnName("TORDENIA_INVD", "QuantityUom2").Comma.Append("1").As.EscColumnName("QuantityPerUom").Comma
               .EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemName").Comma
               .EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "InvntryUom").As.EscColumnName("Uom").Comma
               .EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "U_TORDENIA_UOM2").As.EscColumnName("Uom2").Comma
               .EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "U_TORDENIA_LOCA").Comma
               .EscTableColumnName("TORDENIA_LUID", "LogisticCarrierCode")
               .CRLF.From.EscTableName("TORDENIA_INVD");
            // TableUpdateLock is appended right after TORDENIA_INVD in the FROM, before any join,
            // so it follows that table's name.
            if (updateLock)
            {
                qry.Append(qry.TableUpdateLock);
            }
            // The inner join drops detail rows whose item has no TORDENIA_OITM_MANAGED_BY_TORDENIA
            // row. The LUID left join keeps rows without a LUID and returns a null
            // LogisticCarrierCode for them. Rows come sorted by StorLocCode.
            qry.CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_OITM_MANAGED_BY_TORDENIA").On.EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemCode").Eq.EscTableColumnName("TORDENIA_INVD", "ItemCode")
               .CRLF.LeftJoin.EscTableName("TORDENIA_LUID").On.EscTableColumnName("TORDENIA_LUID", "InternalKey").Eq.EscTableColumnName("TORDENIA_INVD", "LogUnitIdentKey")
               .CRLF.Where.EscTableColumnName("TORDENIA_INVD", "DocEntry").Eq.AppendConstantValues(docEntry).And.EscTableColumnName("TORDENIA_INVD", "TransType").Eq.AppendConstantValues(transType)
               .OrderBy.EscTableColumnName("TORDENIA_INVD", "StorLocCode");
            return qry.ToString();
        }

        /// <summary>
        /// The open move orders of the type and status with a line that moves the LUID.
        /// </summary>
        public static string GetMoveOrderDocEntryForLUID(int luid, TordeniaMoveOrderType moveOrderType, TordeniaMoveOrderStatus moveOrderStatus, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            qry.AppendFormat("SELECT DISTINCT {0} AS {1} FROM {2} INNER JOIN {3} ON {4} = {0}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_MOHE", "DocEntry"), SqlCommandHelper.EscapeColumnName("DocEntry"),
                SqlCommandHelper.EscapeTableName("TORDENIA_MOHE"), SqlCommandHelper.EscapeTableName("TORDENIA_MOLI"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_MOLI", "DocEntry"));
            // The type and status enums pass through their convertors to get the column values
            // before formatting. Only headers with DocStatus 'O' qualify. DISTINCT folds several
            // lines of one order that move the same LUID into one row.
            qry.AppendFormat(" WHERE {0} = {1} AND {2} = {3} AND {4} = {5} AND {6} = {7}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_MOLI", "SrcLogUnitIdentKey"), SqlCommandHelper.FormatAndEscapeColumnValue(luid, cultureDatabase),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_MOHE", "MoveOrderType"), SqlCommandHelper.FormatAndEscapeColumnValue(TordeniaMoveOrderTypeConvertor.Me.ConvertBOPropertyToColumn(moveOrderType), cultureDatabase),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_MOHE", "MoveOrderStatus"), SqlCommandHelper.FormatAndEscapeColumnValue(TordeniaMoveOrderStatusConvertor.Me.ConvertBOPropertyToColumn(moveOrderStatus), cultureDatabase),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_MOHE", "DocStatus"), SqlCommandHelper.FormatAndEscapeColumnValue("O", cultureDatabase));
            // DocEntry is sorted ascending, so the first row read is the lowest matching order.
            qry.AppendFormat(" ORDER BY {0}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_MOHE", "DocEntry"));
            return qry.ToString();
        }
        /// <summary>
        /// Appends the join keyword and the master LUID links (TORDENIA_LMLU: LUID, MasterLUID) under
        /// the alias; the caller adds the ON clause.
        /// </summary>
        private static void GetLinkedMasterLUIDSubSelect(string joinKeyword, string alias, DbQueryBuilder qry)
        {
            // The join keyword is written first, so the caller chooses the kind of join.
            qry.Append(joinKeyword);
            // The derived table gets the escaped alias. The caller's columns and ON clause must
            // use the same alias to find LUID and MasterLUID.
            qry.AppendFormat("( SELECT {0}, {1} FROM {2} ) {3}", SqlCommandHelper.EscapeColumnName("LUID"), SqlCommandHelper.EscapeColumnName("MasterLUID"),
                SqlCommandHelper.EscapeTableName("TORDENIA_LMLU"), SqlCommandHelper.EscapeTableName(alias));
        }
    }
}
