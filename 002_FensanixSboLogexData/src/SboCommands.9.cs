using System;
using System.Text;
using System.Collections.ObjectModel;
using System.Globalization;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Sbo.Logex.Data.DataObjects;


namespace Fensanix.Sbo.Logex.Data
{
    public static partial class SboCommands
    {
        /// <summary>
        /// Builds a query that returns the distinct shipping settings for every pick list line in a
        /// wave. Each value is taken from the sales order's shipping type (OSHP1) first and the
        /// invoice's (OSHP2) second. Both document chains are left joined, so a line based on
        /// either one still yields a row. Because of DISTINCT, a wave that mixes shipping types
        /// returns several rows.
        /// </summary>
        public static string GetQueryGetShippingTypeForWave(int waveKey, DbTool dbTool)
        {
            var queryBuilder = dbTool.GetQueryBuilder(false);

            queryBuilder.Append("SELECT DISTINCT ");
            // The two flags fall back to 'N' when neither shipping type has them set, so callers
            // never read null for these columns.
            queryBuilder.AppendFormat(" COALESCE( {0}, {1}, 'N' ) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "U_TORDENIA_AUSH"),
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "U_TORDENIA_AUSH"),
                SqlCommandHelper.EscapeColumnName("U_TORDENIA_AUSH"));
            
            queryBuilder.AppendFormat(", COALESCE( {0}, {1}, 'N' ) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "U_TORDENIA_AUIN"),
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "U_TORDENIA_AUIN"),
                SqlCommandHelper.EscapeColumnName("U_TORDENIA_AUIN"));
            // IFNULL is written literally here, and this flag is switched on before it; the
            // builder is expected to translate it into the target database's null function until
            // the flag is switched off again.
            queryBuilder.Flags(QBF.TranslateIfNullOn);
            
