using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Sbo.Logex.Shared.Enums;

namespace Fensanix.Sbo.Logex.Data
{
    public static partial class SboCommands
    {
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

                // This AND still belongs to the OUSR ON clause, so it must be appended before
                // WHERE.
                qry.AppendFormat("\r\n AND {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("OUSR", "INTERNAL_K"), SqlCommandHelper.FormatAndEscapeColumnValue(userSign.Value, cultureDatabase));
            }

            qry.Append(" WHERE ");
            qry.Append(SqlCommandHelper.EscapeColumnName("ParentCode"));
            qry.Append(" = ");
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
        /// An unknown code yields an empty result, not a NULL warehouse row.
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
            qry.AppendFormat(", " + qry.IFNULL + "({0}, {1}) AS {2} ", SqlCommandHelper.EscapeTableColumnName("OUOM", "UomCode"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "InvntryUom"),
                SqlCommandHelper.EscapeColumnName("InvntryUom"));

            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_LMLU", "MasterLUID", "MasterLUID"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_INVT", "QuantityUom2", "QuantityUom2"));
            qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_OITM_MANAGED_BY_TORDENIA", "U_TORDENIA_UOM2", "U_TORDENIA_UOM2"));
            qry.Append(", ");
            // InternalKey is selected plainly, so each row can be matched back to a key from
            // inventoryKeyList.
            qry.AddTableColumnName("TORDENIA_INVT", "InternalKey");

            qry.Append("\r\n FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_INVT"));
            qry.Append("\r\n INNER JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OITM_MANAGED_BY_TORDENIA"));

            qry.Append(qry.WITH_NOLOCK);
            qry.Append(" ON ");
            qry.AddTableColumnName("TORDENIA_INVT", "ItemCode");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemCode");

            // These are LEFT JOINs, so stock without transactional info or a logistic unit is
            // still returned, with those columns empty.
            qry.Append("\r\n LEFT JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName("TORDENIA_ITRI"));
            qry.Append(" ON ");
            qry.AddTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey");
            qry.Append(" = ");
            qry.AddTableColumnName("TORDENIA_ITRI", "InternalKey");


            // The helper writes the join keyword and a source aliased TORDENIA_LMLU. The ON clause and
            // the MasterLUID column depend on that alias.
            GetLinkedMasterLUIDSubSelect("\r\n LEFT JOIN ", "TORDENIA_LMLU", qry);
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
            // UomEntry -1 is kept out of the join. Such items get no OUOM row, and the IFNULL in
            // the select list then falls back to the item's InvntryUom.
            qry.Append(" <> -1 ");

            qry.Append("\r\n WHERE ");
            qry.AddTableColumnName("TORDENIA_INVT", "InternalKey");
            // One row is returned per matching TORDENIA_INVT key. Keys with no stock row, or whose item
            // has no TORDENIA_OITM_MANAGED_BY_TORDENIA row, are silently absent.
            qry.Append(" IN ( ", inventoryKeyList, " ) ");

            return qry.ToString();
        }

        /// <summary>
        /// Days, months and years default to 0 and end-of-month defaults to 'N', so an expiry
        /// definition with empty fields still reads as numbers and a flag. The INNER JOIN means an
        /// item without an expiry definition yields no row at all.
        /// </summary>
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
            qry.Append(" = ", qry.AsString(itemCode));
            return qry.ToString();
        }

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
            // The transaction type test sits in the ON of an INNER JOIN, so it filters exactly as
            // it would in WHERE. Only production receipt inventory details are returned.
            qry.Append(" AND ");
            qry.AddTableColumnName("TORDENIA_INVD", "TransType");
            qry.Append(" = ");
            // The enum value is rendered as a string before escaping, so it is compared as a text
            // literal, not as a number.
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(((int)InventoryTransactionType.ProductionReceipt).ToString(), cultureDatabase));
            qry.Append(" WHERE ");
            // BaseEntry and BaseType on the receipt line tie the receipt back to the production
            // order. The result has one row per inventory detail of each receipt.
            qry.AddTableColumnName("IGN1", "BaseEntry");
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(productionOrderDocEntry, cultureDatabase));
            qry.Append(" AND ");
            qry.AddTableColumnName("IGN1", "BaseType");
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(((int)BaseObjectType.ProductionOrder).ToString(), cultureDatabase));
            return qry.ToString();
        }

        /// <summary>
        /// Returns lines of replenishment orders ('R') whose header and line are both still at
        /// status 'N' and which have something left to move.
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
            // A null or empty itemCode or destinationLocation drops that filter, so it widens the
            // result instead of matching empty values.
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
        /// Finds open replenishment move orders that can no longer be carried out as planned. It
        /// returns the builder rather than a string, so callers can extend it before rendering.
        /// </summary>
        public static DbQueryBuilder GetQueryGetVoidReplenishOrders(DbTool dbTool)
        {
            //  NOTE: Added IF something is not in TORDENIA_INVT there can inbalances, because it will take appropriate locations.
            var qryVoidRplOrders = dbTool.GetQueryBuilder(false);
            qryVoidRplOrders.Select.CRLF.EscTableColumnName("TORDENIA_MOHE", "DocEntry");

            qryVoidRplOrders.CRLF.From.CRLF.EscTableName("TORDENIA_MOHE");
            qryVoidRplOrders.CRLF.InnerJoin.EscTableName("TORDENIA_MOLI").On.CRLF.EscTableColumnName("TORDENIA_MOHE", "DocEntry").Eq.EscTableColumnName("TORDENIA_MOLI", "DocEntry");

            // Every key pair on both sides is wrapped in IFNULL with 0 or an empty string. Without
            // that, a line with no batch, logistic unit or quality status would never match stock,
            // because NULL = NULL is not true in SQL.
            qryVoidRplOrders.CRLF.LeftJoin.EscTableName("TORDENIA_INVT").On.CRLF.EscTableColumnName("TORDENIA_INVT", "ItemCode").Eq.EscTableColumnName("TORDENIA_MOLI", "ItemCode");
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
            qryVoidRplOrders.CRLF.And.EscTableColumnName("TORDENIA_SLIT", "ParentCode").Eq.EscTableColumnName("TORDENIA_MOLI", "DestStorLocCode");

            qryVoidRplOrders.CRLF.Where.CRLF.EscTableColumnName("TORDENIA_MOHE", "DocStatus").Eq.AppendConstantValues("O");
            qryVoidRplOrders.CRLF.And.EscTableColumnName("TORDENIA_MOHE", "MoveOrderType").Eq.AppendConstantValues('R');

            // A bare property access is not a valid C# statement, so the chain ending in IsNull is
            // assigned to a discard. The opening parenthesis groups the three ORs. Without it they
            // would bypass the DocStatus and MoveOrderType filters.
            _ = qryVoidRplOrders.CRLF.And.Append("(").EscTableColumnName("TORDENIA_INVT", "ItemCode").IsNull;
            // If several TORDENIA_INVT rows match one line, each is compared separately. The line
            // qualifies if any one of them holds less than OpenQty. For example, OpenQty 10
            // against a matching stock row of 4 qualifies.
            qryVoidRplOrders.CRLF.Or.EscTableColumnName("TORDENIA_MOLI", "OpenQty").Gt.EscTableColumnName("TORDENIA_INVT", "Quantity");
            qryVoidRplOrders.CRLF.Or.EscTableColumnName("TORDENIA_SLIT", "ParentCode").IsNull.Append(")");

            return qryVoidRplOrders;
        }

        public static string GetQueryGetAllOpenNotMovedReplenishOrders(List<string> locationCodes, CultureInfo cultureDatabase)
        {
            var qry = new StringBuilder();
            // DISTINCT is needed because an order with several qualifying lines would otherwise be
            // listed once per line.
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
            // Open here means header DocStatus 'O', while the line must still be at 'N'. The
            // header MoveOrderStatus is not tested.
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
            // A null or empty list adds no location filter, so every location is included instead
            // of none.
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
    }
}
