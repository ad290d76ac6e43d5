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
      /// Returns the locations to replenish in one warehouse, optionally limited to the given
      /// location codes. The warehouse value is formatted with the invariant culture, while the
      /// location list uses the database culture of dbTool.
      /// </summary>
      public static string GetQueryGetLocationsToReplenish(List<string> locationCodes, DbTool dbTool, string tordeniaWarehouse)
	  {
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
            qry.Append(" \r\n  INNER JOIN ");
            qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_OSEL));
            // The warehouse test sits in the ON clause of the inner join. Rows whose storage
            // location is not an element of this warehouse are therefore dropped, even when no
            // location list is given.
            qry.Append(" ON ( ");
            qry.Append(SqlCommandHelper.EscapeTableColumnName(SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.StorLocCode));
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.EscapeTableColumnName(SqlTableNames.TORDENIA_OSEL, SqlColumnNames.Code));
            qry.Append(" AND ");
            qry.Append(SqlCommandHelper.EscapeTableColumnName(SqlTableNames.TORDENIA_OSEL, SqlColumnNames.TordeniaWhsCode));
            qry.Append(" = ");
            qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(tordeniaWarehouse, CultureInfo.InvariantCulture));
            qry.Append(" ) ");

            // A null or empty list adds no WHERE, so every location to replenish in the warehouse
            // is returned. Skipping it also avoids "IN ( )", which SQL rejects as a syntax error.
            if (locationCodes != null && locationCodes.Count > 0)
			{
				qry.Append(" WHERE ");
				SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LOCATIONS_TO_REPLENISH, SqlColumnNames.StorLocCode);
				qry.Append(" IN ( ");
				// The list is formatted with the database culture and placed inside the
				// parentheses of the IN clause.
				qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(locationCodes, dbTool.CultureInfo));
				qry.Append(" ) ");
			}
			return qry.ToString();
		}
		
        /// <summary>
        /// Reads the whole view with no filter and no ORDER BY, so row order is up to the database.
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

			// A null or empty list returns every row of the view, because an empty "IN ( )" is not
			// valid SQL.
			if (locationCodes != null && locationCodes.Count > 0)
			{
				qry.Append(" WHERE ");
				SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.StorLocCode);
				qry.Append(" IN ( ");
				qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(locationCodes, dbTool.CultureInfo));
				qry.Append(" ) ");
			}
			// ORDER BY must come after the optional WHERE, so anything appended later has to go
			// before this point. The order is fixed even without a filter: rows of one item arrive
			// together, in pick sequence.
			qry.Append(" ORDER BY  ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.ItemCode);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_REPLENISH_ITEMS_BY_LOCATION, SqlColumnNames.PickSequence);

			return qry.ToString();
		}

		/// <summary>
		/// The LEFT JOIN keeps the location row even when its parent is not a packing line; the
		/// second column is then NULL. An unknown location code gives zero rows, not a row of
		/// NULLs.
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
		/// Returns only the parent code. It gives zero rows for an unknown location code and a NULL
		/// parent for a top-level element.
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
		/// Finds the move lines linked to a pick list for one item, quality status, destination
		/// location, batch, best-before date and logistic unit. Every nullable filter turns into IS
		/// NULL when no value is given, so a missing value is itself a filter, not a wildcard.
		/// </summary>
		public static string GetQueryGetMoveDocEntryLineNum(int pickListDocEntry, int? pickListLineNum, string itemCode, string batchNumber, DateTime? bestbeforeDate, string locationCode, string qualityStatusCode, int? luid, CultureInfo dbCultureInfo, DbTool dbTool)
		{
			DbQueryBuilder qry = dbTool.GetQueryBuilder();
			qry.Append("SELECT ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.MoveDocEntry);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.MoveLineNum);
			qry.Append(", ");
			SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.Quantity);
	        qry.Append(", ");
            qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(SqlTableNames.TORDENIA_LPLM, SqlColumnNames.QuantityUom2, "QuantityUom2"));
	        qry.Append(", ");
	        qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(SqlTableNames.TORDENIA_LPLM, SqlColumnNames.PickListDocEntry, "PickListDocEntry"));
	        qry.Append(", ");
	        qry.Append(SboRecordsetHelperCommon.GetSelectPartsColumnAndIsColumnNull(SqlTableNames.TORDENIA_LPLM, SqlColumnNames.PickListLineNum, "PickListLineNum"));
	 	    qry.Append(" FROM ");
			qry.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.TORDENIA_LPLM));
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
			// With a null pickListLineNum every line of the pick list is searched. Several move
			// lines from different pick-list lines can then come back.
			if (pickListLineNum != null)
			{
				qry.Append(" AND ");
				SqlCommandHelper.AddTableColumnName(qry, SqlTableNames.TORDENIA_LPLM, SqlColumnNames.PickListLineNum);
				qry.Append(" = ");
				qry.Append(SqlCommandHelper.FormatAndEscapeColumnValue(pickListLineNum, dbCultureInfo));
			}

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
			// A null or empty batch number both become IS NULL, since comparing with = against
			// NULL never matches in SQL. An empty batch therefore never matches a stored empty
			// string.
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
			// A null luid finds only move lines with no destination logistic unit, not lines with
			// any unit. Pass a value to match one specific unit.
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
		/// DISTINCT is needed because several move lines can link to the same pick-list line; each
		/// line number is returned once. Filters are the same as in GetQueryGetMoveDocEntryLineNum,
		/// except that no pick-list line is fixed.
		/// </summary>
		public static string GetQueryGetPickListLineNumForPicking(int pickListDocEntry, string itemCode, string batchNumber, DateTime? bestbeforeDate, string locationCode, string qualityStatusCode, int? luid, CultureInfo dbCultureInfo, DbTool dbTool)
		{
			DbQueryBuilder qry = dbTool.GetQueryBuilder();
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
			// An empty batch is treated like a missing one here too, so both queries agree on
			// which move lines match.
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
		/// Reverse of the lookup above: from one move line to its pick-list entry. No rows are
		/// returned when the move line has no link.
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
		 /// Adds exactly the same condition as the packaging-type variant.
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
			qryBuilder.Append(" (", qryBuilder.AsIdentifier(SqlTableNames.TORDENIA_OITM_MANAGED_BY_TORDENIA, SqlColumnNames.CodeBars));
			qryBuilder.Append(" = ");
			qryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(gtin, CultureInfo.InvariantCulture));
			// Besides the item's main barcode, any barcode row for the item in OBCD also matches.
			// One GTIN can therefore return more than one item.
			qryBuilder.Append(" OR ", qryBuilder.AsIdentifier(SqlTableNames.TORDENIA_OITM_MANAGED_BY_TORDENIA, SqlColumnNames.ItemCode));
			qryBuilder.Append(" IN (SELECT ", qryBuilder.AsIdentifier(SqlTableNames.OBCD, SqlColumnNames.ItemCode));
			qryBuilder.Append(" FROM ");
			qryBuilder.Append(SqlCommandHelper.EscapeTableName(SqlTableNames.OBCD));
			qryBuilder.Append(" WHERE ", qryBuilder.AsIdentifier(SqlTableNames.OBCD, SqlColumnNames.BcdCode));
			qryBuilder.Append(" = ");
			qryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(gtin, CultureInfo.InvariantCulture));
			qryBuilder.Append(" ))");
		}

		/// <summary>
		/// Appends column names only, with no leading or trailing comma, so the caller supplies the
		/// separators around them. Purchasing and Sales add three columns and Inventory adds one.
		/// Any other value appends nothing.
		/// </summary>
		public static void AddBarcodeUsingPackagingUnitToGroupBy(DbQueryBuilder qryBuilder, PackagingUnit packagingUnit)
		{
			switch (packagingUnit)
			{
                // These three columns must match the columns selected for the purchasing unit, or
                // the GROUP BY and SELECT lists disagree.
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
    }
}