            queryBuilder.AppendFormat(", IFNULL( {0}, {1}) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "TrnspCode"),
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "TrnspCode"),
                SqlCommandHelper.EscapeColumnName("TrnspCode"));
            
            queryBuilder.AppendFormat(", IFNULL( {0}, {1}) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "TrnspName"),
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "TrnspName"),
                SqlCommandHelper.EscapeColumnName("TrnspName"));
            queryBuilder.Append(", ");
            
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_RTHE", "IsPOD");
            // The translation must be switched off again before FROM so that the rest of the
            // statement is left untouched; moving this line changes which parts get translated.
            queryBuilder.Flags(QBF.TranslateIfNullOff);

            queryBuilder.Append(" FROM ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLLI"));
            queryBuilder.Append(" INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLHE"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLLI", "DocEntry");
            queryBuilder.Append(" INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLPL"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLPL", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLLI", "BaseEntry");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLPL", "LineNum");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLLI", "BaseLine");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLLI", "BaseType");
            // Only pick list lines whose base is a pick list proposal line are joined; lines with
            // any other base type drop out of the result.
            queryBuilder.Append(" = " + queryBuilder.AsString("TORDENIA_PLPH"));
            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_RTHE"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_RTHE", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "RouteKey");
            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("RDR1"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "RDR1", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLPL", "BaseEntry");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "RDR1", "LineNum");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLPL", "BaseLine");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "RDR1", "ObjType");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLPL", "BaseType");
            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("ORDR"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "RDR1", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "ORDR", "DocEntry");
            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OSHP"));
            queryBuilder.AppendFormat(" {0} ON ", SqlCommandHelper.EscapeTableName("OSHP1"));
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OSHP1", "TrnspCode");
            queryBuilder.Append(" = ");
            // A line transport code of -1 falls back to the order header's transport code, so the
            // header value applies to lines that carry no code of their own.
            queryBuilder.AppendFormat("CASE WHEN {0} = {1} THEN {2} ELSE {0} END",
                SqlCommandHelper.EscapeTableColumnName("RDR1", "TrnsCode"),
                SqlCommandHelper.FormatAndEscapeColumnValue(-1, dbTool.CultureInfo),
                SqlCommandHelper.EscapeTableColumnName("ORDR", "TrnspCode"));
            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("INV1"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLPL", "BaseEntry");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "LineNum");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLPL", "BaseLine");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "ObjType");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLPL", "BaseType");
            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OINV"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "INV1", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OINV", "DocEntry");
            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OSHP"));
            queryBuilder.AppendFormat(" {0} ON ", SqlCommandHelper.EscapeTableName("OSHP2"));
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OSHP2", "TrnspCode");
            queryBuilder.Append(" = ");
            // Same fallback as for the order: an invoice line with transport code -1 takes the
            // invoice header's transport code.
            queryBuilder.AppendFormat("CASE WHEN {0} = {1} THEN {2} ELSE {0} END",
                SqlCommandHelper.EscapeTableColumnName("INV1", "TrnsCode"),
                SqlCommandHelper.FormatAndEscapeColumnValue(-1, dbTool.CultureInfo),
                SqlCommandHelper.EscapeTableColumnName("OINV", "TrnspCode"));
            queryBuilder.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "WaveKey");
            // The wave key is an int and is appended directly as text.
            queryBuilder.Append(" = " + waveKey);
            
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Returns the keys of links between pick list lines and move lines where the pick list
        /// line is still open ('O'). The move line must have the given logistic unit either as its
        /// destination or as its master, so a unit loaded inside a master unit is found by either
        /// id.
        /// </summary>
        public static string GetQueryGetLoadedLuid(int luid, CultureInfo cultureDatabase, DbTool dbTool)
        {
            var queryBuilder = dbTool.GetQueryBuilder(false);

            queryBuilder.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(queryBuilder, "TORDENIA_DLPL", "InternalKey", "InternalKey");
            queryBuilder.Append(" FROM ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_DLPL"));
            queryBuilder.Append(" INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLLI"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_DLPL", "PickListLineDocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLLI", "DocEntry");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_DLPL", "PickListLineLineNum");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLLI", "LineNum");
            queryBuilder.Append(" INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_MVLI"));
            // Reads the move lines without waiting on locks, so the result may include rows that
            // are not yet committed.
            queryBuilder.Append(queryBuilder.WITH_NOLOCK);
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_DLPL", "MoveLineDocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_MVLI", "DocEntry");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_DLPL", "MoveLineLineNum");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_MVLI", "LineNum");
            queryBuilder.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLLI", "LineStatus");
            queryBuilder.Append(" = ");
            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("O", cultureDatabase));
            queryBuilder.Append(" AND (");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_MVLI", "DestLogUnitIdentKey");
            queryBuilder.Append(" = ");
            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(luid, cultureDatabase));
            queryBuilder.Append(" OR ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_MVLI", "MasterLUID");
            queryBuilder.Append(" = ");
            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(luid, cultureDatabase));
            queryBuilder.Append(" )");

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Looks up the document number of a purchase order from its internal entry. No row comes
        /// back if the entry does not exist.
        /// </summary>
        public static string GetQueryGetPurchaseOrder(int docEntry, CultureInfo dbCultureInfo)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(query, "OPOR", "DocNum", "DocNum");
            query.Append(" FROM ");
            query.Append(SqlCommandHelper.EscapeTableName("OPOR"));
            query.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(query, "OPOR", "DocEntry");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(docEntry, dbCultureInfo));
            return query.ToString();
        }

        /// <summary>
        /// Like the wave query, but for one sales delivery. The line's shipping type (OSHP1) takes
        /// precedence over the header's (OSHP2). There is no -1 fallback here because the header is
        /// joined separately.
        /// </summary>
        public static string GetQueryGetShippingTypeForSalesDelivery(int docEntry, DbTool dbTool)
        {
            var queryBuilder = dbTool.GetQueryBuilder(false);
            queryBuilder.Append("SELECT DISTINCT ");
            // Nested IFNULL gives the same order as COALESCE: the line value, then the header
            // value, then 'N'.
            queryBuilder.AppendFormat(" " + queryBuilder.IFNULL + "( {0}, " + queryBuilder.IFNULL + "({1}, 'N' )) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "U_TORDENIA_AUSH"),
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "U_TORDENIA_AUSH"),
                SqlCommandHelper.EscapeColumnName("U_TORDENIA_AUSH"));
            
            queryBuilder.AppendFormat(", " + queryBuilder.IFNULL + "( {0}, " + queryBuilder.IFNULL + "({1}, 'N' )) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "U_TORDENIA_AUIN"),
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "U_TORDENIA_AUIN"),
                SqlCommandHelper.EscapeColumnName("U_TORDENIA_AUIN"));

            queryBuilder.AppendFormat(", " + queryBuilder.IFNULL + "( {0}, {1}) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "TrnspCode"), 
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "TrnspCode"),
                SqlCommandHelper.EscapeColumnName("TrnspCode"));
            
            queryBuilder.AppendFormat(", " + queryBuilder.IFNULL + "( {0}, {1}) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "TrnspName"), 
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "TrnspName"),
                SqlCommandHelper.EscapeColumnName("TrnspName"));
            
            queryBuilder.Append(" FROM ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("ODLN"));
            queryBuilder.Append(" INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("DLN1"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "DLN1", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "ODLN", "DocEntry");
            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OSHP"));
            queryBuilder.AppendFormat(" {0} ON ", SqlCommandHelper.EscapeTableName("OSHP1"));
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OSHP1", "TrnspCode");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "DLN1", "TrnsCode");
            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OSHP"));
            queryBuilder.AppendFormat(" {0} ON ", SqlCommandHelper.EscapeTableName("OSHP2"));
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OSHP2", "TrnspCode");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "ODLN", "TrnspCode");
            queryBuilder.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "ODLN", "DocEntry");
            // The entry is an int and is appended directly as text.
            queryBuilder.Append(" = " + docEntry);
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Looks up the report template for a document code. An unknown code returns no row.
        /// </summary>
        public static string GetQueryGetSAPDocument(string code, CultureInfo dbCultureInfo)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(query, "RDOC", "Template", "Template");
            query.Append(" FROM ");
            query.Append(SqlCommandHelper.EscapeTableName("RDOC"));
            query.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(query, "RDOC", "DocCode");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(code, dbCultureInfo));
            return query.ToString();
        }

        public static string GetQueryGetSerialNumberKey(string itemCode, string serialNumber, int? itriKey, bool? inStock, int? luid, DbTool dbTool)
        {
            // Same as the overload below with no best-before date, so TORDENIA_ITRI is not joined.
            return GetQueryGetSerialNumberKey(itemCode, serialNumber, itriKey, null, inStock, luid, dbTool);
        }

        public static string GetQueryGetSerialNumberKey(string itemCode, string serialNumber, int? itriKey, DateTime? bestBeforeDate, bool? inStock, int? luid, DbTool dbTool)
        {
            SerialNumberInfo serial = new SerialNumberInfo();
            serial.SerialNumber = serialNumber;
            // A single serial number is always looked up with forceSpecificItri on, so a null
            // itriKey matches only serials that have no itri key.
            return GetQueryGetSerialNumberKey(itemCode, new Collection<Data.DataObjects.SerialNumberInfo>() { serial }, itriKey, true, bestBeforeDate, inStock, luid, dbTool);
        }

        public static string GetQueryGetSerialNumberKey(string itemCode, Collection<SerialNumberInfo> serialNumbers, int? itriKey, bool forceSpecificItri, bool? inStock, int? luid, DbTool dbTool)
        {
            // Same as the overload below with no best-before date, so TORDENIA_ITRI is not joined.
            return GetQueryGetSerialNumberKey(itemCode, serialNumbers, itriKey, forceSpecificItri, null, inStock, luid, dbTool);
        }

        /// <summary>
        /// Builds the serial number lookup for one item. It returns the internal key, the serial
        /// number and the matching system number from OSRN, which is null when OSRN has no row for
        /// it. Each filter after the item code is added only when its argument is given.
        /// </summary>
        public static string GetQueryGetSerialNumberKey(string itemCode, Collection<SerialNumberInfo> serialNumbers, int? itriKey, bool forceSpecificItri, DateTime? bestBeforeDate, bool? inStock, int? luid, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);

            qb.Select
                .EscTableColumnName("TORDENIA_SENU", "InternalKey").Comma.CRLF
                .EscTableColumnName("TORDENIA_SENU", "SerialNumber").Comma.CRLF
                .EscTableColumnName("OSRN", "SysNumber")
              .CRLF.From.EscTableName("TORDENIA_SENU")
              .CRLF.LeftJoin.EscTableName("OSRN")
              .On.EscTableColumnName("OSRN", "ItemCode").Eq.EscTableColumnName("TORDENIA_SENU", "ItemCode")
                .CRLF.And.EscTableColumnName("OSRN", "DistNumber").Eq.EscTableColumnName("TORDENIA_SENU", "SerialNumber")
              .CRLF.If_(bestBeforeDate.HasValue)
              .LeftJoin.EscTableName("TORDENIA_ITRI")
                .On.EscTableColumnName("TORDENIA_ITRI", "ItemCode").Eq.EscTableColumnName("TORDENIA_SENU", "ItemCode")
                .CRLF.And.EscTableColumnName("TORDENIA_ITRI", "InternalKey").Eq.EscTableColumnName("TORDENIA_SENU", "ItriKey")
              .CRLF.EndIf_
              .Where.EscTableColumnName("TORDENIA_SENU", "ItemCode").Eq.AppendConstantValues(itemCode);

            // A null or empty collection adds no serial number filter, so every serial of the item
            // matches.
            if (serialNumbers != null && serialNumbers.Count > 0)
            {
                // Entries that are null or have an empty serial number are skipped, and the
                // divider is only set after the first value, so no leading comma is written. If
                // every entry is skipped, the text becomes "IN ( )".
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "SerialNumber").Append(" IN (");
                string divider = "";
                foreach (SerialNumberInfo serialNumber in serialNumbers)
                {
                    if (serialNumber != null && !String.IsNullOrEmpty(serialNumber.SerialNumber))
                    {
                        qb.Append(divider).AppendConstantValues(serialNumber.SerialNumber);
                        divider = ", ";
                    }
                }
                qb.Append(" )");
            }

            if (itriKey.HasValue)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "ItriKey").Eq.AppendConstantValues(itriKey.Value);
            }
            else if (forceSpecificItri)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "ItriKey").Append(" IS NULL");
            }

            if (bestBeforeDate.HasValue)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate").Eq.AppendConstantValues(bestBeforeDate.Value);
            }

            // Only filters when a value is given; null means either stock state, and true/false
            // map to the 'Y'/'N' flag values.
            if (inStock.HasValue)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "InStock").Eq.AppendConstantValues(inStock.Value ? "Y" : "N");
            }

            if (luid.HasValue)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "LUID").Eq.AppendConstantValues(luid.Value);
            }

            return qb.ToString();
        }

		public static string GetQueryGetLinkedDocumentSerialNumberKey(int? serialKey, string serialNumber, int? itriKey, string baseType, int? baseEntry, int? baseLine, bool? inStock, string tordeniaWarehouseCode, string itemCode, string ignoreType, int? ignoreEntry, Collection<int> ignoreLineNums, DbTool dbTool)
		{
			// A single serial number is wrapped in a collection. There is no link status filter,
			// open lines are not enforced, and no booking document is given.
			return GetQueryGetLinkedDocumentSerialNumberKey(serialKey, new Collection<string>() { serialNumber }, itriKey, baseType, baseEntry, baseLine, inStock, tordeniaWarehouseCode, itemCode, ignoreType, ignoreEntry, ignoreLineNums, null, false, null, null, dbTool);
		}

		public static string GetQueryGetLinkedDocumentSerialNumberKey(int? serialKey, Collection<string> serialNumbers, int? itriKey, string baseType, int? baseEntry, int? baseLine, bool? inStock, string tordeniaWarehouseCode, string itemCode, string ignoreType, int? ignoreEntry, Collection<int> ignoreLineNums, Collection<string> listOfLinkStatuses, bool onlyOpenDocumentLines, int? docEntryBookingDocument, string baseTypeBookingDocument, DbTool dbTool)
		{
			// Passes null for the one remaining argument and otherwise forwards every value
			// unchanged.
			return GetQueryGetLinkedDocumentSerialNumberKey(serialKey, serialNumbers, itriKey, baseType, baseEntry, baseLine, inStock, tordeniaWarehouseCode, itemCode, ignoreType, ignoreEntry, ignoreLineNums, listOfLinkStatuses, onlyOpenDocumentLines, docEntryBookingDocument, baseTypeBookingDocument, null, dbTool);
		}
    }
}
