/*
 * Builds one SQL query that lists the rows of TORDENIA_ADD_SALES_DELIVERY_NOTE still waiting to be
 * put on a sales delivery note for the given pick list lines. An inner DISTINCT select reads those
 * rows and joins three sources: OCRD by CardCode, TORDENIA_LUID by LogUnitIdentKey, and a grouped
 * derived table Temp that lends sales document and customer values to rows lacking them. The outer
 * select wraps the inner one as GROUPED_TABLE and sorts it. Caller-supplied filter columns, join
 * text and sort text are spliced in as given, either inside the inner select or at the outer
 * level, as addAdditionalDataToHeaderLevel decides. The finished builder passes through
 * SapHanaWorkaroundNoSubplanSharing before it is returned.
 */
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Data.DbClient;
using System;
using System.Collections.Generic;

namespace Fensanix.Sbo.Logex.Data
{
    public static partial class SboCommands
    {
        /// <summary>
        /// Returns the builder holding the query text and any bound parameters; nothing is executed
        /// here. filterColumns are select expressions, optionally of the form "expr AS alias".
        /// joinClause is appended with no separator, so it must start with its own whitespace and
        /// join keyword. A non-empty additionalOrderBy takes the place of filter-column sorting.
        /// </summary>
        public static DbQueryBuilder GetQueryGetItemsToAddOnSalesDeliveryNote(IList<int> pickListEntries, bool filterColumnsStartsOrderBy, IList<string> filterColumns,
            string joinClause, string additionalOrderBy, bool addAdditionalDataToHeaderLevel, DbTool dbTool)
        {
            var dbQueryBuilder = dbTool.GetQueryBuilder(false);

            // The outer level keeps every inner column through GROUPED_TABLE.*. Header-level
            // filter columns are added beside it, so they can refer to tables that joinClause
            // joins onto GROUPED_TABLE further down.
            dbQueryBuilder.AppendFormat("SELECT {0}.* ", SqlCommandHelper.EscapeTableName("GROUPED_TABLE"));
            if (addAdditionalDataToHeaderLevel && filterColumns != null && filterColumns.Count > 0)
            {
                foreach (var filterColumn in filterColumns)
                {
                    if (!string.IsNullOrEmpty(filterColumn))
                    {
                        dbQueryBuilder.Append(", ");
                        dbQueryBuilder.Append(filterColumn);
                    }
                }
            }
            // The inner select uses DISTINCT, so identical rows produced by the joins appear once.
            dbQueryBuilder.Append(" FROM ( \r\n SELECT DISTINCT ");
            // GetSelectPartsColumnAndIsColumnNull is used in two forms: one returns text that is
            // passed to Append, the other writes into the builder itself. AddTableColumnName emits
            // a plain table-qualified column.
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "ItriKey", "ItriKey"));
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "BatchNumber1", "BatchNumber1"));
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "BatchNumber2", "BatchNumber2"));
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "BestBeforeDate", "BestBeforeDate"));
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "ItemCode");
            dbQueryBuilder.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "LogUnitIdentKey", "LogUnitIdentKey");
            dbQueryBuilder.Append(", ");
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "MasterLUID", "MasterLUID");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "PickListLineDocEntry");
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "PickListLineLineNum", "PickListLineLineNum"));
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "MoveDocEntry", "MoveDocEntry"));
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "MoveLineNum", "MoveLineNum"));
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "QualityStatusCode");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "Quantity");
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "QuantityUom2", "QuantityUom2"));
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDeliveryNoteLineDocEntry", "SalesDeliveryNoteLineDocEntry"));
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDeliveryNoteLineLineNum", "SalesDeliveryNoteLineLineNum"));
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDocType", "SalesDocType"));
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDocEntry", "SalesDocEntry"));
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDocLineNum", "SalesDocLineNum"));
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "SboWhsCode");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "StorLocCode");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesItemItemCode");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesItemLineNum");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesItemSboWhsCode");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesItemQuantity");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesItemUom");
            dbQueryBuilder.Append(", ");
            dbQueryBuilder.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesItemTreeType", "SalesItemTreeType"));
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "ComponentQuantity");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "ItemDescription");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "Uom");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "QuantityPerUom");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesItemItemDescription");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDocLineVisOrder");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "TordeniaSalesShippingDocEntry");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "TordeniaSalesShippingLineNum");
            dbQueryBuilder.Append(", ");
            // Comes from the OCRD row joined on CardCode; because that join is a LEFT JOIN, the
            // value is null when no row matches.
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "OCRD", "U_TORDENIA_GSDL");
            dbQueryBuilder.Append(", ");
            // SSCC comes from TORDENIA_LUID, joined on InternalKey = LogUnitIdentKey; rows without
            // a matching unit row get null.
            SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(dbQueryBuilder, "TORDENIA_LUID", "SSCC", "SSCC");

            // The LogCar columns exist for sorting. Each uses the row's own value, else the one
            // borrowed from Temp, else 99999999, so rows with no sales document sort after any
            // smaller value in the ascending ORDER BY. The fallback is quoted for SalesDocType and
            // numeric for SalesDocEntry.
            dbQueryBuilder.AppendFormat(
                ", COALESCE({0}, {1}, '99999999') AS {2}",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDocType"),
                SqlCommandHelper.EscapeTableColumnName("Temp", "SalesDocType"),
                SqlCommandHelper.EscapeColumnName("SalesDocTypeLogCar"));
            dbQueryBuilder.AppendFormat(
                ", COALESCE({0}, {1}, 99999999) AS {2}",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDocEntry"),
                SqlCommandHelper.EscapeTableColumnName("Temp", "SalesDocEntry"),
                SqlCommandHelper.EscapeColumnName("SalesDocEntryLogCar"));

            // Visual order has no Temp counterpart, so only the row's value or 99999999 is used.
            // IFNULL is taken from the builder rather than written literally.
            dbQueryBuilder.AppendFormat(
                ", \r\n " + dbQueryBuilder.IFNULL + "({0}, 99999999 ) AS {1} ",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDocLineVisOrder"),
                SqlCommandHelper.EscapeColumnName("SalesDocLineVisOrderLogCar"));

            // CardCode keeps its own name but is filled from Temp when the row has none; the ORDER
            // BY below sorts on this filled value.
            dbQueryBuilder.AppendFormat(
                ", \r\n " + dbQueryBuilder.IFNULL + "({0}, {1} ) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_ADD_SALES_DELIVERY_NOTE", "CardCode"),
                SqlCommandHelper.EscapeTableColumnName("Temp", "CardCode"),
                SqlCommandHelper.EscapeColumnName("CardCode"));

            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "DLPLKey");
            dbQueryBuilder.Append(", ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "UnitPrice");

            // Filter columns go here only when not at header level, so they may refer to the inner
            // tables and to tables that joinClause adds inside the inner FROM.
            if (!addAdditionalDataToHeaderLevel && filterColumns != null && filterColumns.Count > 0)
            {
                foreach (var filterColumn in filterColumns)
                {
                    if (!string.IsNullOrEmpty(filterColumn))
                    {
                        dbQueryBuilder.Append(", ");
                        dbQueryBuilder.Append(filterColumn);
                    }
                }
            }

            dbQueryBuilder.Append("\r\n FROM ");
            dbQueryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_ADD_SALES_DELIVERY_NOTE"));

            // The LEFT JOINs keep every note row even when no partner or unit row matches.
            dbQueryBuilder.Append("\r\n LEFT JOIN ");
            dbQueryBuilder.Append(SqlCommandHelper.EscapeTableName("OCRD"));
            dbQueryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "OCRD", "CardCode");
            dbQueryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "CardCode");

            dbQueryBuilder.Append("\r\n LEFT JOIN ");
            dbQueryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_LUID"));
            dbQueryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_LUID", "InternalKey");
            dbQueryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "LogUnitIdentKey");

            // Temp groups rows by LogUnitIdentKey and PickListLineDocEntry and takes the MAX of
            // SalesDocType, SalesDocEntry and CardCode in each group; MAX skips nulls. Example: a
            // unit with two rows on pick list 10, one with SalesDocEntry 500 and one with null,
            // gives 500 to both through Temp, so both sort together.
            dbQueryBuilder.Append("\r\n LEFT JOIN (");
            dbQueryBuilder.AppendFormat(
                " \r\n SELECT MAX ({0}) AS {1}, MAX ({2}) AS {3}, MAX ({4}) AS {5}, {6}, {7} FROM {8} ",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDocType"),
                SqlCommandHelper.EscapeColumnName("SalesDocType"),
                SqlCommandHelper.EscapeTableColumnName(
                    "TORDENIA_ADD_SALES_DELIVERY_NOTE",
                    "SalesDocEntry"),
                SqlCommandHelper.EscapeColumnName("SalesDocEntry"),
                SqlCommandHelper.EscapeTableColumnName(
                    "TORDENIA_ADD_SALES_DELIVERY_NOTE",
                    "CardCode"),
                SqlCommandHelper.EscapeColumnName("CardCode"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_ADD_SALES_DELIVERY_NOTE", "LogUnitIdentKey"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_ADD_SALES_DELIVERY_NOTE", "PickListLineDocEntry"),
                SqlCommandHelper.EscapeTableName("TORDENIA_ADD_SALES_DELIVERY_NOTE"));

            // Temp counts only rows not yet on a delivery note, the same condition the outer WHERE
            // applies.
            dbQueryBuilder.Append("\r\n WHERE ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDeliveryNoteLineDocEntry");
            dbQueryBuilder.Append(" IS NULL ");
            dbQueryBuilder.AppendFormat(" \r\n GROUP BY {0}, {1} ",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_ADD_SALES_DELIVERY_NOTE",
                    "LogUnitIdentKey"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_ADD_SALES_DELIVERY_NOTE",
                    "PickListLineDocEntry"));

            dbQueryBuilder.AppendFormat(") AS {0} ", SqlCommandHelper.EscapeTableName("Temp"));

            // The join uses both group keys. SQL equality is never true on null, so rows with a
            // null LogUnitIdentKey or PickListLineDocEntry get nulls from Temp and fall back to
            // their own values or the sentinel.
            dbQueryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "Temp", "LogUnitIdentKey");
            dbQueryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "LogUnitIdentKey");
            dbQueryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "Temp", "PickListLineDocEntry");
            dbQueryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "PickListLineDocEntry");

            // Inner-level join text goes directly after the Temp ON condition.
            if (!addAdditionalDataToHeaderLevel && !string.IsNullOrEmpty(joinClause))
            {
                dbQueryBuilder.Append(joinClause);
            }

            // Keeps only rows with no delivery note line, no TordeniaSalesShipping document, no
            // stock transfer and no MoveToWarehouse. Each kept row must then meet one of the two
            // alternatives in the parentheses that follow.
            dbQueryBuilder.Append("\r\n\r\n WHERE ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDeliveryNoteLineDocEntry");
            dbQueryBuilder.Append(" IS NULL ");
            dbQueryBuilder.Append("\r\nAND ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "TordeniaSalesShippingDocEntry");
            dbQueryBuilder.Append(" IS NULL ");
            dbQueryBuilder.Append("\r\nAND ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "StockTransferDocEntry");
            dbQueryBuilder.Append(" IS NULL ");
            dbQueryBuilder.Append("\r\nAND ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "MoveToWarehouse");
            dbQueryBuilder.Append(" IS NULL ");
            dbQueryBuilder.Append("\r\nAND (\r\n");

            // First alternative: the row's LogUnitIdentKey appears on an open row of a selected
            // pick list line. This pulls in every row of a unit once one of its rows is on a
            // chosen line. For example, unit key 7 on pick list 10 also brings in a row with key 7
            // on pick list 11.
            dbQueryBuilder.Append("(\r\n");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "LogUnitIdentKey");
            dbQueryBuilder.Append(" IN ( \r\nSELECT ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "LogUnitIdentKey");
            dbQueryBuilder.Append("\r\n FROM ");
            dbQueryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_ADD_SALES_DELIVERY_NOTE"));

            // With no entries the subquery has no WHERE and returns every LogUnitIdentKey in the
            // table. The first alternative then excludes only rows whose key is null, since NULL
            // IN (...) is not true.
            if (pickListEntries != null && pickListEntries.Count > 0)
            {
                dbQueryBuilder.Append("\r\n WHERE ");
                dbQueryBuilder.Append(" ( ");
                // divide is empty before the first entry and " OR " after it, so entries 10 and 11
                // yield "( (…=10 AND … IS NULL) OR (…=11 AND … IS NULL) )".
                var divide = string.Empty;
                foreach (var entry in pickListEntries)
                {
                    dbQueryBuilder.Append(divide);
                    dbQueryBuilder.Append(" ( ");
                    SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "PickListLineDocEntry");
                    // A single entry is bound through Eq.ParameterWithValue; with several entries,
                    // each value is passed to Append next to " = " instead.
                    if (pickListEntries.Count == 1)
                    {
                        dbQueryBuilder.Eq.ParameterWithValue(entry);
                    }
                    else
                    {
                        dbQueryBuilder.Append(" = ", entry);
                    }

                    dbQueryBuilder.Append("\r\n AND ");
                    SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "SalesDeliveryNoteLineDocEntry");
                    dbQueryBuilder.Append(" IS NULL ");
                    dbQueryBuilder.Append(" ) ");
                    divide = "\r\n OR ";
                }

                dbQueryBuilder.Append(" \r\n) ");
            }

            // Closes the IN subquery; the next line closes the first alternative and opens the
            // second.
            dbQueryBuilder.Append(" \r\n) ");

            dbQueryBuilder.Append(") \r\nOR \r\n(");

            // Second alternative: rows with IsInventoryItem 'N' are selected by their own
            // PickListLineDocEntry, without the unit lookup. With no entries, every such row that
            // passed the outer conditions qualifies.
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "IsInventoryItem");
            dbQueryBuilder.Append(" = ", dbQueryBuilder.AsOwnType("N"));
            if (pickListEntries != null && pickListEntries.Count > 0)
            {
                dbQueryBuilder.Append(" AND ");
                SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "TORDENIA_ADD_SALES_DELIVERY_NOTE", "PickListLineDocEntry");
                if (pickListEntries.Count == 1)
                {
                    dbQueryBuilder.Eq.ParameterWithValue(pickListEntries[0]);
                }
                else
                {
                    // Several entries become one IN list, formatted with the DbTool culture.
                    dbQueryBuilder.Append(" IN ( ", SqlCommandHelper.FormatAndEscapeColumnValue(pickListEntries, dbTool.CultureInfo), ")");
                }
            }

            // This parenthesis closes the second alternative. The next one closes the group opened
            // after MoveToWarehouse, and the one after that closes the derived table opened after
            // FROM.
            dbQueryBuilder.Append("\r\n)");

            dbQueryBuilder.Append("\r\n) ");

            dbQueryBuilder.Append("\r\n)  AS ");
            SqlCommandHelper.AddTableName(dbQueryBuilder, "GROUPED_TABLE");

            // Header-level join text attaches to GROUPED_TABLE, right after its alias.
            if (addAdditionalDataToHeaderLevel && !string.IsNullOrEmpty(joinClause))
            {
                dbQueryBuilder.Append(joinClause);
            }

            // Sort order comes in three parts. First go a "$"-prefixed additionalOrderBy, or, when
            // there is no additionalOrderBy, filter columns with filterColumnsStartsOrderBy set.
            // Then come the four fixed GROUPED_TABLE keys, then a plain additionalOrderBy or
            // filter columns with the flag unset. Example: "$ItemCode DESC" gives "ORDER BY
            // ItemCode DESC , …SalesDocTypeLogCar , …".
            dbQueryBuilder.Append(" \r\n ORDER BY ");
            if (!string.IsNullOrEmpty(additionalOrderBy))
            {
                if (additionalOrderBy.StartsWith("$"))
                {
                    // The "$" is stripped, and the text ends with a comma because the fixed keys
                    // always follow.
                    dbQueryBuilder.AppendFormat(" {0} , ", additionalOrderBy.Substring(1));
                }
            }
            else if ((filterColumns != null && filterColumns.Count > 0) && filterColumnsStartsOrderBy)
            {
                // Reached only when additionalOrderBy is null or empty; once it is set, filter
                // columns never affect the order. Each front column is followed by a comma for the
                // same reason.
                foreach (var filterColumn in filterColumns)
                {
                    if (!string.IsNullOrEmpty(filterColumn))
                    {
                        var column = filterColumn;
                        // Only the alias is kept, because the outer ORDER BY runs on GROUPED_TABLE
                        // and needs the result column name. Example: "OITM.ItemName AS Name" finds
                        // " AS " at index 13 and keeps "Name", which is the text from index 17 to
                        // the end.
                        var aliasIndex = column.ToUpper().LastIndexOf(" AS ", StringComparison.Ordinal);
                        if (aliasIndex >= 0)
                        {
                            column = column.Substring(aliasIndex + 4);
                        }
                        dbQueryBuilder.Append(column);
                        dbQueryBuilder.Append(" , ");
                    }
                }
            }

            // These four keys are always written, so the ORDER BY clause is never empty.
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "GROUPED_TABLE", "SalesDocTypeLogCar");
            dbQueryBuilder.Append(" , ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "GROUPED_TABLE", "CardCode");
            dbQueryBuilder.Append(" , ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "GROUPED_TABLE", "SalesDocEntryLogCar");
            dbQueryBuilder.Append(" , ");
            SqlCommandHelper.AddTableColumnName(dbQueryBuilder, "GROUPED_TABLE", "SalesDocLineVisOrderLogCar");

            // Sort text without "$" is appended after the fixed keys, with the comma in front.
            if (!string.IsNullOrEmpty(additionalOrderBy))
            {
                if (!additionalOrderBy.StartsWith("$"))
                {
                    dbQueryBuilder.AppendFormat(" , {0}", additionalOrderBy);
                }
            }
            else if (filterColumns != null && filterColumns.Count > 0 && !filterColumnsStartsOrderBy)
            {
                // Uses the same alias stripping as above. For example, "T0.Price as P" keeps "P",
                // because the search runs on the upper-cased text while the substring is cut from
                // the original. The comma goes first since the fixed keys come before.
                foreach (var filterColumn in filterColumns)
                {
                    if (!string.IsNullOrEmpty(filterColumn))
                    {
                        var column = filterColumn;
                        var aliasIndex = column.ToUpper().LastIndexOf(" AS ", StringComparison.Ordinal);
                        if (aliasIndex >= 0)
                        {
                            column = column.Substring(aliasIndex + 4);
                        }

                        dbQueryBuilder.Append(" , ");
                        dbQueryBuilder.Append(column);
                    }
                }
            }

            // The hook receives the finished builder and the DbTool; whatever it returns is the
            // caller's result.
            return SapHanaWorkaroundNoSubplanSharing(dbQueryBuilder, dbTool);
        }
        /// <summary>
        /// Hook for the HANA plan option against subplan sharing. The database standing in for
        /// HANA here plans the query as written, so the builder is returned unchanged.
        /// </summary>
        private static DbQueryBuilder SapHanaWorkaroundNoSubplanSharing(DbQueryBuilder dbQueryBuilder, DbTool dbTool)
        {
            // The caller gets back the very instance it passed in, with all text and parameters
            // added above.
            return dbQueryBuilder;
        }
    }
}
