/*
 * Builds SQL text without running any of it. The queries cover stock locks and their BEAS
 * reservations, barcode and packaging lookups, batches, serial numbers, stock listings, cycle
 * counting, workflow scripts, and a few business partner, user and warehouse reads. Some methods
 * fill a StringBuilder through SqlCommandHelper, which escapes names and formats values with a
 * CultureInfo. Others use the fluent DbQueryBuilder from DbTool, where AppendConstantValues
 * formats the values. The class keeps no state: each public method starts its own builder, except
 * GetWhereClauseGetInventoryLockingByCustomerOrBeasOrder, which appends to the caller's builder.
 * The two transactional packaging clause methods and
 * GetWhereClauseGetTempInventoryLockingByLockedBy return bare fragments without their keyword.
 */
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Sbo.Logex.Shared.Model;
using Fensanix.Sbo.Logex.Shared.Model.DocumentUDO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Fensanix.Sbo.Logex.Data
{
    public static partial class SboCommands
    {
        /// <summary>
        /// Selects DefaultQSCodeCycleCounting from every TORDENIA_OSCO row. There is no WHERE clause.
        /// </summary>
        public static string GetQueryGetDefaultQualityStatusCodeCycleCounting()
        {
            var sb = new StringBuilder();
            sb.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(sb, "TORDENIA_OSCO", "DefaultQSCodeCycleCounting", "DefaultQSCodeCycleCounting");
            sb.Append(" FROM ");
            sb.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSCO"));
            return sb.ToString();
        }

        /// <summary>
        /// Lists the InternalKey of each workflow script together with the length of its source
        /// code, not the text itself, ordered by workflow type and then name. GetAllWorkflowScripts
        /// fetches the text.
        /// </summary>
        public static string GetAllWorkflowScriptsInternalKeys(CultureInfo dbCulture, DbTool dbTool)
        {
            var command = new StringBuilder(255);
            command.Append("SELECT ");
            command.Append(SqlCommandHelper.EscapeTableColumnName("TORDENIA_WFSC", "InternalKey"));
            command.Append(", ");
            // HANA names its character-length function LENGTH and other servers use LEN. This is
            // the only branch on DbServerType in the class, and the length column gets no AS
            // alias.
            if (dbTool.DbServerType == DbServerType.HANA)
            {
                command.AppendFormat("LENGTH({0})", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WFSC", "SourceCode"));
            }
            else
            {
                command.AppendFormat("LEN({0})", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WFSC", "SourceCode"));
            }
            command.Append(" FROM ");
            command.Append(SqlCommandHelper.EscapeTableName("TORDENIA_WFSC"));

            // The inner join keeps only scripts that have a TORDENIA_WOFL row with the same
            // InternalKey. The ON condition also drops workflows whose Type is VOID, so scripts of
            // those workflows are never listed.
            command.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("TORDENIA_WOFL"));
            command.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WOFL", "InternalKey"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_WFSC", "InternalKey"));
            command.AppendFormat(" AND {0} <> {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WOFL", "Type"), SqlCommandHelper.FormatAndEscapeColumnValue("VOID", dbCulture));
            command.AppendFormat("\r\n ORDER BY {0}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WOFL", "Type"));
            command.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WOFL", "Name"));

            return command.ToString();
        }

        public static string GetAllWorkflowScripts(int scriptInternalKey, CultureInfo dbCulture)
        {
            var command = new StringBuilder(255);
            command.Append("SELECT ");
            command.Append(SqlCommandHelper.EscapeTableColumnName("TORDENIA_WFSC", "InternalKey"));
            // SourceCode is passed through LEFT with a fixed length and then aliased back to
            // SourceCode, so readers can still fetch the column by that name.
            command.Append(", Left(");
            command.Append(SqlCommandHelper.EscapeTableColumnName("TORDENIA_WFSC", "SourceCode"));
            command.Append(" , 2000000000) AS ");
            command.Append(SqlCommandHelper.EscapeColumnName("SourceCode"));
            command.Append(" FROM ");
            command.Append(SqlCommandHelper.EscapeTableName("TORDENIA_WFSC"));

            command.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("TORDENIA_WOFL"));
            command.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WOFL", "InternalKey"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_WFSC", "InternalKey"));
            command.AppendFormat(" AND {0} <> {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WOFL", "Type"), SqlCommandHelper.FormatAndEscapeColumnValue("VOID", dbCulture));

            // A key of 0 or below adds no WHERE, so every non-VOID script is returned. A positive
            // key narrows the result to that one script. The WHERE comes after the join's ON part,
            // so the VOID test still applies.
            if (scriptInternalKey > 0)
            {
                command.Append(" WHERE ");
                command.Append(SqlCommandHelper.EscapeTableColumnName("TORDENIA_WFSC", "InternalKey"));
                command.AppendFormat(" = {0}", scriptInternalKey);
            }

            command.AppendFormat("\r\n ORDER BY {0}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WOFL", "Type"));
            command.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WOFL", "Name"));

            return command.ToString();
        }
        
        /// <summary>
        /// Finds the packaging types whose Barcode equals the given value and returns their
        /// ItemCode and PackagingTypeCode.
        /// </summary>
        public static string GetQueryGetPackagingTypeForBarcode(int? excludeItemPackagingTypeKey, string barcode, CultureInfo cultureDatabase)
        {
            var sb = new StringBuilder();
            sb.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(sb, "TORDENIA_IPTY", "ItemCode", "ItemCode");
            sb.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(sb, "TORDENIA_IPTY", "PackagingTypeCode", "PackagingTypeCode");
            sb.Append(" FROM ");
            sb.Append(SqlCommandHelper.EscapeTableName("TORDENIA_IPTY"));
            sb.Append(" WHERE ");
            sb.Append(SqlCommandHelper.EscapeColumnName("TORDENIA_IPTY"));
            sb.Append(".");
            sb.Append(SqlCommandHelper.EscapeColumnName("Barcode"));
            sb.Append(" = ");
            sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(barcode, cultureDatabase));

            // With a key, the row with that InternalKey is left out. For example, key 12 and
            // barcode "X" return only the other rows that carry "X". With null, nothing is
            // excluded.
            if (excludeItemPackagingTypeKey != null)
            {
                sb.Append(" AND  ");
                sb.Append(SqlCommandHelper.EscapeColumnName("TORDENIA_IPTY"));
                sb.Append(".");
                sb.Append(SqlCommandHelper.EscapeColumnName("InternalKey"));
                sb.Append(" <> ");
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(excludeItemPackagingTypeKey, cultureDatabase));
            }
            return sb.ToString();
        }

        /// <summary>
        ///Prepares SQL For Validating If ItemBarcode Belongs To  Another Item,
        /// Does not validate If Item Exists Or Not.
        /// </summary>
        /// <param name="excludeItemCode">Exclude this value if you are validating field, that is not master item field.</param>
        /// <param name="barcode">Value of barcode that you want to validate if item contains it</param> 
        public static string GetQueryGetItemForBarcode(string excludeItemCode, string barcode, CultureInfo cultureDatabase, DbTool dbTool)
        {
            // The builder comes from DbTool, and its WITH_NOLOCK text is placed directly after the
            // table name, before the WHERE.
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);

            sb.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(sb, "TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemCode", "ItemCode");
            sb.Append(" FROM ");
            sb.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OITM_MANAGED_BY_TORDENIA"));
            sb.Append(sb.WITH_NOLOCK);
            sb.Append(" WHERE ");
            sb.Append(SqlCommandHelper.EscapeColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA"));
            sb.Append(".");
            sb.Append(SqlCommandHelper.EscapeColumnName("CodeBars"));
            sb.Append(" = ");
            sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(barcode, cultureDatabase));
            // InvntItem = 'Y' limits the match to inventory items, so a barcode held only by a
            // non-inventory item is not reported.
            sb.Append(" AND ");
            sb.Append(SqlCommandHelper.EscapeColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA"));
            sb.Append(".");
            sb.Append(SqlCommandHelper.EscapeColumnName("InvntItem"));
            sb.Append(" = ");
            sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", cultureDatabase));

            // A null or empty excludeItemCode checks all items. Otherwise the named item's own
            // barcode does not count as a match.
            if (!String.IsNullOrEmpty(excludeItemCode))
            {
                sb.Append(" AND  ");
                sb.Append(SqlCommandHelper.EscapeColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA"));
                sb.Append(".");
                sb.Append(SqlCommandHelper.EscapeColumnName("ItemCode"));
                sb.Append(" <> ");
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(excludeItemCode, cultureDatabase));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns only the condition, without the WHERE keyword, for rows of the given ItriKey.
        /// The caller supplies the keyword and the table.
        /// </summary>
        public static string GetWhereClauseGetTransactionalPackagingTypes(int itriKey, CultureInfo cultureDatabase)
        {
            var whereClausePattern = new StringBuilder(255);
            whereClausePattern.Append(SqlCommandHelper.EscapeColumnName("ItriKey"));
            whereClausePattern.Append(" = ");
            whereClausePattern.Append(SqlCommandHelper.FormatAndEscapeColumnValue(itriKey, cultureDatabase));

            return whereClausePattern.ToString();
        }

        /// <summary>
        /// Returns only the sort term on Quantity, without ORDER BY. Passing true sorts descending,
        /// so the largest quantity comes first.
        /// </summary>
        public static string GetOrderByClauseGetTransactionalPackagingTypes(bool orderQuantityDesc)
        {
            var orderByClausePattern = new StringBuilder(255);
            orderByClausePattern.Append(SqlCommandHelper.EscapeColumnName("Quantity"));

            if (orderQuantityDesc)
                orderByClausePattern.Append(" DESC ");
            else
                orderByClausePattern.Append(" ASC ");

            return orderByClausePattern.ToString();
        }

        /// <summary>
        /// Gets query for getting locked stock (TORDENIA_INLD) for order or customer.
        /// Ordering criteria ([InventoryLockDetailModel] stockOrderBy):
        /// "FEFO_PickLocation": ORDER BY TORDENIA_ITRI.BestBeforeDate ASC, TORDENIA_INLD.ItemTransactionalInfoKey ASC, TORDENIA_INLD.LogUnitIdentKey ASC
        /// "LUID": ORDER BY TORDENIA_INLD.LogUnitIdentKey ASC, TORDENIA_INLD.ItemTransactionalInfoKey ASC, TORDENIA_ITRI.BestBeforeDate ASC
        /// </summary>
        /// <param name="stockOrderBy">string value from enumeration InventoryLockDetailStockOrderByEnum</param>
        public static string GetQueryGetLockedStockForOrderCustomer(string itemCode, string cardCode,
            string tordeniaWarehouseCode, string baseType, int? baseEntry, int? baseLine,
            bool onlyLinkedToBaseDocument, string stockOrderBy, DbTool dbTool)
        {
            // Three values select best-before-first (FEFO) ordering. LUID, BulkFullLuidBBDItri,
            // any other string and null all fall to default and sort by LogUnitIdentKey first.
            bool fefo = true;
            switch (stockOrderBy)
            {
                case "FEFO_PickLocation":
                case "FEFO_ITRI_PickLocation":
                case "BulkFullLuidBBDItriLuid":
                    break;
                case "LUID":
                case "BulkFullLuidBBDItri":
                default:
                    fefo = false;
                    break;
            }
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            // Nullable columns go through GetSelectPartsColumnAndIsColumnNull and plain columns
            // through AddTableColumnNameWithAs. InvLockLevel uses nameof, so its column name
            // follows the model property.
            sb.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(sb, "TORDENIA_INLD", "ItemCode", "ItemCode");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_INLD", "ItemTransactionalInfoKey", "ItemTransactionalInfoKey");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_INLD", "LogUnitIdentKey", "LogUnitIdentKey");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_INLD", "CardCode", "CardCode");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_INLD", "BaseEntry", "BaseEntry");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_INLD", "BaseType", "BaseType");
            sb.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(sb, "TORDENIA_INLD", "QualityStatusCode", "QualityStatusCode");
            sb.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(sb, "TORDENIA_INLD", "Quantity", "Quantity");
            sb.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(sb, "TORDENIA_INLD", "QuantityUom2", "QuantityUom2");
            sb.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(sb, "TORDENIA_INLD", "StorLocCode", "StorLocCode");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_ITRI", "BatchNumber", "BatchNumber");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_ITRI", "BestBeforeDate", "BestBeforeDate");
            sb.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(sb, "TORDENIA_INLD", "InternalKey", "InternalKey");
            sb.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(sb, "TORDENIA_INLD", nameof(InventoryLockDetailModel.InvLockLevel), nameof(InventoryLockDetailModel.InvLockLevel));
            sb.Append(" FROM ");
            sb.Append(SqlCommandHelper.EscapeTableName("TORDENIA_INLD"));//// First object in join has not to have NOLOCK because of messing up ordering. 
            // The LEFT JOIN keeps locks that have no batch key; for those rows BatchNumber and
            // BestBeforeDate come back null.
            sb.Append(" LEFT JOIN ");
            sb.Append(SqlCommandHelper.EscapeTableName("TORDENIA_ITRI"));
            sb.Append(sb.WITH_NOLOCK);
            sb.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_ITRI", "InternalKey");
            sb.Append(" = ");
            SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "ItemTransactionalInfoKey");
            sb.Append(" WHERE ");
            // Item and Tordenia warehouse are always required, and every later filter narrows
            // within them.
            SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "ItemCode");
            sb.Append(" = ");
            sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, dbTool.CultureInfo));
            sb.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "TordeniaWhsCode");
            sb.Append(" = ");
            sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(tordeniaWarehouseCode, dbTool.CultureInfo));

            // A given cardCode restricts the result to that customer's locks. Without one, and
            // only for base types "1250000001" and "202", CardCode must be null or empty, which
            // excludes every customer-bound lock. For any other base type the customer is not
            // filtered.
            if (!String.IsNullOrEmpty(cardCode))
            {
                sb.Append(" AND ");
                SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "CardCode");
                sb.Append(" = ");
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(cardCode, dbTool.CultureInfo));
            }
            else if (baseType == "1250000001" || baseType == "202")
            {
                sb.Append(" AND (");
                SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "CardCode");
                sb.Append(" IS NULL  OR");
                SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "CardCode");
                sb.Append(" = '')");
            }

            // The base-document group is built as text and balanced by closingBracket. Example
            // with onlyLinkedToBaseDocument false, baseType "T", baseEntry 5, baseLine 2: AND ( (
            // BaseType IS NULL AND CreatedBy = 'WMS' ) OR ( BaseType = 'T' AND BaseEntry = 5 AND (
            // BaseLine = 2 OR BaseLine IS NULL ) ) ). With it true, the free-lock part and " OR ("
            // are absent and closingBracket stays empty.
            sb.Append(" AND (");
            var operatorAnd = " ";
            var closingBracket = "";

            // Free locks are those with no BaseType that were created by WMS. They are returned
            // together with the locks of the document.
            if (!onlyLinkedToBaseDocument)
            {
                sb.Append(" ( ");
                SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "BaseType");
                sb.Append(" IS NULL AND ");
                SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "CreatedBy");
                sb.Append(" = ");
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue("WMS", dbTool.CultureInfo));
                sb.Append(" ) ");
                operatorAnd = " OR (";
            }

            // Whichever of the three base filters comes first uses operatorAnd as it stands: a
            // space when onlyLinkedToBaseDocument is true, or " OR (" after the free-lock part.
            // Every later filter joins with AND, and each of them sets closingBracket so that the
            // opened parenthesis is closed.
            if (!String.IsNullOrEmpty(baseType))
            {
                sb.Append(operatorAnd);
                SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "BaseType");
                sb.Append(" = ");
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(baseType, dbTool.CultureInfo));
                operatorAnd = " AND ";
                if (!onlyLinkedToBaseDocument)
                    closingBracket = " ) ";
            }
            if (baseEntry != null)
            {
                sb.Append(operatorAnd);
                SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "BaseEntry");
                sb.Append(" = ");
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(baseEntry.Value, dbTool.CultureInfo));
                operatorAnd = " AND ";
                if (!onlyLinkedToBaseDocument)
                    closingBracket = " ) ";
            }

            // The BaseLine test also accepts a null line, so a lock tied to the document without a
            // line matches whichever line is asked for.
            if (baseLine != null)
            {
                sb.Append(operatorAnd);
                sb.Append(" ( ");
                SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "BaseLine");
                sb.Append(" = ");
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(baseLine.Value, dbTool.CultureInfo));
                sb.Append(" OR ");
                SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "BaseLine");
                sb.Append(" IS NULL ) ");
                if (!onlyLinkedToBaseDocument)
                    closingBracket = " ) ";
            }

            // closingBracket closes the " OR (" opened for the base filters, and the next " ) "
            // closes the group opened by " AND (".
            sb.Append(closingBracket);
            sb.Append(" ) ");

            sb.Append(" ORDER BY ");

            // Sorts first on the name GetSpecialColumnNameForNullCheck gives for BaseType. The
            // select list passes BaseType to GetSelectPartsColumnAndIsColumnNull, so both helpers
            // must yield the same column name for this ORDER BY to resolve.
            sb.Append(SqlCommandHelper.EscapeColumnName(SboRecordsetHelperCommon.GetSpecialColumnNameForNullCheck("BaseType")));
            sb.Append(", ");
            // FEFO sorts by best-before date, then batch key, then LUID. The else branch reverses
            // that priority and puts LUID first.
            if (fefo)
            {
                sb.EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate").Comma
                  .EscTableColumnName("TORDENIA_INLD", "ItemTransactionalInfoKey").Comma
                  .EscTableColumnName("TORDENIA_INLD", "LogUnitIdentKey");
            }
            else//// order LUID
            {
                sb.EscTableColumnName("TORDENIA_INLD", "LogUnitIdentKey").Comma
                  .EscTableColumnName("TORDENIA_INLD", "ItemTransactionalInfoKey").Comma
                  .EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate");
            }
            sb.Append(", ");
            SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "BaseEntry");
            sb.Append(", ");
            SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "BaseLine");
            sb.Append(" DESC , ");
            sb.Append(SqlCommandHelper.EscapeColumnName(SboRecordsetHelperCommon.GetSpecialColumnNameForNullCheck("CardCode")));
            sb.Append(", ");
            SqlCommandHelper.AddTableColumnName(sb, "TORDENIA_INLD", "CardCode");
            sb.Append(", ");
            // The final tie-breaker maps InvLockLevel 'Q' to 1 and every other value, null
            // included, to 0. With ASC, Q-level locks therefore come after all others that tie.
            sb.AppendFormat("CASE WHEN {0} = '{1}' THEN {2} ELSE {3} END ASC", SqlCommandHelper.EscapeTableColumnName("TORDENIA_INLD", nameof(InventoryLockDetailModel.InvLockLevel)), 'Q', 1, 0);

            return sb.ToString();
        }

        /// <summary>
        /// Sums the locked Quantity of an item. The sum is wrapped in the builder's
        /// null-replacement function with 0, so a query with no matching rows yields 0 instead of
        /// null. Warehouse and customer are not filtered here.
        /// </summary>
        public static string GetQueryGetSumOfLockedStockForOrder(string itemCode, string baseType, int? baseEntry, int? baseLine, DbTool dbTool)
        {
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);

            sb.Select.If_Null
                .Append("( SUM( ").EscTableColumnName("TORDENIA_INLD", "Quantity").Append("), 0) AS ").EscColumnName("Quantity").CRLF
              .From.EscTableName("TORDENIA_INLD").CRLF
              .Where.EscTableColumnName("TORDENIA_INLD", "ItemCode").Eq.AppendConstantValues(itemCode);

            // Each base filter is added only when given. Example: item "A" with only baseEntry 10
            // gives WHERE ItemCode = 'A' AND BaseEntry = 10, which sums every base type and line
            // of entry 10.
            if (!String.IsNullOrEmpty(baseType))
            {
                sb.CRLF.And.EscTableColumnName("TORDENIA_INLD", "BaseType").Eq.AppendConstantValues(baseType);
            }
            if (baseEntry != null)
            {
                sb.CRLF.And.EscTableColumnName("TORDENIA_INLD", "BaseEntry").Eq.AppendConstantValues(baseEntry.Value);
            }

            if (baseLine != null)
            {
                sb.CRLF.And.EscTableColumnName("TORDENIA_INLD", "BaseLine").Eq.AppendConstantValues(baseLine.Value);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets query for getting BEAS locked stock (TORDENIA_INLD) for order or customer.
        /// Ordering criteria ([InventoryLockDetailModel] stockOrderBy):
        /// "FEFO_PickLocation": ORDER BY TORDENIA_ITRI.BestBeforeDate ASC, TORDENIA_INLD.ItemTransactionalInfoKey ASC, TORDENIA_INLD.LogUnitIdentKey ASC
        /// "LUID": ORDER BY TORDENIA_INLD.LogUnitIdentKey ASC, TORDENIA_INLD.ItemTransactionalInfoKey ASC, TORDENIA_ITRI.BestBeforeDate ASC
        /// </summary>
        /// <param name="stockOrderBy">string value from enumeration InventoryLockDetailStockOrderByEnum</param>
        public static string GetQueryGetBeasLockedStockForOrderCustomer(string itemCode, string cardCode,
            string tordeniaWarehouseCode, string baseType, int? baseEntry, int? baseLine,
            bool onlyLinkedToBaseDocument, string stockOrderBy, DbTool dbTool)
        {
            // Same stock-order mapping as GetQueryGetLockedStockForOrderCustomer. Here the base
            // document is matched through the BEAS1 subquery, which links proposal picking rows to
            // BEAS_FTSTL by work order entry, line and sub-line. Those rows are then joined to
            // TORDENIA_INLD on BaseEntry and BaseLine. baseEntry must have a value, because its .Value
            // is read without a check.
            bool fefo = true;
            switch (stockOrderBy)
            {
                case "FEFO_PickLocation":
                case "FEFO_ITRI_PickLocation":
                case "BulkFullLuidBBDItriLuid":
                    break;
                case "LUID":
                case "BulkFullLuidBBDItri":
                default:
                    fefo = false;
                    break;
            }
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            // Here the plain columns come first and the nullable columns follow, in a different
            // order than GetQueryGetLockedStockForOrderCustomer returns them.
            sb.Select
                .EscTableColumnName("TORDENIA_INLD", "ItemCode").Comma
                .EscTableColumnName("TORDENIA_INLD", "QualityStatusCode").Comma
                .EscTableColumnName("TORDENIA_INLD", "Quantity").Comma
                .EscTableColumnName("TORDENIA_INLD", "QuantityUom2").Comma
                .EscTableColumnName("TORDENIA_INLD", "StorLocCode").Comma
                .EscTableColumnName("TORDENIA_INLD", "InternalKey").Comma
                .EscTableColumnName("TORDENIA_INLD", nameof(InventoryLockDetailModel.InvLockLevel));
            sb.Append(", ");

            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_INLD", "ItemTransactionalInfoKey", "ItemTransactionalInfoKey");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_INLD", "LogUnitIdentKey", "LogUnitIdentKey");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_INLD", "CardCode", "CardCode");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_INLD", "BaseEntry", "BaseEntry");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_INLD", "BaseType", "BaseType");
            sb.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_ITRI", "BatchNumber", "BatchNumber");
            sb.Append(", ");
            // In the FROM chain that follows, TORDENIA_ITRI, the BEAS1 subquery and
            // BEAS_RESERVATION_LINE (InternalKey = ExternalKey) are all LEFT JOINs, so a lock
            // missing any of them still reaches the WHERE. Item and warehouse are then always
            // required.
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(sb, "TORDENIA_ITRI", "BestBeforeDate", "BestBeforeDate");
            /// first object in join should not have NOLOCK because of messing up ordering.
            sb.CRLF.From.EscTableName("TORDENIA_INLD").CRLF
                .LeftJoin.EscTableName("TORDENIA_ITRI").WithNoLock.On.EscTableColumnName("TORDENIA_ITRI", "InternalKey").Eq.EscTableColumnName("TORDENIA_INLD", "ItemTransactionalInfoKey").CRLF
                .LeftJoin.Append("(").Select.EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "DocEntry").Comma.EscTableColumnName("BEAS_FTSTL", "NUMMER").From.EscTableName("BEAS_WMS_PROPOSALPICKING").CRLF
                .LeftJoin.EscTableName("BEAS_FTSTL").On.EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "WoDocEntry").Eq.EscTableColumnName("BEAS_FTSTL", "BELNR_ID").And.EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "WoLineNumber").Eq.EscTableColumnName("BEAS_FTSTL", "BELPOS_ID").And.EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "WoLineNumber2").Eq.EscTableColumnName("BEAS_FTSTL", "POS_ID").CRLF
                .Append(")").As.EscTableName("BEAS1").On.EscTableColumnName("BEAS1", "DocEntry").Eq.EscTableColumnName("TORDENIA_INLD", "BaseEntry").And.EscTableColumnName("BEAS1", "NUMMER").Eq.EscTableColumnName("TORDENIA_INLD", "BaseLine").CRLF
                .LeftJoin.EscTableName("BEAS_RESERVATION_LINE").On.EscTableColumnName("BEAS_RESERVATION_LINE", "InternalKey").Eq.EscTableColumnName("TORDENIA_INLD", "ExternalKey").CRLF
                .Where.EscTableColumnName("TORDENIA_INLD", "ItemCode").Eq.AppendConstantValues(itemCode).CRLF
                .And.EscTableColumnName("TORDENIA_INLD", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode).CRLF.And
                .Append("(");
            /// first option
            if (!onlyLinkedToBaseDocument)
            {
                // This is the same free-WMS-lock test as in the other locked-stock method. Here,
                // however, cardCode filters only this branch, and the document branch takes locks
                // of any customer.
                sb.Append(" ( ").EscTableColumnName("TORDENIA_INLD", "BaseType").IsNull.And
                .EscTableColumnName("TORDENIA_INLD", "CreatedBy").Eq.AppendConstantValues("WMS");
                if (!String.IsNullOrEmpty(cardCode))
                {
                    sb.And.EscTableColumnName("TORDENIA_INLD", "CardCode").Eq.AppendConstantValues(cardCode);
                }
                sb.Append(" ) OR ");
            }
            /// second option
            sb.CRLF.Append("(").EscTableColumnName("TORDENIA_INLD", "BaseType").Eq.AppendConstantValues(baseType).And
                .EscTableColumnName("BEAS_RESERVATION_LINE", "LINK_TYPE").IsNull.And
                .EscTableColumnName("BEAS1", "DocEntry").Eq.AppendConstantValues(baseEntry.Value);
            // The document branch requires an equal BaseType and a null LINK_TYPE, which is also
            // null when no reservation row joined. It also requires BEAS1.DocEntry = baseEntry.
            // The line is compared with BEAS1.NUMMER only when given, and a lock with null
            // BaseLine never matches it because the subquery join fails.
            if (baseLine != null)
            {
                sb.And.EscTableColumnName("BEAS1", "NUMMER").Eq.AppendConstantValues(baseLine.Value);
            }
            // Closes the document branch and the group opened after the warehouse test. Example
            // with onlyLinkedToBaseDocument false: AND ( ( free WMS test ) OR ( document test ) ).
            sb.Append(" ) ) ");
            /// order
            sb.CRLF.OrderBy.Append(SqlCommandHelper.EscapeColumnName(SboRecordsetHelperCommon.GetSpecialColumnNameForNullCheck("BaseType")));
            // The sort stops at the three stock-order columns after the BaseType null check, with
            // no BaseEntry, CardCode or InvLockLevel tie-breakers. Each branch returns the
            // finished string.
            if (fefo)
            {
                return sb.Comma.EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate").Comma.EscTableColumnName("TORDENIA_INLD", "ItemTransactionalInfoKey").Comma
                  .EscTableColumnName("TORDENIA_INLD", "LogUnitIdentKey").ToString();
            }
            /// order LUID
            return sb.Comma.EscTableColumnName("TORDENIA_INLD", "LogUnitIdentKey").Comma.EscTableColumnName("TORDENIA_INLD", "ItemTransactionalInfoKey").Comma
                  .EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate").ToString();
        }
        /// <summary>
        /// Work order, position and line id of one BEAS_FTSTL row.
        /// </summary>
        public static string GetBeasWorkOrderAndPositionAndLine(int beasNummer, DbTool dbTool)
        {
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            // Returns the same three columns that the BEAS1 subquery matches against WoDocEntry,
            // WoLineNumber and WoLineNumber2. The row is found by NUMMER, the value that subquery
            // compares with a lock's BaseLine.
            sb.Select.EscTableColumnName("BEAS_FTSTL", "BELNR_ID").Comma.EscTableColumnName("BEAS_FTSTL", "BELPOS_ID").Comma.EscTableColumnName("BEAS_FTSTL", "POS_ID")
              .From.EscTableName("BEAS_FTSTL").Where.EscTableColumnName("BEAS_FTSTL", "NUMMER").Eq.AppendConstantValues(beasNummer);
            return sb.ToString();
        }

        /// <summary>
        /// Appends the select list and FROM of the locks that carry a BEAS reservation line.
        /// </summary>
        private static void AppendSelectBeasReservations(DbQueryBuilder sb)
        {
            // Every column except the last is followed by ", ", and LINK_LINENUM is written last
            // without one, so the list never ends in a comma. The INNER JOIN leaves out locks that
            // have no reservation line. Callers append their WHERE directly afterwards.
            sb.Append("SELECT ");
            foreach (var column in new[] { "InternalKey", "CreatedBy", "InvLockLevel", "ItemCode", "Quantity", "StorLocCode", "TordeniaWhsCode", "LogUnitIdentKey", "ItemTransactionalInfoKey" })
            {
                sb.EscTableColumnName("TORDENIA_INLD", column).Append(", ");
            }
            foreach (var column in new[] { "BaseType", "BaseEntry", "BASE_LINENUM", "BASE_LINENUM2", "WhsCode", "BatchNum", "DistNumber", "LINK_TYPE", "LINK_DOCENTRY" })
            {
                sb.EscTableColumnName("BEAS_RESERVATION_LINE", column).Append(", ");
            }
            sb.EscTableColumnName("BEAS_RESERVATION_LINE", "LINK_LINENUM")
              .CRLF.From.EscTableName("TORDENIA_INLD")
              .CRLF.Append(" INNER JOIN ").EscTableName("BEAS_RESERVATION_LINE").On.EscTableColumnName("BEAS_RESERVATION_LINE", "InternalKey").Eq.EscTableColumnName("TORDENIA_INLD", "ExternalKey");
        }

        /// <summary>
        /// The BEAS reservations of the locks, each filter only when given. An empty LUID list
        /// matches no LUID.
        /// </summary>
        public static string GetQueryGetInventoryLockingDetails(int? inldInternalKey, IList<int> luids, string storLocCode, string itemCode, string qualityStatusCode, int? itriKey, DbTool dbTool)
        {
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            AppendSelectBeasReservations(sb);
            // "1 = 1" keeps the WHERE valid with no filters, so each optional filter can begin
            // with AND. With every argument null or empty, all reserved locks are returned.
            sb.CRLF.Where.Append("1 = 1");
            if (inldInternalKey.HasValue)
            {
                sb.And.EscTableColumnName("TORDENIA_INLD", "InternalKey").Eq.AppendConstantValues(inldInternalKey.Value);
            }
            // A null list skips the LUID filter. An empty list becomes LogUnitIdentKey IS NULL, so
            // only locks without a LUID are returned. A non-empty list becomes an IN list.
            if (luids != null)
            {
                sb.And.EscTableColumnName("TORDENIA_INLD", "LogUnitIdentKey");
                if (luids.Count > 0)
                {
                    sb.In.Append(" ( ").AppendConstantValues(luids).Append(" ) ");
                }
                else
                {
                    sb.Append(" IS NULL");
                }
            }
            if (!string.IsNullOrEmpty(storLocCode))
            {
                sb.And.EscTableColumnName("TORDENIA_INLD", "StorLocCode").Eq.AppendConstantValues(storLocCode);
            }
            if (!string.IsNullOrEmpty(itemCode))
            {
                sb.And.EscTableColumnName("TORDENIA_INLD", "ItemCode").Eq.AppendConstantValues(itemCode);
            }
            if (!string.IsNullOrEmpty(qualityStatusCode))
            {
                sb.And.EscTableColumnName("TORDENIA_INLD", "QualityStatusCode").Eq.AppendConstantValues(qualityStatusCode);
            }
            if (itriKey.HasValue)
            {
                sb.And.EscTableColumnName("TORDENIA_INLD", "ItemTransactionalInfoKey").Eq.AppendConstantValues(itriKey.Value);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The BEAS reservations without LUID on the item, batch, location and quality status of
        /// the given inventory rows.
        /// </summary>
        public static string GetQueryGetInventoryLockingDetailsWithoutLuid(IList<int> inventoryKeys, DbTool dbTool)
        {
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            AppendSelectBeasReservations(sb);
            // Only locks without a LUID are taken. EXISTS keeps those for which one of the listed
            // inventory rows has the same item, location and quality status. IFNULL turns a null
            // batch key into 0 on both sides, because null = null is not true in SQL, so a lock
            // and a row that both lack a batch key still match.
            sb.CRLF.Where.EscTableColumnName("TORDENIA_INLD", "LogUnitIdentKey").IsNull.Append()
              .And.Append("EXISTS ( ").Select.EscTableColumnName("TORDENIA_INVT", "InternalKey").From.EscTableName("TORDENIA_INVT")
              .Where.EscTableColumnName("TORDENIA_INVT", "InternalKey").In.Append(" ( ").AppendConstantValues(inventoryKeys).Append(" ) ")
              .And.EscTableColumnName("TORDENIA_INVT", "ItemCode").Eq.EscTableColumnName("TORDENIA_INLD", "ItemCode")
              .And.EscTableColumnName("TORDENIA_INVT", "StorLocCode").Eq.EscTableColumnName("TORDENIA_INLD", "StorLocCode")
              .And.EscTableColumnName("TORDENIA_INVT", "QualityStatusCode").Eq.EscTableColumnName("TORDENIA_INLD", "QualityStatusCode")
              .And.Append("IFNULL(").EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey").Append(", 0) = IFNULL(").EscTableColumnName("TORDENIA_INLD", "ItemTransactionalInfoKey").Append(", 0) )");
            return sb.ToString();
        }

        /// <summary>
        /// Every row of the reservation view for the location, each other filter only when
        /// given, in the configured order.
        /// </summary>
        public static string GetQueryGetBeasReservation(string viewName, string orderByClause, string locationCode, int? luid, string itemCode, int? itriKey, string qualityStatusCode, DbTool dbTool)
        {
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            // The view name is escaped like a table name. StorLocCode is always filtered, and the
            // other filters are added only when given.
            sb.Append("SELECT * FROM ").EscTableName(viewName).Where.EscColumnName("StorLocCode").Eq.AppendConstantValues(locationCode);
            if (luid.HasValue)
            {
                sb.And.EscColumnName("LogUnitIdentKey").Eq.AppendConstantValues(luid.Value);
            }
            if (!string.IsNullOrEmpty(itemCode))
            {
                sb.And.EscColumnName("ItemCode").Eq.AppendConstantValues(itemCode);
            }
            if (itriKey.HasValue)
            {
                sb.And.EscColumnName("ItemTransactionalInfoKey").Eq.AppendConstantValues(itriKey.Value);
            }
            if (!string.IsNullOrEmpty(qualityStatusCode))
            {
                sb.And.EscColumnName("QualityStatusCode").Eq.AppendConstantValues(qualityStatusCode);
            }
            // orderByClause is appended exactly as given after ORDER BY, so it must be a valid
            // sort list for the view's columns and must not contain the keyword. Null or empty
            // adds no ORDER BY.
            if (!string.IsNullOrEmpty(orderByClause))
            {
                sb.Append(" ORDER BY ").Append(orderByClause);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Appends the WHERE for locks of the item that are either free WMS locks of the customer
        /// or locks of the BEAS order (line), optionally for one batch key.
        /// </summary>
        public static void GetWhereClauseGetInventoryLockingByCustomerOrBeasOrder(DbQueryBuilder sb, string cardCode, string itemCode, string baseType, int? baseEntry, int? baseLine, int? itriKey)
        {
            // Writes its own WHERE into the caller's builder, so it must come directly after a
            // FROM that includes TORDENIA_INLD.
            sb.CRLF.Where.EscTableColumnName("TORDENIA_INLD", "ItemCode").Eq.AppendConstantValues(itemCode)
              .And.Append("( ( ").EscTableColumnName("TORDENIA_INLD", "BaseType").IsNull.Append()
              .And.EscTableColumnName("TORDENIA_INLD", "CreatedBy").Eq.AppendConstantValues("WMS");
            if (!string.IsNullOrEmpty(cardCode))
            {
                sb.And.EscTableColumnName("TORDENIA_INLD", "CardCode").Eq.AppendConstantValues(cardCode);
            }
            sb.Append(" )");
            // Example: cardCode "C", baseType "T", baseEntry 9, baseLine null, itriKey 4 gives
            // WHERE ItemCode = item AND ( ( BaseType IS NULL AND CreatedBy = 'WMS' AND CardCode =
            // 'C' ) OR ( BaseType = 'T' AND BaseEntry = 9 ) ) AND ItemTransactionalInfoKey = 4.
            // Without baseEntry, only the free branch remains and baseType and baseLine are
            // ignored.
            if (baseEntry.HasValue)
            {
                sb.Or.Append("( ").EscTableColumnName("TORDENIA_INLD", "BaseType").Eq.AppendConstantValues(baseType)
                  .And.EscTableColumnName("TORDENIA_INLD", "BaseEntry").Eq.AppendConstantValues(baseEntry.Value);
                if (baseLine.HasValue)
                {
                    sb.And.EscTableColumnName("TORDENIA_INLD", "BaseLine").Eq.AppendConstantValues(baseLine.Value);
                }
                sb.Append(" )");
            }
            sb.Append(" )");
            // The batch key sits outside the closing parenthesis, so it applies to both branches.
            if (itriKey.HasValue)
            {
                sb.And.EscTableColumnName("TORDENIA_INLD", "ItemTransactionalInfoKey").Eq.AppendConstantValues(itriKey.Value);
            }
        }

        /// <summary>
        /// The work order positions of a BEAS proposal picking document with their production
        /// line and warehouse, grouped by work order.
        /// </summary>
        public static string GetQueryGetProdLineAndWhsForBeasWOs(int beasDocEntry, DbTool dbTool)
        {
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            // The INNER JOIN on work order entry and position keeps only picking lines whose
            // position exists in BEAS_FTPOS. Sorting by work order, position and line brings the
            // lines of each work order together. Readers see the aliases DocEntry, WO_POS and
            // SboWhsCode.
            sb.Select.EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "WoDocEntry").As.EscColumnName("DocEntry").Comma
              .EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "WoLineNumber").As.EscColumnName("WO_POS").Comma
              .EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "LineNum").Comma
              .EscTableColumnName("BEAS_FTPOS", "ProductionLine").Comma
              .EscTableColumnName("BEAS_FTPOS", "WhsCode").As.EscColumnName("SboWhsCode")
              .CRLF.From.EscTableName("BEAS_WMS_PROPOSALPICKING")
              .CRLF.Append(" INNER JOIN ").EscTableName("BEAS_FTPOS").On.EscTableColumnName("BEAS_FTPOS", "BELNR_ID").Eq.EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "WoDocEntry")
                .And.EscTableColumnName("BEAS_FTPOS", "BELPOS_ID").Eq.EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "WoLineNumber")
              .CRLF.Where.EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "DocEntry").Eq.AppendConstantValues(beasDocEntry)
              .CRLF.OrderBy.EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "WoDocEntry").Comma.EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "WoLineNumber").Comma.EscTableColumnName("BEAS_WMS_PROPOSALPICKING", "LineNum");
            return sb.ToString();
        }
        /// <summary>
        /// The last cycle count operation on the location (highest key).
        /// </summary>
        public static string GetQueryGetLastCountedOperation(string locationCode, CultureInfo cultureDatabase)
        {
            var sb = new StringBuilder();
            // The location is formatted once and used both in the outer query and in the subquery.
            // The subquery finds the highest InternalKey on the location, and the outer query
            // returns that row; with keys 4, 9 and 12, row 12 is returned. With no operation on
            // the location, MAX is null and no row comes back.
            string location = SqlCommandHelper.FormatAndEscapeColumnValue(locationCode, cultureDatabase);
            sb.AppendFormat("SELECT * FROM {0} WHERE {1} = {2} AND {3} = ( SELECT MAX({3}) FROM {0} WHERE {1} = {2} )", SqlCommandHelper.EscapeTableName("TORDENIA_CYCO"),
                SqlCommandHelper.EscapeColumnName("StorLocCode"), location, SqlCommandHelper.EscapeColumnName("InternalKey"));
            return sb.ToString();
        }

        /// <summary>
        /// The stock records by SSCC, item, location, warehouse and LUID, each only when given,
        /// with their batch, SSCC, units and the barcode of the packaging unit, ordered by item
        /// name. onlyLogisticUnits keeps stock on a LUID only; isLogisticCarrier picks carriers or
        /// other items.
        /// </summary>
        public static string GetProductsFromStockOrderByName(string sscc, string itemCode, string locationCode, string tordeniaWarehouseCode, bool onlyLogisticUnits, int? luid, bool? isLogisticCarrier, PackagingUnit packagingUnit, DbTool dbTool)
        {
            // Everything is selected from TORDENIA_INVT and its joins, with several columns
            // renamed, for example ItemCode as ProductCode and StorLocCode as DefaultLocationCode.
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            sb.Select.EscTableColumnName("TORDENIA_INVT", "InternalKey").Comma
              .EscTableColumnName("TORDENIA_INVT", "ItemCode").As.EscColumnName("ProductCode").Comma
              .EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemName").As.EscColumnName("ProductDescription").Comma
              .EscTableColumnName("TORDENIA_ITRI", "BatchNumber").Comma
              .EscTableColumnName("TORDENIA_ITRI", "InternalBatchNumber").As.EscColumnName("BatchNumber2").Comma
              .EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate").Comma
              .EscTableColumnName("TORDENIA_LUID", "SSCC").Comma
              .EscTableColumnName("TORDENIA_INVT", "QualityStatusCode").Comma
              .EscTableColumnName("TORDENIA_INVT", "Quantity").Comma
              .EscTableColumnName("TORDENIA_INVT", "QuantityUom2").Comma
              .EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Comma
              .EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey").Comma
              .EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "InvntryUom").As.EscColumnName("InventoryUom").Comma
              .EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "U_TORDENIA_UOM2").As.EscColumnName("Uom2").Comma
              .EscTableColumnName("TORDENIA_INVT", "StorLocCode").As.EscColumnName("DefaultLocationCode").Append(", ");
            // The list ends with ", ", so the expression AddBarcodeUsingPackagingUnit appends for
            // packagingUnit becomes the last selected column, under the escaped alias Barcode.
            AddBarcodeUsingPackagingUnit(sb, packagingUnit, SqlCommandHelper.EscapeColumnName("Barcode"));
            // The INNER JOINs drop stock whose item has no TORDENIA_OITM_MANAGED_BY_TORDENIA row
            // or whose location has no TORDENIA_OSEL row; TORDENIA_OSEL also supplies the
            // warehouse filter. The LEFT JOINs keep stock without a batch or LUID and leave those
            // columns null.
            sb.CRLF.From.EscTableName("TORDENIA_INVT")
              .CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_OITM_MANAGED_BY_TORDENIA").On.EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemCode").Eq.EscTableColumnName("TORDENIA_INVT", "ItemCode")
              .CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_OSEL").On.EscTableColumnName("TORDENIA_OSEL", "Code").Eq.EscTableColumnName("TORDENIA_INVT", "StorLocCode")
              .CRLF.LeftJoin.EscTableName("TORDENIA_ITRI").On.EscTableColumnName("TORDENIA_ITRI", "InternalKey").Eq.EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey")
              .CRLF.LeftJoin.EscTableName("TORDENIA_LUID").On.EscTableColumnName("TORDENIA_LUID", "InternalKey").Eq.EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey")
              .CRLF.Where.Append("1 = 1");
            if (!string.IsNullOrEmpty(sscc))
            {
                sb.And.EscTableColumnName("TORDENIA_LUID", "SSCC").Eq.AppendConstantValues(sscc);
            }
            if (!string.IsNullOrEmpty(itemCode))
            {
                sb.And.EscTableColumnName("TORDENIA_INVT", "ItemCode").Eq.AppendConstantValues(itemCode);
            }
            if (!string.IsNullOrEmpty(locationCode))
            {
                sb.And.EscTableColumnName("TORDENIA_INVT", "StorLocCode").Eq.AppendConstantValues(locationCode);
            }
            if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                sb.And.EscTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode);
            }
            // onlyLogisticUnits and luid can both be set. A given luid already requires a LUID, so
            // the flag then adds nothing.
            if (onlyLogisticUnits)
            {
                sb.And.EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Append(" IS NOT NULL");
            }
            if (luid.HasValue)
            {
                sb.And.EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Eq.AppendConstantValues(luid.Value);
            }
            // A null flag on the item counts as 'N'. With true, only items flagged 'Y' are
            // returned. With false, all other items are returned, including those with no flag.
            // With null, the test is skipped.
            if (isLogisticCarrier.HasValue)
            {
                sb.And.Append("IFNULL(").EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "U_TORDENIA_ISLC").Append(", 'N')").Eq.AppendConstantValues(isLogisticCarrier.Value ? "Y" : "N");
            }
            sb.CRLF.OrderBy.EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemName");
            return sb.ToString();
        }

        /// <summary>
        /// The item's serials in stock in the warehouse on the LUID and batch key (no LUID or key
        /// when null).
        /// </summary>
        public static string GetAllSerialNumbersInStock(string itemCode, int? luid, int? itriKey, string tordeniaWarehouseCode, TordeniaDbConnection connection)
        {
            DbQueryBuilder sb = connection.DbTool.GetQueryBuilder(false);
            // Only serials marked InStock 'Y' are returned. IFNULL turns null columns into 0, and
            // a null argument becomes 0 too, so null matches only serials with a null or 0 key.
            // Example: luid null, itriKey 5 gives IFNULL(LUID, 0) = 0 AND IFNULL(ItriKey, 0) = 5.
            // The warehouse is filtered only when given.
            sb.Select.EscTableColumnName("TORDENIA_SENU", "SerialNumber").From.EscTableName("TORDENIA_SENU")
              .Where.EscTableColumnName("TORDENIA_SENU", "ItemCode").Eq.AppendConstantValues(itemCode)
              .And.EscTableColumnName("TORDENIA_SENU", "InStock").Eq.AppendConstantValues("Y")
              .And.Append("IFNULL(").EscTableColumnName("TORDENIA_SENU", "LUID").Append(", 0)").Eq.AppendConstantValues(luid ?? 0)
              .And.Append("IFNULL(").EscTableColumnName("TORDENIA_SENU", "ItriKey").Append(", 0)").Eq.AppendConstantValues(itriKey ?? 0);
            if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                sb.And.EscTableColumnName("TORDENIA_SENU", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Flags the given storage locations, or all when none are given, as to be counted.
        /// </summary>
        public static string SetLocationsNeedsToBeCounted(List<string> locationCodes, DbTool dbTool, int userSign)
        {
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            // Sets NeedsToBeCounted to 'Y' and records userSign as UserSign on each row it
            // touches.
            sb.Append("UPDATE ").EscTableName("TORDENIA_OSSL").Append(" SET ").EscColumnName("NeedsToBeCounted").Eq.AppendConstantValues("Y").Comma.EscColumnName("UserSign").Eq.AppendConstantValues(userSign);
            // A null or empty list adds no WHERE, so every row of TORDENIA_OSSL is updated.
            // Otherwise only the rows whose Code is in the list are updated.
            if (locationCodes != null && locationCodes.Count > 0)
            {
                sb.Where.EscColumnName("Code").In.Append(" ( ").AppendConstantValues(locationCodes).Append(" ) ");
            }
            return sb.ToString();
        }
        /// <summary>
        /// The batch of the item (TORDENIA_ITRI) with these two batch numbers and best-before date; a
        /// value not given must be empty on the batch too.
        /// </summary>
        public static string GetQueryGetItemTransactionalInfoKey(string itemCode, string batchNumber, string batchNumber2, DateTime? bestBeforeDate, CultureInfo cultureDatabase)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT {0} FROM {1} WHERE {2} = {3}", SqlCommandHelper.EscapeColumnName("InternalKey"), SqlCommandHelper.EscapeTableName("TORDENIA_ITRI"),
                SqlCommandHelper.EscapeColumnName("ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, cultureDatabase));
            // Empty batch numbers are turned into null so they test IS NULL. Example: item "I",
            // batch "B1", batch2 "", date null gives WHERE ItemCode = 'I' AND BatchNumber = 'B1'
            // AND InternalBatchNumber IS NULL AND BestBeforeDate IS NULL.
            AppendEqualOrIsNull(sb, "BatchNumber", string.IsNullOrEmpty(batchNumber) ? null : batchNumber, cultureDatabase);
            AppendEqualOrIsNull(sb, "InternalBatchNumber", string.IsNullOrEmpty(batchNumber2) ? null : batchNumber2, cultureDatabase);
            AppendEqualOrIsNull(sb, "BestBeforeDate", bestBeforeDate, cultureDatabase);
            return sb.ToString();
        }

        private static void AppendEqualOrIsNull(StringBuilder sb, string columnName, object value, CultureInfo cultureDatabase)
        {
            // A null value writes IS NULL, because = NULL is never true in SQL. Other values go
            // through FormatAndEscapeColumnValue with the given culture. Column names are
            // unqualified, which fits the single-table query that calls this.
            sb.AppendFormat(" AND {0} {1}", SqlCommandHelper.EscapeColumnName(columnName), value == null ? "IS NULL" : "= " + SqlCommandHelper.FormatAndEscapeColumnValue(value, cultureDatabase));
        }

        public static string GetItriOnBatchInternalBatchItemCode(string batchNumber, string batchNumber2, DateTime? bestBeforeDate, string itemCode)
        {
            // Passes the arguments in GetQueryGetItemTransactionalInfoKey's order and always
            // formats the values with InvariantCulture.
            return GetQueryGetItemTransactionalInfoKey(itemCode, batchNumber, batchNumber2, bestBeforeDate, CultureInfo.InvariantCulture);
        }

        public static string GetQueryGetItemCodeByItemTransactionalInfoKey(int itriKey, DbTool dbTool, CultureInfo cultureDatabase)
        {
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            // Looks up the ItemCode of one batch key in TORDENIA_ITRI, using unqualified column
            // names because only one table is involved.
            sb.Select.EscColumnName("ItemCode").From.EscTableName("TORDENIA_ITRI").Where.EscColumnName("InternalKey").Eq.AppendConstantValues(itriKey);
            return sb.ToString();
        }

        /// <summary>
        /// The frozen and valid flags and periods of the business partner.
        /// </summary>
        public static string GetBusinessPartnerInfo(string cardCode, TordeniaDbConnection connection)
        {
            DbQueryBuilder sb = connection.DbTool.GetQueryBuilder(false);
            // Reads the six frozen and valid columns of OCRD for the given CardCode.
            sb.Select.EscColumnName("frozenFor").Comma.EscColumnName("frozenFrom").Comma.EscColumnName("frozenTo").Comma.EscColumnName("validFor").Comma.EscColumnName("validFrom").Comma.EscColumnName("validTo")
              .From.EscTableName("OCRD").Where.EscColumnName("CardCode").Eq.AppendConstantValues(cardCode);
            return sb.ToString();
        }

        /// <summary>
        /// The warehouses managed by the add-on, for a user known by name or key.
        /// </summary>
        public static string GetUserWarehouses(string userName, int? userSign)
        {
            var sb = new StringBuilder();
            // The warehouse must have U_TORDENIA_IMBP = 'Y'. The EXISTS test is true when OUSR has
            // a row whose USER_CODE equals userName or whose INTERNAL_K equals userSign. Both
            // values are formatted with InvariantCulture.
            sb.AppendFormat("SELECT {0}, {1} FROM {2} WHERE {3} = {4}", SqlCommandHelper.EscapeColumnName("WhsCode"), SqlCommandHelper.EscapeColumnName("WhsName"), SqlCommandHelper.EscapeTableName("OWHS"),
                SqlCommandHelper.EscapeColumnName("U_TORDENIA_IMBP"), SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));
            sb.AppendFormat(" AND EXISTS ( SELECT {0} FROM {1} WHERE {2} = {3} OR {0} = {4} )", SqlCommandHelper.EscapeColumnName("INTERNAL_K"), SqlCommandHelper.EscapeTableName("OUSR"),
                SqlCommandHelper.EscapeColumnName("USER_CODE"), SqlCommandHelper.FormatAndEscapeColumnValue(userName, CultureInfo.InvariantCulture), SqlCommandHelper.FormatAndEscapeColumnValue(userSign, CultureInfo.InvariantCulture));
            return sb.ToString();
        }

        public static string GetQueryDeleteCachedDisallowedLocationsForPicking(DbTool dbTool)
        {
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            // Without a WHERE, this empties the whole cache table.
            sb.Append("DELETE FROM ").EscTableName("TORDENIA_DISALLOWED_LOCATIONS_FOR_PICKING");
            return sb.ToString();
        }

        /// <summary>
        /// Fills the cache with the storage locations that are not active.
        /// </summary>
        public static string GetQueryInsertCachedDisallowedLocationsForPicking(DbTool dbTool)
        {
            DbQueryBuilder sb = dbTool.GetQueryBuilder(false);
            // The insert adds rows without removing any, so emptying the table takes the delete
            // query. IsActive null is read as 'N', so a location with no flag is cached as
            // disallowed; only locations with 'Y' stay out.
            sb.Append("INSERT INTO ").EscTableName("TORDENIA_DISALLOWED_LOCATIONS_FOR_PICKING").Append(" ( ").EscColumnName("Code").Append(" ) ")
              .Select.EscTableColumnName("TORDENIA_OSSL", "Code").From.EscTableName("TORDENIA_OSSL")
              .Where.If_Null.Append("(").EscTableColumnName("TORDENIA_OSSL", "IsActive").Append(", 'N')").Append(" <> ").AppendConstantValues("Y");
            return sb.ToString();
        }

        /// <summary>
        /// Condition only, without WHERE, for the temporary locks of a document (line).
        /// </summary>
        public static string GetWhereClauseGetTempInventoryLockingByLockedBy(string lockedByType, int lockedByEntry, int? lockedByLine, CultureInfo cultureDatabase)
        {
            var sb = new StringBuilder();
            // Returns the condition only. Example: type "T", entry 8, line null gives LockedByType
            // = 'T' AND LockedByEntry = 8.
            sb.AppendFormat("{0} = {1} AND {2} = {3}", SqlCommandHelper.EscapeColumnName("LockedByType"), SqlCommandHelper.FormatAndEscapeColumnValue(lockedByType, cultureDatabase),
                SqlCommandHelper.EscapeColumnName("LockedByEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(lockedByEntry, cultureDatabase));
            // LockedByLine is compared only when given, so a null line matches the locks of every
            // line of the document.
            if (lockedByLine.HasValue)
            {
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeColumnName("LockedByLine"), SqlCommandHelper.FormatAndEscapeColumnValue(lockedByLine.Value, cultureDatabase));
            }
            return sb.ToString();
        }
    }
}
