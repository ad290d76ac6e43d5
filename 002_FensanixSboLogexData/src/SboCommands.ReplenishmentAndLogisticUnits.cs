/*
 * Builds SQL text for replenishment views, links between pick list lines and move lines, stock
 * locks, logistic units, barcodes and free stock, and returns each statement as a string for the
 * caller to run. Most public methods start a fresh StringBuilder, or a DbQueryBuilder from the
 * given DbTool. They append escaped identifiers and escaped constants and return the text, so
 * these calls share no state and can be made in any order. The Add methods and the private helpers
 * AppendStockSum and AppendLogisticUnitsWithOnlyLogisticCarriers instead append a fragment to a
 * builder the caller already holds, so they must be called where that fragment belongs in the
 * statement. The nested SqlTableNames and SqlColumnNames constants feed the StringBuilder-based
 * methods and the first builder-based ones. The chained-builder methods mostly pass names as
 * string literals, so renaming a constant does not reach them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Data.Sbo.Utilities;

namespace Fensanix.Sbo.Logex.Data
{
    public static partial class SboCommands
   {		 
       #region SELECT
      
      /// <summary>
      /// Reads rows of the TORDENIA_LOCATIONS_TO_REPLENISH view for the locations of one warehouse.
      /// Each column is aliased to its own name, so result fields carry exactly the column-name
      /// constants as their names.
      /// </summary>
      public static string GetQueryGetLocationsToReplenish(List<string> locationCodes, DbTool dbTool, string tordeniaWarehouse)
	  {
         // The builder comes from dbTool, which also supplies the database culture used to escape
         // the location list further down.
         DbQueryBuilder qry = dbTool.GetQueryBuilder();
			qry.Append("SELECT "); 
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.ItemCode, SqlColumnNames.ItemCode);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.MaxNumberOfItems, SqlColumnNames.MaxNumberOfItems);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.MinNumberOfItems, SqlColumnNames.MinNumberOfItems);
			qry.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.QtyOnRepOrder, SqlColumnNames.QtyOnRepOrder);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.QtyOnStorLoc, SqlColumnNames.QtyOnStorLoc);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.QtyToReplenish, SqlColumnNames.QtyToReplenish);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.ReplenishQty, SqlColumnNames.ReplenishQty);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.StorLocCode, SqlColumnNames.StorLocCode);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.PickListQuantity, SqlColumnNames.PickListQuantity);
            qry.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.QtyToReplenishPickList, SqlColumnNames.QtyToReplenishPickList);
            qry.Append(" FROM ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH));
            // The inner join keeps only rows whose storage location exists in TORDENIA_OSEL with
            // the given warehouse code. Because it is an inner join, the warehouse test in ON
            // filters exactly as a WHERE would, and rows of locations in other warehouses are
            // dropped.
            qry.Append(" \r\n  INNER JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_OSEL));
            qry.Append(" ON ( ");
            qry.Append(SqlCommandHelper.EscapeTableColumnName(SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.StorLocCode));
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.EscapeTableColumnName(SqlTableNames.TORDENIA_OSEL, SqlColumnNames.Code));
            qry.Append(" AND ");
            qry.Append(SqlCommandHelper.EscapeTableColumnName(SqlTableNames.TORDENIA_OSEL, SqlColumnNames.TordeniaWhsCode));
            qry.Append(" = ");
            // The warehouse code is escaped with the invariant culture, while the location list
            // below uses the database culture of dbTool.
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(tordeniaWarehouse, CultureInfo.InvariantCulture));
            qry.Append(" ) ");

            // A null or empty list adds no WHERE, so the query returns every replenishment row of
            // the warehouse. A non-empty list narrows it to exactly the listed storage location
            // codes.
            if (locationCodes != null && locationCodes.Count > 0)
			{
				qry.Append(" WHERE ");
				SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.StorLocCode);
				qry.Append(" IN ( ");
				qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(locationCodes, dbTool.CultureInfo));
				qry.Append(" ) ");
			}
			return qry.ToString();
		}
		
        /// <summary>
        /// Reads every row of the TORDENIA_ITEMS_TO_REPLENISH view with no filter and no ordering.
        /// It needs no DbTool because it uses a plain StringBuilder and escapes no constants.
        /// </summary>
        public static string GetQueryGetItemsToReplenish()
        {
            StringBuilder qry = new StringBuilder();
            qry.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_ITEMS_TO_REPLENISH, SqlColumnNames.ItemCode, SqlColumnNames.ItemCode);
            qry.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_ITEMS_TO_REPLENISH, SqlColumnNames.EstimatedSalesQuantityByMonth, SqlColumnNames.EstimatedSalesQuantityByMonth);
            qry.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_ITEMS_TO_REPLENISH, SqlColumnNames.MaximumQuantityOnPickLocations, SqlColumnNames.MaximumQuantityOnPickLocations);
            qry.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_ITEMS_TO_REPLENISH, SqlColumnNames.OpenQuantityOnPickList, SqlColumnNames.OpenQuantityOnPickList);
            qry.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_ITEMS_TO_REPLENISH, SqlColumnNames.QuantityOnOrder, SqlColumnNames.QuantityOnOrder);
            qry.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_ITEMS_TO_REPLENISH, SqlColumnNames.QuantityOnPickLocation, SqlColumnNames.QuantityOnPickLocation);
            qry.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_ITEMS_TO_REPLENISH, SqlColumnNames.TordeniaWhsCode, SqlColumnNames.TordeniaWhsCode);
            qry.Append(" FROM ");
            qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_ITEMS_TO_REPLENISH));
            return qry.ToString();
        }

		/// <summary>
		/// Reads the per-location rows of TORDENIA_REPLENISH_ITEMS_BY_LOCATION, optionally limited
		/// to the given locations. Unlike GetQueryGetLocationsToReplenish it has no warehouse join,
		/// so rows of every warehouse come back, each tagged with its TordeniaWhsCode.
		/// </summary>
		public static string GetQueryGetLocationsByItemToReplenish(List<string> locationCodes, DbTool dbTool)
		{
			DbQueryBuilder qry = dbTool.GetQueryBuilder();
			qry.Append("SELECT ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.ItemCode, SqlColumnNames.ItemCode);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.MaxNumberOfItems, SqlColumnNames.MaxNumberOfItems);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.MinNumberOfItems, SqlColumnNames.MinNumberOfItems);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.QtyOnRepOrder, SqlColumnNames.QtyOnRepOrder);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.QtyOnStorLoc, SqlColumnNames.QtyOnStorLoc);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.ReplenishQty, SqlColumnNames.ReplenishQty);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.StorLocCode, SqlColumnNames.StorLocCode);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.OpenQuantity, SqlColumnNames.OpenQuantity);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnNameWithAs(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.TordeniaWhsCode, SqlColumnNames.TordeniaWhsCode);
            qry.Append(" FROM ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION));

			// As in GetQueryGetLocationsToReplenish, a null or empty list means no location filter
			// at all rather than no rows.
			if (locationCodes != null && locationCodes.Count > 0)
			{
				qry.Append(" WHERE ");
				SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.StorLocCode);
				qry.Append(" IN ( ");
				qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(locationCodes, dbTool.CultureInfo));
				qry.Append(" ) ");
			}
			// Ordering by item and then PickSequence returns all locations of one item together in
			// pick order, for example item X at sequences 1, 2 and 5 before any row of item Y. The
			// ORDER BY is appended after the optional WHERE and must stay last.
			qry.Append(" ORDER BY  ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.ItemCode);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.PickSequence);

			return qry.ToString();
		}

		/// <summary>
		/// Looks up the parent element of one storage location and whether that parent also has a
		/// row in TORDENIA_OSPA.
		/// </summary>
		public static string GetQueryGetOseParentElementPackingLineForLocation(string locationCode, CultureInfo dbCultureInfo)
		{
			StringBuilder qry = new StringBuilder();
			qry.Append("SELECT ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_OSEL, SqlColumnNames.ParentCode);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_OSPA, SqlColumnNames.Code);
			qry.Append(" FROM ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_OSEL));
			// The LEFT JOIN keeps the location row even when its parent has no TORDENIA_OSPA row;
			// the second column is then NULL, so a non-null second column means the parent was
			// found there. An unknown location code yields no row at all.
			qry.Append(" LEFT JOIN ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_OSPA));
			qry.Append(" ON ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_OSEL, SqlColumnNames.ParentCode);
			qry.Append(" = ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_OSPA, SqlColumnNames.Code);
			qry.Append(" WHERE ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_OSEL, SqlColumnNames.Code);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(locationCode, dbCultureInfo));
			return qry.ToString();
		}

		/// <summary>
		/// Returns the ParentCode of one storage location from TORDENIA_OSEL, or no row when the
		/// code is unknown.
		/// </summary>
		public static string GetQueryGetOseParentElement(string locationCode, CultureInfo dbCultureInfo)
		{
			StringBuilder qry = new StringBuilder();
			qry.Append("SELECT ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_OSEL, SqlColumnNames.ParentCode);
			qry.Append(" FROM ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_OSEL));
			qry.Append(" WHERE ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_OSEL, SqlColumnNames.Code);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(locationCode, dbCultureInfo));
			return qry.ToString();
		}

		/// <summary>
		/// Finds the move lines linked to a pick list, and optionally to one of its lines, whose
		/// destination matches the item, quality status, location, batch, best-before date and
		/// logistic unit exactly. Each row gives the move document and line with the linked
		/// quantity.
		/// </summary>
		public static string GetQueryGetMoveDocEntryLineNum(int pickListDocEntry, int? pickListLineNum, string itemCode, string batchNumber, DateTime? bestbeforeDate, string locationCode, string qualityStatusCode, int? luid, CultureInfo dbCultureInfo, DbTool dbTool)
		{
			// The builder must come from dbTool because the no-lock hint appended below is a
			// property of that builder.
			DbQueryBuilder qry = dbTool.GetQueryBuilder();
			qry.Append("SELECT ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.MoveDocEntry);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.MoveLineNum);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.Quantity);
	        qry.Append(", ");
            // The shared helper builds each nullable column with the alias given here, so callers
            // read these fields by the names QuantityUom2, PickListDocEntry and PickListLineNum.
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(SqlTableNames.TORDENIA_LPLM, SqlColumnNames.QuantityUom2, "QuantityUom2"));
	        qry.Append(", ");
	        qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(SqlTableNames.TORDENIA_LPLM, SqlColumnNames.PickListDocEntry, "PickListDocEntry"));
	        qry.Append(", ");
	        qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(SqlTableNames.TORDENIA_LPLM, SqlColumnNames.PickListLineNum, "PickListLineNum"));
	 	    qry.Append(" FROM ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_LPLM));
            // The inner join pairs each link row with its move line by DocEntry and LineNum, so
            // link rows whose move line does not exist drop out.
            qry.Append(" INNER JOIN ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_MVLI));
            // The no-lock hint must stay between the TORDENIA_MVLI table name and ON, because it
            // belongs to that table reference.
            qry.Append(qry.WITH_NOLOCK);
            qry.Append(" ON ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.DocEntry);
			qry.Append(" = ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.MoveDocEntry);
			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.LineNum);
			qry.Append(" = ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.MoveLineNum);
			// TORDENIA_ITRI holds batch and best-before date for the move line. The LEFT JOIN
			// keeps move lines that have no such row, so the IS NULL tests below can still match
			// them.
			qry.Append(" LEFT JOIN ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_ITRI));
			qry.Append(" ON ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.ItemTransactionalInfoKey);
			qry.Append(" = ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_ITRI, SqlColumnNames.InternalKey);
			qry.Append(" WHERE ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.PickListDocEntry);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(pickListDocEntry, dbCultureInfo));
			// A null pickListLineNum leaves the line filter out, so the query spans all lines of
			// the pick list; a value such as 3 adds PickListLineNum = 3.
			if (pickListLineNum != null)
			{
				qry.Append(" AND ");
				SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.PickListLineNum);
				qry.Append(" = ");
				qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(pickListLineNum, dbCultureInfo));
			}

			// Item, quality status and location are compared with = and have no IS NULL branch,
			// unlike batch, date and logistic unit below.
			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.ItemCode);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, dbCultureInfo));
            qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.DestQualityStatusCode);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(qualityStatusCode, dbCultureInfo));
			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.DestStorLocCode);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(locationCode, dbCultureInfo));
            qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry,SqlTableNames.TORDENIA_ITRI, SqlColumnNames.BatchNumber);
			// Comparing with = NULL is never true in SQL, so a missing batch must be tested with
			// IS NULL. An empty string also counts as missing here, so a stored batch that is an
			// empty string rather than NULL matches only if the engine keeps it as NULL.
			if (string.IsNullOrEmpty(batchNumber))
			{
				qry.Append(" IS NULL ");
			}
			else
			{
				    qry.Append(" = ");
					qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(batchNumber, dbCultureInfo));
				}

			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry,SqlTableNames.TORDENIA_ITRI, SqlColumnNames.BestBeforeDate);
			// A NULL best-before date needs IS NULL for the same reason as the batch test. Because
			// TORDENIA_ITRI is LEFT JOINed, a move line with no transactional info has NULL batch and
			// date, so it is found only when the batch is empty and the date is null.
			if (bestbeforeDate == null)
			{
				qry.Append(" IS NULL ");
			}
			else
			{
				    qry.Append(" = ");
					qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(bestbeforeDate.Value, dbCultureInfo));
				}

			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.DestLogUnitIdentKey);
			// A null luid selects move lines whose destination is not on a logistic unit. A value
			// such as 42 requires DestLogUnitIdentKey = 42, so stock on a unit and loose stock are
			// never mixed in one result.
			if (luid == null)
			{
				qry.Append(" IS NULL ");
			}
			else
			{
				    qry.Append(" = ");
					qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(luid.Value, dbCultureInfo));
				}

			return qry.ToString();
		}

		/// <summary>
		/// Returns the pick list lines of one pick list whose linked move lines match item, quality
		/// status, location, batch, best-before date and logistic unit. It uses the same joins and
		/// null rules as GetQueryGetMoveDocEntryLineNum but has no line filter.
		/// </summary>
		public static string GetQueryGetPickListLineNumForPicking(int pickListDocEntry, string itemCode, string batchNumber, DateTime? bestbeforeDate, string locationCode, string qualityStatusCode, int? luid, CultureInfo dbCultureInfo, DbTool dbTool)
		{
			DbQueryBuilder qry = dbTool.GetQueryBuilder();
			// DISTINCT returns each pick list line once, even when several of its linked move
			// lines match; without it, a line linked to two matching move lines would appear
			// twice.
			qry.Append("SELECT DISTINCT ");
		    qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(SqlTableNames.TORDENIA_LPLM, SqlColumnNames.PickListLineNum, "PickListLineNum"));
			qry.Append(" FROM ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_LPLM));
            qry.Append(" INNER JOIN ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_MVLI));
            qry.Append(qry.WITH_NOLOCK);
            qry.Append(" ON ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.DocEntry);
			qry.Append(" = ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.MoveDocEntry);
			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.LineNum);
			qry.Append(" = ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.MoveLineNum);
			qry.Append(" LEFT JOIN ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_ITRI));
			qry.Append(" ON ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.ItemTransactionalInfoKey);
			qry.Append(" = ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_ITRI, SqlColumnNames.InternalKey);
			qry.Append(" WHERE ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.PickListDocEntry);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(pickListDocEntry, dbCultureInfo));
			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.ItemCode);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, dbCultureInfo));
			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.DestQualityStatusCode);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(qualityStatusCode, dbCultureInfo));
			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.DestStorLocCode);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(locationCode, dbCultureInfo));
            qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry,SqlTableNames.TORDENIA_ITRI, SqlColumnNames.BatchNumber);
			// Batch, date and logistic unit switch to IS NULL when not given, so a null or empty
			// argument finds only move lines that lack that value, never all of them.
			if (string.IsNullOrEmpty(batchNumber))
			{
				qry.Append(" IS NULL ");
			}
			else
			{
					qry.Append(" = ");
					qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(batchNumber, dbCultureInfo));
				}

			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry,SqlTableNames.TORDENIA_ITRI, SqlColumnNames.BestBeforeDate);
			if (bestbeforeDate == null)
			{
				qry.Append(" IS NULL ");
			}
			else
			{
					qry.Append(" = ");
					qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(bestbeforeDate.Value, dbCultureInfo));
				}

			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_MVLI, SqlColumnNames.DestLogUnitIdentKey);
			if (luid == null)
			{
				qry.Append(" IS NULL ");
			}
			else
			{
					qry.Append(" = ");
					qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(luid.Value, dbCultureInfo));
				}

			return qry.ToString();
		}

		/// <summary>
		/// Reverse lookup: for one move line, returns the pick list document and line linked to it
		/// in TORDENIA_LPLM, or no row when the move line has no link.
		/// </summary>
		public static string GetQueryGetPickListDocEntryLineNum(int moveDocEntry, int moveLineNum, CultureInfo dbCultureInfo)
		{
			StringBuilder qry = new StringBuilder();
			qry.Append("SELECT ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.PickListDocEntry);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.PickListLineNum);
			qry.Append(" FROM ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_LPLM));
			qry.Append(" WHERE ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.MoveDocEntry);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(moveDocEntry, dbCultureInfo));
			qry.Append(" AND ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.MoveLineNum);
			qry.Append(" = ");
			qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(moveLineNum, dbCultureInfo));
			return qry.ToString();
		}
		
		 #endregion
		 
		 #region OITM
		 /// <summary>
		 /// Delegates to the packaging-type variant, which matches both the item's own barcode and
		 /// the extra barcodes in OBCD. The caller must meet the same FROM and WHERE conditions as
		 /// for that method.
		 /// </summary>
		 public static void AddWhereClauseSearchForBarcode(DbQueryBuilder qryBuilder, string gtin)
		{
			AddWhereClauseSearchForBarcodePackagingType(qryBuilder, gtin);			
		}
		
		/// <summary>
		/// The condition is wrapped in parentheses so that its OR cannot bind to conditions the
		/// caller joins with AND. The caller must supply the preceding WHERE or AND and must have
		/// TORDENIA_OITM_MANAGED_BY_TORDENIA in the FROM clause.
		/// </summary>
		public static void AddWhereClauseSearchForBarcodePackagingType(DbQueryBuilder qryBuilder, string gtin)
		{
			// Matches items whose own CodeBars equals the GTIN, or whose ItemCode has any OBCD row
			// with that BcdCode. Example: if GTIN G is item A's CodeBars and also sits on an OBCD
			// row of item B, both A and B match.
			qryBuilder.Append(" (", qryBuilder.AsIdentifier(SqlTableNames.TORDENIA_OITM_MANAGED_BY_TORDENIA, SqlColumnNames.CodeBars));
			qryBuilder.Append(" = ");
			// Both uses of the GTIN are escaped with the invariant culture, so the two branches
			// compare against the same text.
			qryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(gtin, CultureInfo.InvariantCulture));
			qryBuilder.Append(" OR ", qryBuilder.AsIdentifier(SqlTableNames.TORDENIA_OITM_MANAGED_BY_TORDENIA, SqlColumnNames.ItemCode));
			qryBuilder.Append(" IN (SELECT ", qryBuilder.AsIdentifier(SqlTableNames.OBCD, SqlColumnNames.ItemCode));
			qryBuilder.Append(" FROM ");
			qryBuilder.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.OBCD));
			qryBuilder.Append(" WHERE ", qryBuilder.AsIdentifier(SqlTableNames.OBCD, SqlColumnNames.BcdCode));
			qryBuilder.Append(" = ");
			qryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(gtin, CultureInfo.InvariantCulture));
			// The first parenthesis closes the IN subquery and the second closes the group opened
			// before CodeBars.
			qryBuilder.Append(" ))");
		}

		/// <summary>
		/// Appends the barcode-related columns for the chosen packaging unit as a comma-separated
		/// list with no leading or trailing comma. The caller places it inside its own SELECT or
		/// GROUP BY list and supplies the separators around it.
		/// </summary>
		public static void AddBarcodeUsingPackagingUnitToGroupBy(DbQueryBuilder qryBuilder, PackagingUnit packagingUnit)
		{
			// Purchasing and Sales each add their quantity-per-unit column, CodeBars and their own
			// user field; Inventory adds only CodeBars. A value outside these three cases appends
			// nothing.
			switch (packagingUnit)
			{
                case PackagingUnit.Purchasing:
                    qryBuilder.Append(qryBuilder.AsIdentifier(SqlTableNames.TORDENIA_OITM_MANAGED_BY_TORDENIA, SqlColumnNames.NumInBuy));
                    qryBuilder.Append(", ");
                    qryBuilder.Append(qryBuilder.AsIdentifier(SqlTableNames.TORDENIA_OITM_MANAGED_BY_TORDENIA, SqlColumnNames.CodeBars));
                    qryBuilder.Append(", ");
                    qryBuilder.Append(qryBuilder.AsIdentifier(SqlTableNames.TORDENIA_OITM_MANAGED_BY_TORDENIA, "U_TORDENIA_PBCO"));
                    break;
                case PackagingUnit.Sales:
                    qryBuilder.Append(qryBuilder.AsIdentifier(SqlTableNames.TORDENIA_OITM_MANAGED_BY_TORDENIA, SqlColumnNames.NumInSale));
                    qryBuilder.Append(", ");
                    qryBuilder.Append(qryBuilder.AsIdentifier(SqlTableNames.TORDENIA_OITM_MANAGED_BY_TORDENIA, SqlColumnNames.CodeBars));
                    qryBuilder.Append(", ");
                    qryBuilder.Append(qryBuilder.AsIdentifier(SqlTableNames.TORDENIA_OITM_MANAGED_BY_TORDENIA, "U_TORDENIA_SBCO"));
                    break;
                case PackagingUnit.Inventory:
                    qryBuilder.Append(qryBuilder.AsIdentifier(SqlTableNames.TORDENIA_OITM_MANAGED_BY_TORDENIA, SqlColumnNames.CodeBars));
                    break;
            }
		}
		#endregion
        /// <summary>
        /// The given LUIDs that are the master of another LUID.
        /// </summary>
        public static string GetMasterLuids(List<int> luids, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // Returns those of the given LUIDs that appear as MasterLUID in TORDENIA_LMLU, each
            // only once because of DISTINCT. A LUID that is never a master is simply absent from
            // the result.
            qb.Select.Distinct.EscTableColumnName("TORDENIA_LMLU", "MasterLUID").From.EscTableName("TORDENIA_LMLU")
              .CRLF.Where.EscTableColumnName("TORDENIA_LMLU", "MasterLUID").In.Append(" ( ").AppendConstantValues(luids).Append(" ) ");
            return qb.ToString();
        }

        /// <summary>
        /// Locked quantity per base line of the given base documents (base type to entries).
        /// </summary>
        public static string GetLockedQuantityPerBase(IDictionary<string, List<int>> baseEntriesPerBaseType, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // Selects BaseType, BaseEntry and BaseLine with the summed lock quantity, so each base
            // document line gets one row however many lock rows point at it.
            qb.Select.EscTableColumnName("TORDENIA_INLD", "BaseType").Comma.EscTableColumnName("TORDENIA_INLD", "BaseEntry").Comma.EscTableColumnName("TORDENIA_INLD", "BaseLine").Comma
              .Append("SUM(").EscTableColumnName("TORDENIA_INLD", "Quantity").Append(")").As.EscColumnName("Quantity")
              .CRLF.From.EscTableName("TORDENIA_INLD").CRLF.Where.Append("( ");
            // The separator starts empty and becomes OR after the first pair, so the clauses chain
            // without a leading OR. Example: {17: [1, 2], 13: [5]} gives ( ( BaseType = 17 AND
            // BaseEntry IN ( 1, 2 ) ) OR ( BaseType = 13 AND BaseEntry IN ( 5 ) ) ), with the
            // constants escaped by the builder. Because the clauses are ORed, the dictionary's
            // enumeration order does not change the result.
            string separator = string.Empty;
            foreach (var baseEntries in baseEntriesPerBaseType)
            {
                qb.Append(separator).Append("( ").EscTableColumnName("TORDENIA_INLD", "BaseType").Eq.AppendConstantValues(baseEntries.Key)
                  .And.EscTableColumnName("TORDENIA_INLD", "BaseEntry").In.Append(" ( ").AppendConstantValues(baseEntries.Value).Append(" ) )");
                separator = " OR ";
            }
            // The first parenthesis closes the group opened after WHERE. The GROUP BY lists the
            // same three columns as the SELECT, so the SUM is taken per base line.
            qb.Append(" )").CRLF.Append(" GROUP BY ").EscTableColumnName("TORDENIA_INLD", "BaseType").Comma.EscTableColumnName("TORDENIA_INLD", "BaseEntry").Comma.EscTableColumnName("TORDENIA_INLD", "BaseLine");
            return qb.ToString();
        }

        /// <summary>
        /// Locked quantity per line of the given moves, for locks based on a move.
        /// </summary>
        public static string GetLockedQuantityPerBaseForMove(List<int> moveEntries, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // Keeps only locks whose BaseType is the literal TORDENIA_MVHE and renames BaseEntry
            // and BaseLine to MoveDocEntry and MoveLineNum, so rows read as move line keys. The
            // result has one row per locked move line; move lines without locks are absent.
            qb.Select.EscTableColumnName("TORDENIA_INLD", "BaseEntry").As.EscColumnName("MoveDocEntry").Comma.EscTableColumnName("TORDENIA_INLD", "BaseLine").As.EscColumnName("MoveLineNum").Comma
              .Append("SUM(").EscTableColumnName("TORDENIA_INLD", "Quantity").Append(")").As.EscColumnName("Quantity")
              .CRLF.From.EscTableName("TORDENIA_INLD")
              .CRLF.Where.EscTableColumnName("TORDENIA_INLD", "BaseType").Eq.AppendConstantValues("TORDENIA_MVHE")
              .And.EscTableColumnName("TORDENIA_INLD", "BaseEntry").In.Append(" ( ").AppendConstantValues(moveEntries).Append(" ) ")
              .CRLF.Append(" GROUP BY ").EscTableColumnName("TORDENIA_INLD", "BaseEntry").Comma.EscTableColumnName("TORDENIA_INLD", "BaseLine");
            return qb.ToString();
        }

        /// <summary>
        /// Serial numbers linked to one move line.
        /// </summary>
        public static string GetQueryGetSerialNumbersForMoveLine(int moveDocEntry, int moveLineNum, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // Joins the serial-number link rows to the serial numbers through SerialKey and keeps
            // those whose base is the given move document and line, one row per linked serial
            // number.
            qb.Select.EscTableColumnName("TORDENIA_SENU", "SerialNumber").From.EscTableName("TORDENIA_SNLD")
              .CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_SENU").On.EscTableColumnName("TORDENIA_SENU", "InternalKey").Eq.EscTableColumnName("TORDENIA_SNLD", "SerialKey")
              .CRLF.Where.EscTableColumnName("TORDENIA_SNLD", "BaseType").Eq.AppendConstantValues("TORDENIA_MVHE")
              .And.EscTableColumnName("TORDENIA_SNLD", "BaseEntry").Eq.AppendConstantValues(moveDocEntry)
              .And.EscTableColumnName("TORDENIA_SNLD", "BaseLine").Eq.AppendConstantValues(moveLineNum);
            return qb.ToString();
        }

        /// <summary>
        /// The lines of a move with their BEAS move line (base type 2147483000) as BaseLine, or
        /// noLineValue for lines based on anything else.
        /// </summary>
        public static string GetQueryGetBeasLinesToMoveLines(int moveDocEntry, int noLineValue, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // For each line of the move, returns LineNum and a BaseLine. That BaseLine is the
            // line's own BaseLine only when BaseType equals the fixed constant and BaseLine is not
            // NULL; otherwise it is noLineValue. Example with noLineValue -1: a matching line with
            // BaseLine 7 gives 7, a matching line with NULL gives -1, and a line of any other base
            // type gives -1.
            qb.Select.EscTableColumnName("TORDENIA_MVLI", "LineNum").Comma
              .Append("CASE WHEN ").EscTableColumnName("TORDENIA_MVLI", "BaseType").Eq.AppendConstantValues("2147483000").Append(" THEN ").If_Null.Append("(").EscTableColumnName("TORDENIA_MVLI", "BaseLine").Comma.AppendConstantValues(noLineValue)
              .Append(") ELSE ").AppendConstantValues(noLineValue).Append(" END").As.EscColumnName("BaseLine")
              .CRLF.From.EscTableName("TORDENIA_MVLI").Where.EscTableColumnName("TORDENIA_MVLI", "DocEntry").Eq.AppendConstantValues(moveDocEntry);
            return qb.ToString();
        }

        /// <summary>
        /// The packed stock of a LUID or of the LUIDs packed on it, with the picking move line
        /// (TORDENIA_LPLM) that put it there.
        /// </summary>
        public static string GetQueryInventoryForPackedLuid(int luid, DbTool dbTool)
        {
            // The query starts from the link rows in TORDENIA_LPLM, so it finds only stock at the
            // destination of a linked move line. It returns one row per matching inventory row, so
            // a move line whose stock is split over several quality statuses yields several rows.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // The join to TORDENIA_INVT requires the same unit, item and location as the move
            // line's destination. It compares ItemTransactionalInfoKey with NULL turned into 0 on
            // both sides, so lines and stock without transactional info still pair up.
            // TORDENIA_LUID is LEFT JOINed, so SSCC is NULL when the unit has no row there. The
            // WHERE takes the unit itself or any unit whose MasterLUID is the given one, which is
            // one level deep only.
            qb.Select.EscTableColumnName("TORDENIA_MVLI", "DestLogUnitIdentKey").As.EscColumnName("LUID").Comma
              .EscTableColumnName("TORDENIA_MVLI", "MasterLUID").Comma
              .EscTableColumnName("TORDENIA_LUID", "SSCC").Comma
              .EscTableColumnName("TORDENIA_INVT", "StorLocCode").Comma
              .EscTableColumnName("TORDENIA_INVT", "ItemCode").Comma
              .EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemName").Comma
              .EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey").Comma
              .EscTableColumnName("TORDENIA_INVT", "QualityStatusCode").Comma
              .EscTableColumnName("TORDENIA_LPLM", "MoveDocEntry").Comma
              .EscTableColumnName("TORDENIA_LPLM", "MoveLineNum").Comma
              .EscTableColumnName("TORDENIA_LPLM", "Quantity").Comma
              .EscTableColumnName("TORDENIA_LPLM", "QuantityUom2").Comma
              .EscTableColumnName("TORDENIA_MVLI", "Uom").Comma
              .EscTableColumnName("TORDENIA_MVLI", "Uom2").Comma
              .EscTableColumnName("TORDENIA_MVLI", "QuantityPerUom")
              .CRLF.From.EscTableName("TORDENIA_LPLM")
              .CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_MVLI").On.EscTableColumnName("TORDENIA_MVLI", "DocEntry").Eq.EscTableColumnName("TORDENIA_LPLM", "MoveDocEntry")
                .And.EscTableColumnName("TORDENIA_MVLI", "LineNum").Eq.EscTableColumnName("TORDENIA_LPLM", "MoveLineNum")
              .CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_INVT").On.EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Eq.EscTableColumnName("TORDENIA_MVLI", "DestLogUnitIdentKey")
                .And.EscTableColumnName("TORDENIA_INVT", "ItemCode").Eq.EscTableColumnName("TORDENIA_MVLI", "ItemCode")
                .And.EscTableColumnName("TORDENIA_INVT", "StorLocCode").Eq.EscTableColumnName("TORDENIA_MVLI", "DestStorLocCode")
                .And.Append("IFNULL(").EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey").Append(", 0) = IFNULL(").EscTableColumnName("TORDENIA_MVLI", "ItemTransactionalInfoKey").Append(", 0)")
              .CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_OITM_MANAGED_BY_TORDENIA").On.EscTableColumnName("TORDENIA_OITM_MANAGED_BY_TORDENIA", "ItemCode").Eq.EscTableColumnName("TORDENIA_INVT", "ItemCode")
              .CRLF.LeftJoin.EscTableName("TORDENIA_LUID").On.EscTableColumnName("TORDENIA_LUID", "InternalKey").Eq.EscTableColumnName("TORDENIA_MVLI", "DestLogUnitIdentKey")
              .CRLF.Where.Append("( ").EscTableColumnName("TORDENIA_MVLI", "DestLogUnitIdentKey").Eq.AppendConstantValues(luid)
                .Or.EscTableColumnName("TORDENIA_MVLI", "MasterLUID").Eq.AppendConstantValues(luid).Append(" )");
            return qb.ToString();
        }

        /// <summary>
        /// Two rows: the warehouse of the LUID's stock, then the warehouse of the location.
        /// </summary>
        public static string GetWarehousesOfLuidAndLocation(int luid, string locationCode, CultureInfo cultureDatabase)
        {
            // Built with string formatting rather than the chained builder. The luid is an int
            // placed by AppendFormat, and only the location code goes through the escaping helper.
            var sb = new StringBuilder();
            // The first branch gives the warehouse of each location that holds stock of the unit,
            // tagged Seq 1. A unit spread over two locations yields two such rows, and a unit with
            // no stock yields none.
            sb.AppendFormat("SELECT {0} AS {1} FROM ( SELECT {2}, 1 AS {3} FROM {4} INNER JOIN {5} ON {6} = {7} WHERE {8} = {9}",
                SqlCommandHelper.EscapeColumnName("TordeniaWhsCode"), SqlCommandHelper.EscapeColumnName("TordeniaWhsCode"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode"), SqlCommandHelper.EscapeColumnName("Seq"),
                SqlCommandHelper.EscapeTableName("TORDENIA_INVT"), SqlCommandHelper.EscapeTableName("TORDENIA_OSEL"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_OSEL", "Code"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_INVT", "StorLocCode"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_INVT", "LogUnitIdentKey"), luid);
            // The UNION ALL branch adds the warehouse of the given location, tagged Seq 2. The
            // derived table is named W and sorted by Seq, so the unit's rows come first. Example:
            // unit stock in warehouse A and a target location in warehouse B gives A, then B.
            sb.AppendFormat("\r\n UNION ALL SELECT {0}, 2 FROM {1} WHERE {2} = {3} ) {4} ORDER BY {5}",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode"), SqlCommandHelper.EscapeTableName("TORDENIA_OSEL"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_OSEL", "Code"), SqlCommandHelper.FormatAndEscapeColumnValue(locationCode, cultureDatabase),
                SqlCommandHelper.EscapeTableName("W"), SqlCommandHelper.EscapeColumnName("Seq"));
            return sb.ToString();
        }

        /// <summary>
        /// Appends IFNULL of the summed quantity of a stock table (TORDENIA_INVT or TORDENIA_INLD) for
        /// the item in the add-on warehouse, narrowed by each other value that is given.
        /// </summary>
        private static void AppendStockSum(DbQueryBuilder qb, string table, string itemCode, string tordeniaWarehouseCode, string locationCode, int? luid, bool filterLuid, int? itriKey, bool filterItri, string qualityStatusCode)
        {
            // The subquery is wrapped as IfNull(( SELECT SUM(...) ... ), 0) because SUM over no
            // rows is NULL and NULL minus a number is NULL. Without the wrap, a detail with no
            // locks would make the free quantity NULL instead of equal to the inventory.
            qb.If_Null.Append("( ( ").Select.Append("SUM(").EscTableColumnName(table, "Quantity").Append(")").From.EscTableName(table);
            // Inventory rows have their warehouse through the location.
            bool viaLocation = table == "TORDENIA_INVT";
            // TORDENIA_INLD rows carry their warehouse code directly, while inventory rows need
            // the location join to reach it.
            if (viaLocation)
            {
                qb.Append(" INNER JOIN ").EscTableName("TORDENIA_OSEL").On.EscTableColumnName("TORDENIA_OSEL", "Code").Eq.EscTableColumnName(table, "StorLocCode");
            }
            // Item and warehouse are always filtered. The warehouse column is taken from
            // TORDENIA_OSEL for inventory and from the table itself for locks.
            qb.Where.EscTableColumnName(table, "ItemCode").Eq.AppendConstantValues(itemCode)
              .And.EscTableColumnName(viaLocation ? "TORDENIA_OSEL" : table, "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode);
            // locationCode and qualityStatusCode filter only when they are not null; an empty
            // string still filters for an empty value.
            if (locationCode != null)
            {
                qb.And.EscTableColumnName(table, "StorLocCode").Eq.AppendConstantValues(locationCode);
            }
            if (filterLuid)
            {
                // With filterLuid set, the unit key is compared with NULL mapped to 0, so a null
                // luid counts only stock not on any unit. Example: luid 42 counts rows with key
                // 42, and a null luid counts rows whose key is NULL or 0.
                qb.And.If_Null.Append("(").EscTableColumnName(table, "LogUnitIdentKey").Append(", 0)").Eq.AppendConstantValues(luid ?? 0);
            }
            if (filterItri)
            {
                // ItemTransactionalInfoKey works the same way: with filterItri set, a null itriKey
                // counts only rows without transactional info.
                qb.And.If_Null.Append("(").EscTableColumnName(table, "ItemTransactionalInfoKey").Append(", 0)").Eq.AppendConstantValues(itriKey ?? 0);
            }
            if (qualityStatusCode != null)
            {
                qb.And.EscTableColumnName(table, "QualityStatusCode").Eq.AppendConstantValues(qualityStatusCode);
            }
            // Closes the subquery and supplies 0 as the IfNull fallback.
            qb.Append(" ), 0)");
        }

        /// <summary>
        /// Free stock (inventory minus locks) for a move line, in one row: for its exact detail,
        /// for its LUID (with the inventory and locked quantity of the LUID), for its batch and
        /// for the item in the warehouse.
        /// </summary>
        public static string GetFreeStockFromViewForMove(string itemCode, string tordeniaWarehouseCode, string locationCode, int? luid, int? itriKey, string qualityStatusCode, DbTool dbTool)
        {
            // Each free column is inventory minus locks, built from two AppendStockSum calls with
            // identical filters. Keep the calls of each pair in step: different filters would
            // subtract locks of a different scope.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Append("SELECT ");
            // FreeQuantityDetail uses every given value: location, unit, transactional info and
            // quality status. Example: 10 in inventory and 4 locked on that detail gives 6.
            AppendStockSum(qb, "TORDENIA_INVT", itemCode, tordeniaWarehouseCode, locationCode, luid, true, itriKey, true, qualityStatusCode);
            qb.Append(" - ");
            AppendStockSum(qb, "TORDENIA_INLD", itemCode, tordeniaWarehouseCode, locationCode, luid, true, itriKey, true, qualityStatusCode);
            qb.As.EscColumnName("FreeQuantityDetail").Append(", ");
            // The LUID columns ignore location, transactional info and quality status, so they
            // cover all stock of the item on that unit in the warehouse. A null luid makes them
            // cover item stock not on any unit.
            AppendStockSum(qb, "TORDENIA_INVT", itemCode, tordeniaWarehouseCode, null, luid, true, null, false, null);
            qb.Append(" - ");
            AppendStockSum(qb, "TORDENIA_INLD", itemCode, tordeniaWarehouseCode, null, luid, true, null, false, null);
            qb.As.EscColumnName("FreeQuantityLUID").Append(", ");
            // Inventory and locks of the unit are also returned unsubtracted. With 10 in inventory
            // and 3 locked they read 10 and 3, while FreeQuantityLUID reads 7.
            AppendStockSum(qb, "TORDENIA_INVT", itemCode, tordeniaWarehouseCode, null, luid, true, null, false, null);
            qb.As.EscColumnName("InventoryQuantityLUID").Append(", ");
            AppendStockSum(qb, "TORDENIA_INLD", itemCode, tordeniaWarehouseCode, null, luid, true, null, false, null);
            qb.As.EscColumnName("LockedQuantityLUID").Append(", ");
            // The batch column filters only by transactional info, across all locations and units;
            // a null itriKey counts stock without such info.
            AppendStockSum(qb, "TORDENIA_INVT", itemCode, tordeniaWarehouseCode, null, null, false, itriKey, true, null);
            qb.Append(" - ");
            AppendStockSum(qb, "TORDENIA_INLD", itemCode, tordeniaWarehouseCode, null, null, false, itriKey, true, null);
            qb.As.EscColumnName("FreeQuantityBatch").Append(", ");
            // The item column has no filter beyond item and warehouse.
            AppendStockSum(qb, "TORDENIA_INVT", itemCode, tordeniaWarehouseCode, null, null, false, null, false, null);
            qb.Append(" - ");
            AppendStockSum(qb, "TORDENIA_INLD", itemCode, tordeniaWarehouseCode, null, null, false, null, false, null);
            qb.As.EscColumnName("FreeQuantityItem");
            // The scalar subqueries need a row to sit on, which the TORDENIA_OSWH row of the
            // warehouse provides. An unknown warehouse code therefore yields no row rather than a
            // row of zeros.
            qb.From.EscTableName("TORDENIA_OSWH").Where.EscTableColumnName("TORDENIA_OSWH", "Code").Eq.AppendConstantValues(tordeniaWarehouseCode);
            return qb.ToString();
        }
        /// <summary>
        /// Wraps the optional luid into a one-item list. A null luid passes null, which drops the
        /// unit filter entirely.
        /// </summary>
        public static string GetProductOnSSCC(string sscc, string itemCode, int? luid, DbTool dbTool)
        {
            return GetProductOnSSCC(sscc, itemCode, luid.HasValue ? new List<int> { luid.Value } : null, dbTool);
        }

        /// <summary>
        /// The stock on logistic units, by SSCC, item and LUIDs, each filter only when given.
        /// </summary>
        public static string GetProductOnSSCC(string sscc, string itemCode, IList<int> luids, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // The inner joins to TORDENIA_LUID, TORDENIA_OSEL and OITM keep only stock that lies
            // on a unit with a row in TORDENIA_LUID, at a known location, of a known item. Rows
            // with quantity 0 are left out.
            qb.Select.EscTableColumnName("TORDENIA_INVT", "ItemCode").Comma.EscTableColumnName("OITM", "ItemName").Comma.EscTableColumnName("OITM", "InvntryUom").Comma
              .EscTableColumnName("OITM", "U_TORDENIA_UOM2").Comma.EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey").Comma
              .EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Comma.EscTableColumnName("TORDENIA_INVT", "QualityStatusCode").Comma
              .EscTableColumnName("TORDENIA_INVT", "StorLocCode").Comma.EscTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode").Comma
              .EscTableColumnName("TORDENIA_INVT", "Quantity").Comma.EscTableColumnName("TORDENIA_INVT", "QuantityUom2")
              .CRLF.From.EscTableName("TORDENIA_INVT")
              .CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_LUID").On.EscTableColumnName("TORDENIA_LUID", "InternalKey").Eq.EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey")
              .CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_OSEL").On.EscTableColumnName("TORDENIA_OSEL", "Code").Eq.EscTableColumnName("TORDENIA_INVT", "StorLocCode")
              .CRLF.Append(" INNER JOIN ").EscTableName("OITM").On.EscTableColumnName("OITM", "ItemCode").Eq.EscTableColumnName("TORDENIA_INVT", "ItemCode")
              .CRLF.Where.EscTableColumnName("TORDENIA_INVT", "Quantity").Append(" <> 0");
            // Each filter is added only when given. Empty strings count as absent, and a null or
            // empty LUID list drops the unit filter, so with no filters the query lists all
            // non-zero stock on units.
            if (!string.IsNullOrEmpty(sscc))
            {
                qb.And.EscTableColumnName("TORDENIA_LUID", "SSCC").Eq.AppendConstantValues(sscc);
            }
            if (!string.IsNullOrEmpty(itemCode))
            {
                qb.And.EscTableColumnName("TORDENIA_INVT", "ItemCode").Eq.AppendConstantValues(itemCode);
            }
            if (luids != null && luids.Count > 0)
            {
                qb.And.EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").In.Append(" ( ").AppendConstantValues(luids).Append(" ) ");
            }
            return qb.ToString();
        }

        /// <summary>
        /// One row with the production order's Type when the destination is the input location
        /// of a production line, i.e. the picked stock is to be locked for the order.
        /// </summary>
        public static string GetProductionOrderForLockingStockOnPickingToPickToLocation(int productionOrderDocEntry, string destinationLocationCode, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // The destination code is placed as a constant on the left of IN, against all input
            // locations of TORDENIA_OSPL. The order's row comes back only when the code is one of
            // them, so callers test for a row; an unknown order or a location that is not an input
            // location gives none.
            qb.Select.EscTableColumnName("OWOR", "Type").From.EscTableName("OWOR")
              .CRLF.Where.EscTableColumnName("OWOR", "DocEntry").Eq.AppendConstantValues(productionOrderDocEntry)
              .And.AppendConstantValues(destinationLocationCode).In.Append(" ( ").Select.EscTableColumnName("TORDENIA_OSPL", "InputLocationCode").From.EscTableName("TORDENIA_OSPL").Append(" ) ");
            return qb.ToString();
        }

        /// <summary>
        /// The first line of the production order for the item. Disassembly orders list their
        /// items on the lines too, so the flag does not change the match.
        /// </summary>
        public static string GetProductionOrderLineForNonPickedGoods(int productionOrderDocEntry, string itemCode, bool isDisassembly, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // Lines are sorted by LineNum, so the first row is the lowest line of the item. There
            // is no row when the item is not on the order.
            qb.Select.EscTableColumnName("WOR1", "LineNum").From.EscTableName("WOR1")
              .CRLF.Where.EscTableColumnName("WOR1", "DocEntry").Eq.AppendConstantValues(productionOrderDocEntry)
              .And.EscTableColumnName("WOR1", "ItemCode").Eq.AppendConstantValues(itemCode)
              .Append(" ORDER BY ").EscTableColumnName("WOR1", "LineNum");
            return qb.ToString();
        }

        /// <summary>
        /// Appends FROM and WHERE for the rows of a stock table (TORDENIA_INVT or TORDENIA_INLD) on
        /// logistic units in the warehouse, outside the carriers' location, whose units hold only
        /// logistic carrier items (U_TORDENIA_ISLC).
        /// </summary>
        private static void AppendLogisticUnitsWithOnlyLogisticCarriers(DbQueryBuilder qb, string table, string tordeniaWarehouseCode, string storageLocationCodeLogisticCarriers)
        {
            qb.CRLF.From.EscTableName(table)
              .CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_OSEL").On.EscTableColumnName("TORDENIA_OSEL", "Code").Eq.EscTableColumnName(table, "StorLocCode")
              .CRLF.Append(" INNER JOIN ").EscTableName("OITM").On.EscTableColumnName("OITM", "ItemCode").Eq.EscTableColumnName(table, "ItemCode")
              .CRLF.Where.EscTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode)
              .And.EscTableColumnName(table, "StorLocCode").Append(" <> ").AppendConstantValues(storageLocationCodeLogisticCarriers)
              .And.EscTableColumnName(table, "LogUnitIdentKey").Append(" IS NOT NULL")
              .CRLF.And.EscTableColumnName(table, "LogUnitIdentKey").Not.In.Append(" ( ").Select.EscTableColumnName("I", "LogUnitIdentKey").From.EscTableName("TORDENIA_INVT").Append(" ").EscTableName("I")
                .Append(" INNER JOIN ").EscTableName("OITM").Append(" ").EscTableName("C").On.EscTableColumnName("C", "ItemCode").Eq.EscTableColumnName("I", "ItemCode")
                .Where.EscTableColumnName("I", "LogUnitIdentKey").Append(" IS NOT NULL").And.If_Null.Append("(").EscTableColumnName("C", "U_TORDENIA_ISLC").Append(", 'N')").Append(" <> ").AppendConstantValues("Y").Append(" ) ");
        }

        /// <summary>
        /// Lists the inventory rows of those units with item, name, unit of measure, quality
        /// status, location, unit and quantity. The FROM and WHERE come from the shared helper,
        /// which must be called right after the select list.
        /// </summary>
        public static string GetQueryGetLogisticUnitsWithOnlyLogisticCarriers(string tordeniaWarehouseCode, string storageLocationCodeLogisticCarriers, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Select.EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey").Comma.EscTableColumnName("TORDENIA_INVT", "ItemCode").Comma.EscTableColumnName("OITM", "ItemName").Comma
              .EscTableColumnName("OITM", "InvntryUom").Comma.EscTableColumnName("TORDENIA_INVT", "QualityStatusCode").Comma.EscTableColumnName("TORDENIA_INVT", "StorLocCode").Comma
              .EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Comma.EscTableColumnName("TORDENIA_INVT", "Quantity");
            AppendLogisticUnitsWithOnlyLogisticCarriers(qb, "TORDENIA_INVT", tordeniaWarehouseCode, storageLocationCodeLogisticCarriers);
            return qb.ToString();
        }

        /// <summary>
        /// Lists the lock rows on the units that hold only logistic carriers, with the same FROM
        /// and WHERE as the inventory variant but applied to TORDENIA_INLD.
        /// </summary>
        public static string GetQueryGetLockingForLogisticUnitsWithOnlyLogisticCarriers(string tordeniaWarehouseCode, string storageLocationCodeLogisticCarriers, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Select.EscTableColumnName("TORDENIA_INLD", "ItemTransactionalInfoKey").Comma.EscTableColumnName("TORDENIA_INLD", "ItemCode").Comma
              .EscTableColumnName("TORDENIA_INLD", "QualityStatusCode").Comma.EscTableColumnName("TORDENIA_INLD", "StorLocCode").Comma
              .EscTableColumnName("TORDENIA_INLD", "LogUnitIdentKey").Comma.EscTableColumnName("TORDENIA_INLD", "Quantity");
            AppendLogisticUnitsWithOnlyLogisticCarriers(qb, "TORDENIA_INLD", tordeniaWarehouseCode, storageLocationCodeLogisticCarriers);
            return qb.ToString();
        }
        /// <summary>
        /// The unit whose barcode a query shows.
        /// </summary>
        public enum PackagingUnit
        {
            /// <summary>
            /// Inventory makes AddBarcodeUsingPackagingUnitToGroupBy append only the item's own
            /// CodeBars.
            /// </summary>
            Inventory,
            /// <summary>
            /// Purchasing and Sales each also append their quantity-per-unit column and their own
            /// user barcode field.
            /// </summary>
            Purchasing,
            Sales
        }

        /// <summary>
        /// Table and view names used by the queries of this piece.
        /// </summary>
        public static class SqlTableNames
        {
            /// <summary>
            /// OBCD holds the extra barcodes searched by BcdCode in
            /// AddWhereClauseSearchForBarcodePackagingType.
            /// </summary>
            public const string OBCD = "OBCD";
            public const string TORDENIA_ITEMS_TO_REPLENISH = "TORDENIA_ITEMS_TO_REPLENISH";
            public const string TORDENIA_ITRI = "TORDENIA_ITRI";
            public const string TORDENIA_LOCATIONS_TO_REPLENISH = "TORDENIA_LOCATIONS_TO_REPLENISH";
            public const string TORDENIA_LPLM = "TORDENIA_LPLM";
            public const string TORDENIA_MVLI = "TORDENIA_MVLI";
            public const string TORDENIA_OITM_MANAGED_BY_TORDENIA = "TORDENIA_OITM_MANAGED_BY_TORDENIA";
            public const string TORDENIA_OSEL = "TORDENIA_OSEL";
            public const string TORDENIA_OSPA = "TORDENIA_OSPA";
            public const string TORDENIA_REPLENISH_ITEMS_BY_LOCATION = "TORDENIA_REPLENISH_ITEMS_BY_LOCATION";
        }

        /// <summary>
        /// Column names used by the queries of this piece.
        /// </summary>
        public static class SqlColumnNames
        {
            /// <summary>
            /// The values are bare names with no quotes or brackets; the escaping helpers add those
            /// when the names are placed in a query.
            /// </summary>
            public const string BatchNumber = "BatchNumber";
            public const string BcdCode = "BcdCode";
            public const string BestBeforeDate = "BestBeforeDate";
            public const string Code = "Code";
            public const string CodeBars = "CodeBars";
            public const string DestLogUnitIdentKey = "DestLogUnitIdentKey";
            public const string DestQualityStatusCode = "DestQualityStatusCode";
            public const string DestStorLocCode = "DestStorLocCode";
            public const string DocEntry = "DocEntry";
            public const string EstimatedSalesQuantityByMonth = "EstimatedSalesQuantityByMonth";
            public const string InternalKey = "InternalKey";
            public const string ItemCode = "ItemCode";
            public const string ItemTransactionalInfoKey = "ItemTransactionalInfoKey";
            public const string LineNum = "LineNum";
            public const string MaxNumberOfItems = "MaxNumberOfItems";
            public const string MaximumQuantityOnPickLocations = "MaximumQuantityOnPickLocations";
            public const string MinNumberOfItems = "MinNumberOfItems";
            public const string MoveDocEntry = "MoveDocEntry";
            public const string MoveLineNum = "MoveLineNum";
            public const string NumInBuy = "NumInBuy";
            public const string NumInSale = "NumInSale";
            public const string OpenQuantity = "OpenQuantity";
            public const string OpenQuantityOnPickList = "OpenQuantityOnPickList";
            public const string ParentCode = "ParentCode";
            public const string PickListDocEntry = "PickListDocEntry";
            public const string PickListLineNum = "PickListLineNum";
            public const string PickListQuantity = "PickListQuantity";
            public const string PickSequence = "PickSequence";
            public const string QtyOnRepOrder = "QtyOnRepOrder";
            public const string QtyOnStorLoc = "QtyOnStorLoc";
            public const string QtyToReplenish = "QtyToReplenish";
            public const string QtyToReplenishPickList = "QtyToReplenishPickList";
            public const string Quantity = "Quantity";
            public const string QuantityOnOrder = "QuantityOnOrder";
            public const string QuantityOnPickLocation = "QuantityOnPickLocation";
            public const string QuantityUom2 = "QuantityUom2";
            public const string ReplenishQty = "ReplenishQty";
            public const string StorLocCode = "StorLocCode";
            public const string TordeniaWhsCode = "TordeniaWhsCode";
        }
        /// <summary>
        /// The links between pick list lines and their last move lines. ignoreMissingValues
        /// leaves out the filter of a value not given; otherwise such a value must be empty on the
        /// link.
        /// </summary>
        public static string GetQueryGetLinkPickListMove(int? pickListDocEntry, int? pickListLineNum, int? moveDocEntry, int? moveLineNum, bool ignoreMissingValues, CultureInfo dbCultureInfo)
        {
            StringBuilder qry = new StringBuilder();
            // WHERE 1 = 1 lets every filter start with AND, whether or not a filter came before
            // it.
            qry.AppendFormat("SELECT * FROM {0} WHERE 1 = 1", SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_LPLM));
            // The four nullable keys are checked in a fixed order. Example: pickListDocEntry 5
            // with the rest null gives AND PickListDocEntry = 5 AND PickListLineNum IS NULL AND
            // MoveDocEntry IS NULL AND MoveLineNum IS NULL. With ignoreMissingValues true it stops
            // at PickListDocEntry = 5, and with no values at all it returns the whole table.
            var filters = new[] { new KeyValuePair<string, int?>(SqlColumnNames.PickListDocEntry, pickListDocEntry), new KeyValuePair<string, int?>(SqlColumnNames.PickListLineNum, pickListLineNum),
                new KeyValuePair<string, int?>(SqlColumnNames.MoveDocEntry, moveDocEntry), new KeyValuePair<string, int?>(SqlColumnNames.MoveLineNum, moveLineNum) };
            foreach (var filter in filters)
            {
                if (filter.Value.HasValue)
                {
                    // Column names are unqualified, which is enough because only TORDENIA_LPLM is
                    // in the FROM.
                    qry.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeColumnName(filter.Key), SqlCommandHelper.FormatAndEscapeColumnValue(filter.Value.Value, dbCultureInfo));
                }
                else if (!ignoreMissingValues)
                {
                    qry.AppendFormat(" AND {0} IS NULL", SqlCommandHelper.EscapeColumnName(filter.Key));
                }
            }
            return qry.ToString();
        }

        /// <summary>
        /// Deletes every link of one pick list line, whichever move line it points to. A line with
        /// no links deletes nothing.
        /// </summary>
        public static string GetQueryDeleteLinkPickListLastMove(int pickListDocEntry, int pickListLineNum, CultureInfo dbCultureInfo)
        {
            StringBuilder qry = new StringBuilder();
            qry.AppendFormat("DELETE FROM {0} WHERE {1} = {2} AND {3} = {4}", SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_LPLM),
                SqlCommandHelper.EscapeColumnName(SqlColumnNames.PickListDocEntry), SqlCommandHelper.FormatAndEscapeColumnValue(pickListDocEntry, dbCultureInfo),
                SqlCommandHelper.EscapeColumnName(SqlColumnNames.PickListLineNum), SqlCommandHelper.FormatAndEscapeColumnValue(pickListLineNum, dbCultureInfo));
            return qry.ToString();
        }

        /// <summary>
        /// The LUIDs that carry a lock.
        /// </summary>
        public static string GetQueryGetAllLockedLUID()
        {
            StringBuilder qry = new StringBuilder();
            // The column placeholder is used twice, for the SELECT and for the NOT NULL test, so
            // locks that are not on a unit are left out.
            qry.AppendFormat("SELECT DISTINCT {0} FROM {1} WHERE {0} IS NOT NULL", SqlCommandHelper.EscapeColumnName("LogUnitIdentKey"), SqlCommandHelper.EscapeTableName("TORDENIA_INLD"));
            return qry.ToString();
        }

        /// <summary>
        /// The quantity per item on the lines of pick lists created in the last rangeInDays days
        /// from locations of the warehouse.
        /// </summary>
        public static string GetAllPickListQuantitiesByItemNoLocation(int rangeInDays, CultureInfo dbCultureInfo, DbTool dbTool, string tordeniaWarehouseCode)
        {
            DbQueryBuilder qry = dbTool.GetQueryBuilder(false);
            // Sums pick list line quantities per item over pick lists whose CreateDate is on or
            // after midnight rangeInDays days before today by the local clock. Only lines at
            // locations of the warehouse count. Example: rangeInDays 7 keeps lists created from
            // the start of the day one week ago up to and including today.
            qry.Select.EscTableColumnName("TORDENIA_PLLI", "ItemCode").Comma.Append("SUM(").EscTableColumnName("TORDENIA_PLLI", "Quantity").Append(")").As.EscColumnName("Quantity")
               .From.EscTableName("TORDENIA_PLLI")
               .Append(" INNER JOIN ").EscTableName("TORDENIA_PLHE").On.EscTableColumnName("TORDENIA_PLHE", "DocEntry").Eq.EscTableColumnName("TORDENIA_PLLI", "DocEntry")
               .Append(" INNER JOIN ").EscTableName("TORDENIA_OSEL").On.EscTableColumnName("TORDENIA_OSEL", "Code").Eq.EscTableColumnName("TORDENIA_PLLI", "StorLocCode")
               .Where.EscTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode)
               .And.EscTableColumnName("TORDENIA_PLHE", "CreateDate").Append(" >= ").AppendConstantValues(DateTime.Today.AddDays(-rangeInDays))
               .Append(" GROUP BY ").EscTableColumnName("TORDENIA_PLLI", "ItemCode");
            return qry.ToString();
        }
    }
}
