/*
 * Builds SQL text for inventory reads: a traceability search, a backward/forward batch genealogy,
 * two summed-quantity queries for one item, route templates and move lines. Each method gets a
 * query builder from the DbTool (the route-template query uses a plain StringBuilder) and appends
 * SELECT, FROM, JOIN, WHERE and ORDER BY parts in that order. It then returns the text, or the
 * builder itself. Optional filters add a clause only when their parameter is set, and some joins
 * are added only when a filter needs them. When archive reading is on, a live table is stacked
 * with its archived twin, reached through archivingInfo.TablePrefix, under the live table's name,
 * so the rest of the query stays the same.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Sbo.Logex.Data.SearchParams;

namespace Fensanix.Sbo.Logex.Data
{
    public static partial class SboCommands
    {
        /// <summary>
        /// Returns the distinct item, name, batch and best-before rows of inventory detail that
        /// match every filter set in parameters, sorted by item name. A null or empty filter adds
        /// nothing, and with no filters at all the query has no WHERE clause.
        /// </summary>
        public static string GetQueryTraceability(TraceabilityReportParams parameters, DbTool dbTool, ArchivingInfo archivingInfo)
        {
            var qb = dbTool.GetQueryBuilder();
            // The batch and best-before columns come from a helper that emits each column together
            // with its null-check column, so one left-joined TORDENIA_ITRI with no match still
            // yields a readable row.
            qb.Append(
                ("SELECT DISTINCT "),
                qb.AsIdentifierWithAlias("TORDENIA_INVD", "ItemCode", "ItemCode"), (", "),
                qb.AsIdentifierWithAlias("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemName", "ItemName"), (", "),
                SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ITRI", "BatchNumber", "BatchNumber"), (", "),
                SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_ITRI", "BestBeforeDate", "BestBeforeDate"), ("\r\n FROM "));

            // With archive reading on, live and archived rows are stacked into a derived table
            // that takes the name TORDENIA_INVD from the next statement. The rest of the query then
            // reads the same either way, but only the five projected columns exist on that table.
            if (archivingInfo.Use.Has(ArchiveUse.ReadArchive))
            {
                // There can be duplicates (because e.g. I can have lack of data stored in my archived data or on the contrary in the live data),
                // but still I don't need to apply group by or distinct for performance reasons: PDX-29618.
                // Only need the columns to compose from the full view
                qb.Append(
                    ("("), ("\r\n    SELECT "), qb.AsIdentifier("TORDENIA_INVD", "ItemCode"), (", "), qb.AsIdentifier("TORDENIA_INVD", "StorLocCode"), (", "), qb.AsIdentifier("TORDENIA_INVD", "ItemTransactionalInfoKey"), (", "), qb.AsIdentifier("TORDENIA_INVD", "CreateDate"), (", "), qb.AsIdentifier("TORDENIA_INVD", "LogUnitIdentKey"), (
                    "\r\n    FROM "), qb.AsIdentifier("TORDENIA_INVD"), ("\r\n    UNION ALL"), ("\r\n    SELECT "), qb.AsIdentifier("TORDENIA_AR_INVD", "ItemCode"), (", "), qb.AsIdentifier("TORDENIA_AR_INVD", "StorLocCode"), (", "), qb.AsIdentifier("TORDENIA_AR_INVD", "ItemTransactionalInfoKey"), (", "), qb.AsIdentifier("TORDENIA_AR_INVD", "CreateDate"), (", "), qb.AsIdentifier("TORDENIA_AR_INVD", "LogUnitIdentKey"), (
                    "\r\n    FROM "), archivingInfo.TablePrefix, qb.AsIdentifier("TORDENIA_AR_INVD"), ("\r\n ) "));
            }

            // TORDENIA_INVD here is either the real table or the alias of the derived table above.
            // The inner join to the item view drops inventory rows whose item is not in that view.
            qb.Append(
                qb.AsIdentifier("TORDENIA_INVD"), ("\r\n INNER JOIN "), qb.AsIdentifier("TORDENIA_OITM_MANAGED_BY_TORDENIA"), qb.WITH_NOLOCK, (" ON "), qb.AsIdentifier("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemCode"), (" = "), qb.AsIdentifier("TORDENIA_INVD", "ItemCode"));

            // Only applies the join if it makes sense.
            if ((parameters.SboWarehouses != null) && (parameters.SboWarehouses.Count > 0))
            {
                // These two joins chain inventory location to storage location to warehouse. The
                // warehouse IN filter near the end reads TORDENIA_OSWH, so it uses the same
                // condition as this block and depends on it.
                qb.Append(
                    ("\r\n INNER JOIN "), qb.AsIdentifier("TORDENIA_OSEL"), (" ON "), qb.AsIdentifier("TORDENIA_OSEL", "Code"), (" = "), qb.AsIdentifier("TORDENIA_INVD", "StorLocCode"));
                qb.Append(
                    ("\r\n INNER JOIN "), qb.AsIdentifier("TORDENIA_OSWH"), (" ON "), qb.AsIdentifier("TORDENIA_OSWH", "Code"), (" = "), qb.AsIdentifier("TORDENIA_OSEL", "TordeniaWhsCode"));
            }

            // Only applies the join if it makes sense.
            if (!string.IsNullOrEmpty(parameters.SerialNumber))
            {
                // Serial rows are matched by item first, and the two conditions below narrow each
                // match to the same transactional info and logistic unit.
                qb.Append(
                    ("\r\n INNER JOIN "), qb.AsIdentifier("TORDENIA_SENU"), (" ON "), qb.AsIdentifier("TORDENIA_SENU", "ItemCode"), (" = "), qb.AsIdentifier("TORDENIA_INVD", "ItemCode"));
                // The NullEqualsNull_Right flag is set only while these two conditions are
                // appended. It is put back to Default right after, so later parts are built with
                // the default flags.
                qb.Flags(QBF.NullEqualsNull_Right);
                // IFNULL turns a missing key into 0 on both sides, so a serial row and an
                // inventory row that both lack transactional info still match. For example, null
                // and null compare as 0 = 0.
                qb.AppendFormat(" AND IFNULL({0}, 0) = IFNULL({1}, 0)", qb.AsIdentifier("TORDENIA_SENU", "ItriKey"), qb.AsIdentifier("TORDENIA_INVD", "ItemTransactionalInfoKey"));
                // A serial row without a LUID falls back to the inventory row's own key and so
                // matches any logistic unit. For example, SENU.LUID null and INVD key 7 give 7 =
                // 7, true, while SENU.LUID 5 against 7 gives 5 = 7, false.
                qb.AppendFormat(" AND IFNULL({0}, IFNULL({1},0)) = IFNULL({1},0)", qb.AsIdentifier("TORDENIA_SENU", "LUID"), qb.AsIdentifier("TORDENIA_INVD", "LogUnitIdentKey"));
                qb.Flags(QBF.Default);
            }

            // Only applies the join if it makes sense.
            if (parameters.ProductionLineCode != null)
            {
                // This is a left join, but the production-line filter below compares
                // TORDENIA_OSPL.Code to a value, so inventory rows without a matching line are
                // still dropped.
                qb.Append(
                    ("\r\n LEFT JOIN "), qb.AsIdentifier("TORDENIA_OSPL"), (" ON "), qb.AsIdentifier("TORDENIA_OSPL", "OutputLocationCode"), (" = "), qb.AsIdentifier("TORDENIA_INVD", "StorLocCode"));
            }

            // Always joined, because the SELECT list and the batch filters read TORDENIA_ITRI. As
            // a left join, it keeps inventory rows that have no transactional info.
            qb.Append(
                ("\r\n LEFT JOIN "), qb.AsIdentifier("TORDENIA_ITRI"), (" ON "), qb.AsIdentifier("TORDENIA_ITRI", "InternalKey"), (" = "), qb.AsIdentifier("TORDENIA_INVD", "ItemTransactionalInfoKey"));

            // The keyword that starts the next filter: the first filter set uses WHERE, and each
            // one after it switches this to AND. For example, with only BatchNumber and Barcode
            // set, the query reads WHERE BatchNumber = ... AND CodeBars = ....
            string join = "\r\n WHERE ";

            if (parameters.ItemCode != null)
            {
                qb.Append(
                    join, qb.AsIdentifier("TORDENIA_INVD", "ItemCode"), (" = "), qb.AsString(parameters.ItemCode));
                join = " AND ";
            }

            if (parameters.BatchNumber != null)
            {
                qb.Append(
                    join, qb.AsIdentifier("TORDENIA_ITRI", "BatchNumber"), (" = "), qb.AsString(parameters.BatchNumber));
                join = " AND ";
            }

            // PDX-24935 - New filter - search against TORDENIA_ITRI.InternalBatchNumber
            if (parameters.BatchNumber2 != null)
            {
                qb.Append(
                    join, qb.AsIdentifier("TORDENIA_ITRI", "InternalBatchNumber"), (" = "), qb.AsString(parameters.BatchNumber2));
                join = " AND ";
            }

            if (!string.IsNullOrEmpty(parameters.SerialNumber))
            {
                qb.Append(
                    join, qb.AsIdentifier("TORDENIA_SENU", "SerialNumber"), (" = "), qb.AsString(parameters.SerialNumber));
                join = " AND ";
            }

            if (parameters.Barcode != null)
            {
                qb.Append(
                    join, qb.AsIdentifier("TORDENIA_OITM_MANAGED_BY_TORDENIA", "CodeBars"), (" = "), qb.AsString(parameters.Barcode));
                join = " AND ";
            }

            if (parameters.ProductionLineCode != null)
            {
                qb.Append(
                    join, qb.AsIdentifier("TORDENIA_OSPL", "Code"), (" = "), qb.AsString(parameters.ProductionLineCode));
                join = " AND ";
            }

            if (parameters.DateFrom != null)
            {
                // The upper bound is DateTill, or the current time at build time when it is null.
                // A DateTill given without a DateFrom is ignored.
                qb.Append(
                    join, qb.AsIdentifier("TORDENIA_INVD", "CreateDate"), (" BETWEEN "), parameters.DateFrom.Value, (" AND "), parameters.DateTill ?? DateTime.Now);
                join = " AND ";
            }

            // PDX-M1.36-3798 - new filter - ItemGroups
            // Only applies if it makes sense.
            if ((parameters.ItemGroups != null) && (parameters.ItemGroups.Count > 0))
            {
                // The item groups go to the builder as a whole collection, which renders the list
                // inside the parentheses.
                qb.Append(
                    join, qb.AsIdentifier("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItmsGrpCod"), (" IN ( "), parameters.ItemGroups, (" )"));
                join = " AND ";
            }

            // This is the last filter, so it does not update join.
            if ((parameters.SboWarehouses != null) && (parameters.SboWarehouses.Count > 0))
            {
                qb.Append(
                    join, qb.AsIdentifier("TORDENIA_OSWH", "SboWhsCode"), (" IN ( "), parameters.SboWarehouses, (" )"));
            }

            qb.Append(
                ("\r\n ORDER BY "), qb.AsIdentifier("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemName"));
            return qb.ToString();
        }

        /// <summary>
        /// Finds the batches linked to one item batch through production. A goods issue (the
        /// ingredient) and a goods receipt (the parent) count as linked when they share a
        /// BaseEntry. Forward lists the parents made from the given ingredient, and backward lists
        /// the ingredients of the given parent.
        /// </summary>
        public static string GetQueryTraceabilityBackwardForward(string itemCode, string batchNumber, DateTime? bestBeforeDate, bool isBackwards, DbTool dbTool, ArchivingInfo archivingInfo)
        {
            string parentObject, parentObjectBatch, ingredientObject, ingredientObjectBatch;
            // Only which alias is projected and sorted, and which one is filtered, is swapped. The
            // join conditions below always use the fixed aliases Parent and Ingredient. For
            // backward, the SELECT reads Ingredient and the WHERE tests Parent.ItemCode.
            if (isBackwards)
            {
                parentObject = "Ingredient";
                parentObjectBatch = "ITRI_Ingredient";
                ingredientObject = "Parent";
                ingredientObjectBatch = "ITRI_Parent";
            }
            else
            {
                parentObject = "Parent";
                parentObjectBatch = "ITRI_Parent";
                ingredientObject = "Ingredient";
                ingredientObjectBatch = "ITRI_Ingredient";
            }

            var qb = dbTool.GetQueryBuilder();

            // With archive reading on, both tables are stacked with SELECT *, so TORDENIA_INVD and
            // TORDENIA_AR_INVD must have the same columns in the same order. The cast captures the
            // builder's text before it is cleared.
            string parentQuery = !archivingInfo.Use.Has(ArchiveUse.ReadArchive) ?
                qb.AsIdentifierWithAlias("TORDENIA_INVD", "Parent") :
                (string)qb.Append(
                    ("("),
                    (" SELECT * FROM "), qb.AsIdentifier("TORDENIA_INVD"),
                    (" UNION ALL"),
                    (" SELECT * FROM "), archivingInfo.TablePrefix, qb.AsIdentifier("TORDENIA_AR_INVD"),
                    (" ) "), qb.AsIdentifier("Parent"));
            // The same builder is reused for the next fragment and then for the whole query.
            // Without clearing it, each later text would start with the earlier fragment.
            qb.Clear();

            string ingredientQuery = !archivingInfo.Use.Has(ArchiveUse.ReadArchive) ?
                qb.AsIdentifierWithAlias("TORDENIA_INVD", "Ingredient") :
                (string)qb.Append(
                    ("("),
                    (" SELECT * FROM "), qb.AsIdentifier("TORDENIA_INVD"),
                    (" UNION ALL"),
                    (" SELECT * FROM "), archivingInfo.TablePrefix, qb.AsIdentifier("TORDENIA_AR_INVD"),
                    (" ) "), qb.AsIdentifier("Ingredient"));
            qb.Clear();

            // TransType ties each alias to its role: Ingredient rows must be goods issues and
            // Parent rows goods receipts of the same BaseEntry. The two left joins fetch the batch
            // data of each side, and a row with no transactional info keeps null batch columns.
            qb.Append(
                ("SELECT DISTINCT "),
                qb.AsIdentifierWithAlias(parentObject, "ItemCode", "ItemCode"), (", "),
                qb.AsIdentifierWithAlias(parentObject, "ItemName", "ItemName"), (", "),
                SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(parentObjectBatch, "BatchNumber", "BatchNumber"), (", "),
                SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(parentObjectBatch, "BestBeforeDate", "BestBeforeDate"),

                ("\r\n FROM "), parentQuery,

                ("\r\n INNER JOIN "), ingredientQuery, (" ON "),
                qb.AsIdentifier("Ingredient", "BaseEntry"), (" = "), qb.AsIdentifier("Parent", "BaseEntry"),
                (" AND "), qb.AsIdentifier("Ingredient", "TransType"), (" = "), qb.AsString(SboHelperBase.ConvertObjectTypeToString(SboObjectType.GoodsIssue)),
                (" AND "), qb.AsIdentifier("Parent", "TransType"), (" = "), qb.AsString(SboHelperBase.ConvertObjectTypeToString(SboObjectType.GoodsReceipt)),

                ("\r\n LEFT JOIN "), qb.AsIdentifierWithAlias("TORDENIA_ITRI", "ITRI_Parent"), (" ON "), qb.AsIdentifier("ITRI_Parent", "InternalKey"), (" = "), qb.AsIdentifier("Parent", "ItemTransactionalInfoKey"),
                ("\r\n LEFT JOIN "), qb.AsIdentifierWithAlias("TORDENIA_ITRI", "ITRI_Ingredient"), (" ON "), qb.AsIdentifier("ITRI_Ingredient", "InternalKey"), (" = "), qb.AsIdentifier("Ingredient", "ItemTransactionalInfoKey"),

                ("\r\n WHERE "), qb.AsIdentifier(ingredientObject, "ItemCode"), (" = "), qb.AsString(itemCode));

            // Batch and best-before narrow only the given side, through its ITRI alias. A null
            // value adds no condition, so every batch of the item is followed.
            if (batchNumber != null)
            {
                qb.Append(
                    (" AND "), qb.AsIdentifier(ingredientObjectBatch, "BatchNumber"), (" = "), qb.AsString(batchNumber));
            }

            if (bestBeforeDate != null)
            {
                qb.Append(
                    (" AND "), qb.AsIdentifier(ingredientObjectBatch, "BestBeforeDate"), (" = "), bestBeforeDate.Value);
            }

            // The sort is by name, code, batch and then best-before of the side being listed, so
            // each output batch appears in a fixed place.
            qb.Append(
                ("\r\n ORDER BY "), qb.AsIdentifier(parentObject, "ItemName"), (", "),
                                    qb.AsIdentifier(parentObject, "ItemCode"), (", "),
                                    qb.AsIdentifier(parentObjectBatch, "BatchNumber"), (", "),
                                    qb.AsIdentifier(parentObjectBatch, "BestBeforeDate"));

            return qb.ToString();
        }

        /// <summary>
        /// Sums the stock quantity and the second-unit quantity of one item over TORDENIA_INVT,
        /// with optional location, LUID, quality status, transactional info, batch, best-before and
        /// warehouse filters. For LUID, transactional info and batch/best-before, a given value
        /// adds an equality test, a null value with its check flag set adds IS NULL, and otherwise
        /// nothing is added.
        /// </summary>
        public static string GetQueryGetQuantityForSpecificItemExtended(string itemCode, int? itemTransactionalInfoKey, bool checkSpecificItemTransactionalInfoKey, string batchNumber, DateTime? bestBeforeDate, string locationCode, Collection<string> qualityStatusCodes, int? luid, bool checkSpecificBatchBestBefore, bool checkSpecificLUID, bool updateLock, string tordeniaWarehouseCode, DbTool dbTool)
        {
            var qb = dbTool.GetQueryBuilder();

            // SUM(Quantity) has no IFNULL around it, so when no row matches, the Quantity column
            // is NULL.
            qb.Append("SELECT SUM (");
            SqlCommandHelper.AddTableColumnName(qb, "TORDENIA_INVT", "Quantity");
            qb.Append(") AS ");
            qb.Append(SqlCommandHelper.EscapeColumnName("Quantity"));
            qb.Append(", SUM (");
            // Each QuantityUom2 value is wrapped in IFNULL, so rows without a second-unit quantity
            // add 0 and the summed column shows 0 rather than null.
            qb.Append(qb.IFNULL + "("); //PDX-7253 - we do not want to display null, we want to display 0
            SqlCommandHelper.AddTableColumnName(qb, "TORDENIA_INVT", "QuantityUom2");
            qb.Append(", 0)"); //PDX-7253
            qb.Append(") AS ");
            qb.Append(SqlCommandHelper.EscapeColumnName("QuantityUom2"));
            qb.Append(", ");
            // The third column is 1 when the raw second-unit sum is null, meaning no matching row
            // had a value, and 0 otherwise. For example, values null and null give QuantityUom2 0
            // with flag 1, while 2 and null give 2 with flag 0. Its name comes from the helper's
            // null-check naming, so readers can tell a real 0 from a missing one.
            qb.Append(
                "CASE WHEN (",
                " SUM (");
            SqlCommandHelper.AddTableColumnName(qb, "TORDENIA_INVT", "QuantityUom2");
            qb.Append(
                ") IS NULL) THEN ",
                1,
                " ELSE ",
                0,
                " END AS ",
                SqlCommandHelper.EscapeColumnName(SboRecordsetHelperCommon.GetSpecialColumnNameForNullCheck("QuantityUom2")));

            qb.Append("\r\n FROM ");
            qb.Append(SqlCommandHelper.EscapeTableName("TORDENIA_INVT"));
            if (updateLock)
            {
                // The update lock is applied only to TORDENIA_INVT and only when the caller asks for
                // it.
                qb.Append(qb.TableUpdateLock);
            }

            // The left joins keep stock rows that have no transactional info or no
            // storage-location record. The batch, best-before and warehouse filters further down
            // read columns of these joined tables.
            qb.Append("\r\n LEFT JOIN ");
            qb.Append(SqlCommandHelper.EscapeTableName("TORDENIA_ITRI"));
            qb.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(qb, "TORDENIA_INVT", "ItemTransactionalInfoKey");
            qb.Append(" = ");
            SqlCommandHelper.AddTableColumnName(qb, "TORDENIA_ITRI", "InternalKey");

            qb.Append("\r\n LEFT JOIN ");
            qb.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSEL"));
            qb.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(qb, "TORDENIA_OSEL", "Code");
            qb.Append(" = ");
            SqlCommandHelper.AddTableColumnName(qb, "TORDENIA_INVT", "StorLocCode");

            qb.Append("\r\n WHERE ");
            SqlCommandHelper.AddTableColumnName(qb, "TORDENIA_INVT", "ItemCode");
            qb.Append(" = ");
            qb.Append(qb.AsString(itemCode));

            // An empty location code is treated the same as null and adds no filter.
            if (!string.IsNullOrEmpty(locationCode))
            {
                qb.Append(" AND ");
                qb.Append(SqlCommandHelper.EscapeTableName("StorLocCode"));
                qb.Append(" = ");
                qb.Append(qb.AsString(locationCode));
            }

            if (luid != null)
            {
                qb.Append(" AND ");
                qb.Append(SqlCommandHelper.EscapeColumnName("LogUnitIdentKey"));
                qb.Append(" = ");
                qb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(luid.Value, CultureInfo.InvariantCulture));
            }
            else if (checkSpecificLUID)
            {
                qb.Append(" AND ");
                qb.Append(SqlCommandHelper.EscapeColumnName("LogUnitIdentKey"));
                qb.Append(" IS NULL ");
            }

            // Each quality status code is escaped separately and joined with commas. For example,
            // A and B render as IN ( 'A', 'B' ).
            if ((qualityStatusCodes != null) && (qualityStatusCodes.Count > 0))
            {
                qb.Append(" AND ");
                SqlCommandHelper.AddTableColumnName(qb, "TORDENIA_INVT", "QualityStatusCode");
                qb.Append(" IN ( ");
                var separator = "";
                foreach (var qualityStatusCode in qualityStatusCodes)
                {
                    qb.Append(separator);
                    qb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(qualityStatusCode, CultureInfo.InvariantCulture));
                    separator = ", ";
                }

                qb.Append(" ) ");
            }

            if (itemTransactionalInfoKey != null)
            {
                qb.Append(" AND ");
                qb.Append(SqlCommandHelper.EscapeColumnName("ItemTransactionalInfoKey"));
                qb.Append(" = ");
                qb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(itemTransactionalInfoKey.Value, CultureInfo.InvariantCulture));
            }
            else if (checkSpecificItemTransactionalInfoKey)
            {
                qb.Append(" AND ");
                qb.Append(SqlCommandHelper.EscapeColumnName("TORDENIA_INVT"));
                qb.Append(".");
                qb.Append(SqlCommandHelper.EscapeColumnName("ItemTransactionalInfoKey"));
                qb.Append(" IS NULL ");
            }

            // checkSpecificBatchBestBefore drives two separate IS NULL tests. Batch and
            // best-before are each checked on their own, so a given batch with no best-before date
            // still demands a null best-before date.
            if (!string.IsNullOrEmpty(batchNumber))
            {
                qb.Append(" AND ");
                qb.Append(SqlCommandHelper.EscapeColumnName("BatchNumber"));
                qb.Append(" = ");
                qb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(batchNumber, CultureInfo.InvariantCulture));
            }
            else if (checkSpecificBatchBestBefore)
            {
                qb.Append(" AND ");
                qb.Append(SqlCommandHelper.EscapeColumnName("TORDENIA_ITRI"));
                qb.Append(".");
                qb.Append(SqlCommandHelper.EscapeColumnName("BatchNumber"));
                qb.Append(" IS NULL ");
            }

            if (bestBeforeDate.HasValue)
            {
                qb.Append(" AND ");
                qb.Append(SqlCommandHelper.EscapeColumnName("BestBeforeDate"));
                qb.Append(" = ");
                qb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(bestBeforeDate.Value, CultureInfo.InvariantCulture));
            }
            else if (checkSpecificBatchBestBefore)
            {
                qb.Append(" AND ");
                qb.Append(SqlCommandHelper.EscapeColumnName("BestBeforeDate"));
                qb.Append(" IS NULL ");
            }

            // An empty warehouse code adds no filter. The column is read through the TORDENIA_OSEL
            // join, so stock on locations missing from that table cannot match a warehouse filter.
            if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                qb.Append(" AND ");
                qb.Append(SqlCommandHelper.EscapeColumnName("TordeniaWhsCode"));
                qb.Append(" = ");
                qb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(tordeniaWarehouseCode, CultureInfo.InvariantCulture));
            }

            return qb.ToString();
        }


        /// <summary>
        /// Returns the builder rather than text. It yields the item's stock total after IFNULL, so
        /// 0 when nothing matches, under optional filters. When withoutSpecificLocking is set, a
        /// UNION adds a second row holding the negated total of picking locks.
        /// </summary>
        public static DbQueryBuilder GetQueryGetQuantityForSpecificItem(string itemCode, int? itemTransactionalInfoKey, string batchNumber, DateTime? bestBeforeDate, System.Collections.Generic.List<string> qualityStatusCodes, int? luid, bool checkSpecificLUID, string tordeniaWarehouseCode, bool onlyOnAllowedLocations, bool withoutSpecificLocking, DbTool dbTool)
        {
            var q = dbTool.GetQueryBuilder();
            // The outer IFNULL makes an item with no matching stock rows return 0 instead of null.
            q.Select.If_Null.Append(" ( SUM ( ").EscTableColumnName("TORDENIA_INVT", "Quantity").Append(" ), 0 ) ").As.EscColumnName("Quantity");
            
            q.CRLF.From.EscTableName("TORDENIA_INVT");

            // TORDENIA_ITRI is joined only when filtering by batch or best-before date. The WHERE parts
            // on TORDENIA_ITRI below use the same condition and must keep it.
            if (!string.IsNullOrEmpty(batchNumber) || bestBeforeDate.HasValue)
            {
                q.CRLF.LeftJoin.EscTableName("TORDENIA_ITRI").On.EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey").Eq.EscTableColumnName("TORDENIA_ITRI", "InternalKey");
            }
            // TORDENIA_OSEL is joined only for a warehouse filter, matching the condition on TordeniaWhsCode
            // below.
            if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                q.CRLF.LeftJoin.EscTableName("TORDENIA_OSEL").On.EscTableColumnName("TORDENIA_OSEL", "Code").Eq.EscTableColumnName("TORDENIA_INVT", "StorLocCode");
            }

            // AppendConstantValues renders the item code as a constant, as it does for each filter
            // value in this method.
            q.CRLF.Where.EscTableColumnName("TORDENIA_INVT", "ItemCode").Eq.AppendConstantValues(itemCode);

            // Stock on any location listed in TORDENIA_DISALLOWED_LOCATIONS_FOR_PICKING is left
            // out of the total.
            if (onlyOnAllowedLocations)
            {
                q.CRLF.And.EscTableColumnName("TORDENIA_INVT", "StorLocCode").Not.In.
                    Append(" ( ").Select.EscColumnName("Code").From.EscTableName("TORDENIA_DISALLOWED_LOCATIONS_FOR_PICKING").
                    Append(" ) ");
            }

            // Same three-way rule as in the extended query: a LUID gives equality, no LUID with
            // checkSpecificLUID gives IS NULL, and otherwise there is no LUID filter.
            if (luid.HasValue)
            {
                q.CRLF.And.EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Eq.AppendConstantValues(luid.Value);
            }
            else if (checkSpecificLUID)
            {
                q.CRLF.And.EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").IsNull.Append();
            }

            if (qualityStatusCodes != null && qualityStatusCodes.Count > 0)
            {
                q.CRLF.And.EscTableColumnName("TORDENIA_INVT", "QualityStatusCode").In.
                    Append(" ( ").AppendConstantValues(qualityStatusCodes).Append(" ) ");
            }

            // Unlike the extended query, a null transactional-info key never adds an IS NULL test
            // here.
            if (itemTransactionalInfoKey.HasValue)
            {
                q.CRLF.And.EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey").Eq.AppendConstantValues(itemTransactionalInfoKey.Value);
            }

            if (!string.IsNullOrEmpty(batchNumber))
            {
                q.CRLF.And.EscTableColumnName("TORDENIA_ITRI", "BatchNumber").Eq.AppendConstantValues(batchNumber);
            }

            if (bestBeforeDate.HasValue)
            {
                q.CRLF.And.EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate").Eq.AppendConstantValues(bestBeforeDate.Value);
            }

            if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                q.CRLF.And.EscTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode);
            }

            if (withoutSpecificLocking)
            {
                // The leading minus negates the lock total, so the result has one positive stock
                // row and one non-positive lock row. For example, stock 10 with 3 locked gives
                // rows 10 and -3, which add up to 7 available.
                q.CRLF.Union.CRLF.Select.Append(" - ").If_Null.Append(" ( SUM ( ").EscTableColumnName("TORDENIA_INLD", "Quantity").Append(" ), 0 ) ").As.EscColumnName("Quantity").CRLF.From.EscTableName("TORDENIA_INLD");

                // This derived table lists each distinct LUID and location of the item's inventory
                // under the name TORDENIA_INVT. It supplies a location for lock rows that carry none.
                q.LeftJoin.Append(" ( ").Select.Distinct.EscColumnName("LogUnitIdentKey").Comma.EscColumnName("StorLocCode").From.EscTableName("TORDENIA_INVT").Where.EscColumnName("ItemCode").Eq.AppendConstantValues(itemCode).Append(" ) ").As.EscTableName("TORDENIA_INVT").On.EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Eq.EscTableColumnName("TORDENIA_INLD", "LogUnitIdentKey");
                // The batch filters of this part test TORDENIA_ITRI, so the join is made from the
                // lock row's key under the same condition as the filters.
                if (!string.IsNullOrEmpty(batchNumber) || bestBeforeDate.HasValue)
                {
                    q.CRLF.LeftJoin.EscTableName("TORDENIA_ITRI").On.EscTableColumnName("TORDENIA_INLD", "ItemTransactionalInfoKey").Eq.EscTableColumnName("TORDENIA_ITRI", "InternalKey");
                }
                // This part repeats the filters of the stock part, but it reads them from the lock
                // table TORDENIA_INLD.
                q.CRLF.Where.EscTableColumnName("TORDENIA_INLD", "ItemCode").Eq.AppendConstantValues(itemCode);
                // Only locks whose base type is TORDENIA_PLPH or TORDENIA_PLHE are subtracted.
                q.CRLF.And.Append(" ( ").EscTableColumnName("TORDENIA_INLD", "BaseType").Eq.AppendConstantValues("TORDENIA_PLPH").Or.EscTableColumnName("TORDENIA_INLD", "BaseType").Eq.AppendConstantValues("TORDENIA_PLHE").Append(" ) ");

                if (onlyOnAllowedLocations)
                {
                    // The location tested is the lock's own location, then the location of the
                    // same LUID in stock, and then an empty string. A lock with neither location
                    // is therefore tested as '' against the disallowed list.
                    q.CRLF.And.Append("COALESCE ( ").EscTableColumnName("TORDENIA_INLD", "StorLocCode").Comma.EscTableColumnName("TORDENIA_INVT", "StorLocCode").Comma.AppendConstantValues(String.Empty).Append(" ) ").Not.In.Append(" ( ").Select.EscColumnName("Code").From.EscTableName("TORDENIA_DISALLOWED_LOCATIONS_FOR_PICKING").Append(" ) ");
                }

                // These conditions mirror the stock part column by column, so locks are subtracted
                // only for the same LUID, quality status, transactional info, batch and
                // best-before.
                if (luid.HasValue)
                {
                    q.CRLF.And.EscTableColumnName("TORDENIA_INLD", "LogUnitIdentKey").Eq.AppendConstantValues(luid.Value);
                }
                else if (checkSpecificLUID)
                {
                    q.CRLF.And.EscTableColumnName("TORDENIA_INLD", "LogUnitIdentKey").IsNull.Append();
                }
                if (qualityStatusCodes != null && qualityStatusCodes.Count > 0)
                {
                    q.CRLF.And.EscTableColumnName("TORDENIA_INLD", "QualityStatusCode").In.
                        Append(" ( ").AppendConstantValues(qualityStatusCodes).Append(" ) ");
                }
                if (itemTransactionalInfoKey.HasValue)
                {
                    q.CRLF.And.EscTableColumnName("TORDENIA_INLD", "ItemTransactionalInfoKey").Eq.AppendConstantValues(itemTransactionalInfoKey.Value);
                }
                if (!string.IsNullOrEmpty(batchNumber))
                {
                    q.CRLF.And.EscTableColumnName("TORDENIA_ITRI", "BatchNumber").Eq.AppendConstantValues(batchNumber);
                }
                if (bestBeforeDate.HasValue)
                {
                    q.CRLF.And.EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate").Eq.AppendConstantValues(bestBeforeDate.Value);
                }
                // Here the warehouse is read from the lock row itself, so no TORDENIA_OSEL join is made
                // in this part.
                if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
                {
                    q.CRLF.And.EscTableColumnName("TORDENIA_INLD", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode);
                }
            }

            return q;
        }


        /// <summary>
        /// Lists code, name and weekday of every route template whose Canceled flag is N. The
        /// weekday comes with its null-check column from the helper.
        /// </summary>
        public static string GetQueryGetAllRouteTemplates(CultureInfo cultureDatabase)
        {
            var sbQuery = new StringBuilder();

            sbQuery.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(sbQuery, "TORDENIA_RTTH", "Code", "Code");
            sbQuery.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(sbQuery, "TORDENIA_RTTH", "Name", "Name");
            sbQuery.Append(", ");
            sbQuery.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull("TORDENIA_RTTH", "WeekDay", "Weekday"));
            sbQuery.Append(" FROM ");
            sbQuery.Append(SqlCommandHelper.EscapeTableName("TORDENIA_RTTH"));

            sbQuery.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(sbQuery, "TORDENIA_RTTH", "Canceled");
            sbQuery.Append(" = ");
            // The N constant is formatted with the database culture given by the caller.
            sbQuery.Append(SqlCommandHelper.FormatColumnValue("N", cultureDatabase));

            return sbQuery.ToString();
        }
        /// <summary>
        /// The lines of one move, or of all moves when no key is given, with the archived lines
        /// stacked under the same name when archive reading is on.
        /// </summary>
        public static string GetQueryGetAllMoveLines(int? moveKey, DbTool dbTool, ArchivingInfo archivingInfo)
        {
            // The query selects every column, so with archive reading on, TORDENIA_MVLI and
            // TORDENIA_AR_MVLI must share one column layout for the UNION ALL.
            var qb = dbTool.GetQueryBuilder();
            qb.Append("SELECT * FROM ");
            if (archivingInfo.Use.Has(ArchiveUse.ReadArchive))
            {
                qb.Append("( SELECT * FROM ", qb.AsIdentifier("TORDENIA_MVLI"), " UNION ALL SELECT * FROM ", archivingInfo.TablePrefix, qb.AsIdentifier("TORDENIA_AR_MVLI"), " ) ");
            }
            // This name follows the derived table as its alias, or stands alone as the table, so
            // the WHERE and ORDER BY below work in both cases.
            qb.Append(qb.AsIdentifier("TORDENIA_MVLI"));
            if (moveKey.HasValue)
            {
                // For example, moveKey 12 keeps only the lines of move 12. The ORDER BY then sorts
                // by move and line number.
                qb.Append("\r\n WHERE ", qb.AsIdentifier("TORDENIA_MVLI", "DocEntry"), " = ", moveKey.Value);
            }
            qb.Append("\r\n ORDER BY ", qb.AsIdentifier("TORDENIA_MVLI", "DocEntry"), ", ", qb.AsIdentifier("TORDENIA_MVLI", "LineNum"));
            return qb.ToString();
        }
        /// <summary>
        /// Holds no queries; the host's move provider names it through an alias.
        /// </summary>
        public static class Localization
        {
        }
    }
}
