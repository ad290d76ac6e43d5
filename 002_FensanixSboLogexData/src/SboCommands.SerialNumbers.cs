/*
 * Builds SQL text for the add-on's serial number data: its serial rows (TORDENIA_SENU), the links
 * from serials to documents (TORDENIA_SNLD), the ERP's serials and serial stock (OSRN, OSRQ), pool
 * reservations and in-stock flags, plus a few shipping-type and document lookups. Every method
 * only returns command text, or a list of it for inserts, and the caller runs it and reads the
 * named result columns. Two styles are mixed: the fluent DbQueryBuilder taken from dbTool, and
 * plain StringBuilder text escaped through SqlCommandHelper. Several public overloads funnel into
 * one full method each. The shared helpers AppendSerialNumberLinkBaseFilter and
 * AppendSAPSerialNumbersInStockForWhsTransferRequestLine must be called at the exact point where
 * their WHERE or FROM text belongs.
 */
using System;
using System.Text;
using System.Collections.Generic;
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
        /// Lists each distinct shipping setup used by the pick lists of one wave. The shipping type
        /// is resolved through two routes: from the proposal line's sales order line (alias OSHP1),
        /// or otherwise from its invoice line (alias OSHP2). The route's IsPOD flag is added to
        /// each row. Because of DISTINCT, a wave whose lines use different shipping types returns
        /// several rows, and the caller gets one row per combination.
        /// </summary>
        public static string GetQueryGetShippingTypeForWave(int waveKey, DbTool dbTool)
        {
            var queryBuilder = dbTool.GetQueryBuilder(false);

            queryBuilder.Append("SELECT DISTINCT ");
            // COALESCE prefers the order route (OSHP1) over the invoice route (OSHP2). The flag
            // becomes 'N' when neither join found a shipping type, so the two flag columns are
            // never null.
            queryBuilder.AppendFormat(" COALESCE( {0}, {1}, 'N' ) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "U_TORDENIA_AUSH"),
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "U_TORDENIA_AUSH"),
                SqlCommandHelper.EscapeColumnName("U_TORDENIA_AUSH"));
            
            queryBuilder.AppendFormat(", COALESCE( {0}, {1}, 'N' ) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "U_TORDENIA_AUIN"),
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "U_TORDENIA_AUIN"),
                SqlCommandHelper.EscapeColumnName("U_TORDENIA_AUIN"));
            // The IFNULL columns and the POD column are written while this builder flag is on. It
            // is switched off again before FROM, so the On and Off calls must stay paired around
            // exactly these columns.
            queryBuilder.Flags(QBF.TranslateIfNullOn);
            
            // Unlike the two flags, the transport code and name have no default. They are null
            // when neither OSHP join matched.
            queryBuilder.AppendFormat(", IFNULL( {0}, {1}) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "TrnspCode"),
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "TrnspCode"),
                SqlCommandHelper.EscapeColumnName("TrnspCode"));
            
            queryBuilder.AppendFormat(", IFNULL( {0}, {1}) AS {2} ",
                SqlCommandHelper.EscapeTableColumnName("OSHP1", "TrnspName"),
                SqlCommandHelper.EscapeTableColumnName("OSHP2", "TrnspName"),
                SqlCommandHelper.EscapeColumnName("TrnspName"));
            // AddTableColumnName writes only the column, so the separator before IsPOD has to be
            // appended by hand.
            queryBuilder.Append(", ");
            
            // TORDENIA_RTHE is left joined on the pick list header's RouteKey, so IsPOD is null
            // for pick lists that have no matching route row.
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_RTHE", "IsPOD");
            queryBuilder.Flags(QBF.TranslateIfNullOff);

            // The base rows are pick list lines (TORDENIA_PLLI). Inner joins keep only lines that
            // have both a header and a proposal line.
            queryBuilder.Append(" FROM ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLLI"));
            queryBuilder.Append(" INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLHE"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLLI", "DocEntry");
            // The proposal line is found through the pick list line's BaseEntry and BaseLine. The
            // join counts only when the line's BaseType is the text TORDENIA_PLPH.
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
            // AsString turns the table name into a value for comparison with the BaseType column,
            // rather than an escaped identifier.
            queryBuilder.Append(" = " + queryBuilder.AsString("TORDENIA_PLPH"));
            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_RTHE"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_RTHE", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "RouteKey");
            // RDR1 matches only when the proposal line's BaseType equals the row's ObjType. For
            // any other base object all RDR1 and ORDR columns stay null, and OSHP1 finds nothing.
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
            // OSHP is joined twice. The aliases OSHP1 and OSHP2 keep the order route and the
            // invoice route apart, and the SELECT list above depends on exactly these alias names.
            queryBuilder.AppendFormat(" {0} ON ", SqlCommandHelper.EscapeTableName("OSHP1"));
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OSHP1", "TrnspCode");
            queryBuilder.Append(" = ");
            // The line's TrnsCode is used unless it equals -1, in which case the header's
            // TrnspCode is used. Example: RDR1.TrnsCode 3 joins OSHP1 on 3; RDR1.TrnsCode -1 with
            // ORDR.TrnspCode 5 joins OSHP1 on 5.
            queryBuilder.AppendFormat("CASE WHEN {0} = {1} THEN {2} ELSE {0} END",
                SqlCommandHelper.EscapeTableColumnName("RDR1", "TrnsCode"),
                SqlCommandHelper.FormatAndEscapeColumnValue(-1, dbTool.CultureInfo),
                SqlCommandHelper.EscapeTableColumnName("ORDR", "TrnspCode"));
            // The invoice route mirrors the order route: INV1 matches only when its ObjType equals
            // the proposal line's BaseType, and the same -1 fallback to OINV.TrnspCode picks the
            // OSHP2 row.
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
            queryBuilder.AppendFormat("CASE WHEN {0} = {1} THEN {2} ELSE {0} END",
                SqlCommandHelper.EscapeTableColumnName("INV1", "TrnsCode"),
                SqlCommandHelper.FormatAndEscapeColumnValue(-1, dbTool.CultureInfo),
                SqlCommandHelper.EscapeTableColumnName("OINV", "TrnspCode"));
            // Only pick list headers of the given wave are read. waveKey is an int and is appended
            // directly as digits.
            queryBuilder.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "TORDENIA_PLHE", "WaveKey");
            queryBuilder.Append(" = " + waveKey);
            
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Returns the keys of delivery-to-pick-list links (TORDENIA_DLPL) whose pick list line is
        /// still open ('O') and whose move line takes goods to the given LUID, either as its
        /// destination or as its master LUID. No rows means no open pick list line has moved goods
        /// onto that LUID.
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
            // The builder's lock hint is placed right after the move line table name and before
            // ON, where a table hint has to stand.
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
            // The parentheses keep the two LUID alternatives together. Without them AND binds
            // tighter than OR, and a master-LUID match would pass even when the line is not open.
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
        /// Reads the document number of one purchase order by its entry. Zero rows come back when
        /// the entry does not exist. The value is formatted with the given database culture.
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
        /// Lists each distinct shipping setup of one sales delivery. OSHP1 is matched on each
        /// delivery line's TrnsCode and OSHP2 on the header's TrnspCode, so a line-level shipping
        /// type wins over the header's. There is no -1 fallback here, unlike the wave query.
        /// </summary>
        public static string GetQueryGetShippingTypeForSalesDelivery(int docEntry, DbTool dbTool)
        {
            var queryBuilder = dbTool.GetQueryBuilder(false);
            queryBuilder.Append("SELECT DISTINCT ");
            // The function name comes from the builder's IFNULL text. The nested calls give the
            // flag the line value, else the header value, else 'N'.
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
            
            // DLN1 is inner joined, so a delivery without lines returns no row at all.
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
            // docEntry is an int and is appended directly as digits.
            queryBuilder.Append(" = " + docEntry);
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Reads the Template of the RDOC row whose DocCode equals code, formatted with the
        /// database culture. Zero rows come back when no such code exists.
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

        /// <summary>
        /// Wraps the single number in a one-item collection and forces forceSpecificItri to true.
        /// As a result, a null itriKey here adds ItriKey IS NULL instead of leaving the batch key
        /// open.
        /// </summary>
        public static string GetQueryGetSerialNumberKey(string itemCode, string serialNumber, int? itriKey, DateTime? bestBeforeDate, bool? inStock, int? luid, DbTool dbTool)
        {
            SerialNumberInfo serial = new SerialNumberInfo();
            serial.SerialNumber = serialNumber;
            return GetQueryGetSerialNumberKey(itemCode, new Collection<Data.DataObjects.SerialNumberInfo>() { serial }, itriKey, true, bestBeforeDate, inStock, luid, dbTool);
        }

        public static string GetQueryGetSerialNumberKey(string itemCode, Collection<SerialNumberInfo> serialNumbers, int? itriKey, bool forceSpecificItri, bool? inStock, int? luid, DbTool dbTool)
        {
            // Same as the overload below with no best-before date, so TORDENIA_ITRI is not joined.
            return GetQueryGetSerialNumberKey(itemCode, serialNumbers, itriKey, forceSpecificItri, null, inStock, luid, dbTool);
        }

        /// <summary>
        /// Returns the add-on's serials of one item (key, number, and the ERP's SysNumber when OSRN
        /// knows the number), filtered by whichever optional arguments are set. Each nullable
        /// argument left null adds no condition, except itriKey together with forceSpecificItri.
        /// </summary>
        public static string GetQueryGetSerialNumberKey(string itemCode, Collection<SerialNumberInfo> serialNumbers, int? itriKey, bool forceSpecificItri, DateTime? bestBeforeDate, bool? inStock, int? luid, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);

            // If_ with EndIf_ writes the TORDENIA_ITRI join only when a best-before date is given.
            // The date filter further down refers to that table, so the two conditions must stay
            // in step.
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

            // A null or empty collection adds no serial filter, so every serial of the item that
            // passes the other filters is returned.
            if (serialNumbers != null && serialNumbers.Count > 0)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "SerialNumber").Append(" IN (");
                // divider starts empty so the first value gets no leading comma. Example: numbers
                // A, null, B give IN ('A', 'B'), because null or empty entries are skipped.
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

            // Three cases. Example: itriKey 7 gives ItriKey = 7. A null itriKey with
            // forceSpecificItri set gives ItriKey IS NULL, so only serials without a batch key
            // match. A null itriKey without the flag adds nothing.
            if (itriKey.HasValue)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "ItriKey").Eq.AppendConstantValues(itriKey.Value);
            }
            else if (forceSpecificItri)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "ItriKey").Append(" IS NULL");
            }

            // This filter depends on the TORDENIA_ITRI join added above under the same HasValue
            // check. A serial without a batch row has a null date and never matches.
            if (bestBeforeDate.HasValue)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate").Eq.AppendConstantValues(bestBeforeDate.Value);
            }

            // The bool is stored as 'Y' or 'N' in InStock. A null inStock means serials both in
            // and out of stock are returned.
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

		/// <summary>
		/// Wraps the single number in a one-item collection. It passes no link statuses, no
		/// open-line restriction and no booking document, then goes through the middle overload.
		/// </summary>
		public static string GetQueryGetLinkedDocumentSerialNumberKey(int? serialKey, string serialNumber, int? itriKey, string baseType, int? baseEntry, int? baseLine, bool? inStock, string tordeniaWarehouseCode, string itemCode, string ignoreType, int? ignoreEntry, Collection<int> ignoreLineNums, DbTool dbTool)
		{
			return GetQueryGetLinkedDocumentSerialNumberKey(serialKey, new Collection<string>() { serialNumber }, itriKey, baseType, baseEntry, baseLine, inStock, tordeniaWarehouseCode, itemCode, ignoreType, ignoreEntry, ignoreLineNums, null, false, null, null, dbTool);
		}

		/// <summary>
		/// Adds a null quality status code, so the full method writes no inventory EXISTS filter.
		/// </summary>
		public static string GetQueryGetLinkedDocumentSerialNumberKey(int? serialKey, Collection<string> serialNumbers, int? itriKey, string baseType, int? baseEntry, int? baseLine, bool? inStock, string tordeniaWarehouseCode, string itemCode, string ignoreType, int? ignoreEntry, Collection<int> ignoreLineNums, Collection<string> listOfLinkStatuses, bool onlyOpenDocumentLines, int? docEntryBookingDocument, string baseTypeBookingDocument, DbTool dbTool)
		{
			return GetQueryGetLinkedDocumentSerialNumberKey(serialKey, serialNumbers, itriKey, baseType, baseEntry, baseLine, inStock, tordeniaWarehouseCode, itemCode, ignoreType, ignoreEntry, ignoreLineNums, listOfLinkStatuses, onlyOpenDocumentLines, docEntryBookingDocument, baseTypeBookingDocument, null, dbTool);
		}

        /// <summary>
        /// Header table of a document type: the ERP's own tables by object type, and the add-on's
        /// documents under their own table name. Unknown types give null.
        /// </summary>
        private static string GetDocumentHeaderTable(string objectType)
        {
            // Example: "17" gives ORDR and "1250000001" gives OWTQ. "TORDENIA_PLHE" is returned
            // unchanged because of the ordinal, case-sensitive prefix check. "99", "tordenia_x" or
            // null give null, because the switch sends null to default and the null check there
            // rejects it.
            switch (objectType)
            {
                case "13": return "OINV";
                case "15": return "ODLN";
                case "17": return "ORDR";
                case "20": return "OPDN";
                case "22": return "OPOR";
                case "67": return "OWTR";
                case "202": return "OWOR";
                case "1250000001": return "OWTQ";
                default: return objectType != null && objectType.StartsWith("TORDENIA_", StringComparison.Ordinal) ? objectType : null;
            }
        }

        /// <summary>
        /// Lists the serial number links (TORDENIA_SNLD) with their serial, batch and document
        /// number. Each filter is added only when its argument is given. The ignore arguments leave
        /// out the links of one document (or of its given lines). A booking document of the same
        /// type as baseType is left out too; of another type (an undo) it is the only one kept.
        /// </summary>
        public static string GetQueryGetLinkedDocumentSerialNumberKey(int? serialKey, Collection<string> serialNumbers, int? itriKey, string baseType, int? baseEntry, int? baseLine, bool? inStock, string tordeniaWarehouseCode, string itemCode, string ignoreType, int? ignoreEntry, Collection<int> ignoreLineNums, Collection<string> listOfLinkStatuses, bool onlyOpenDocumentLines, int? docEntryBookingDocument, string baseTypeBookingDocument, string qualityStatusCode, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // The same headerTable decides both the DocNum column and the header join below. A
            // null baseType always gives null here, so links of mixed types are listed without a
            // header join.
            string headerTable = GetDocumentHeaderTable(baseType);

            qb.Select
                .EscTableColumnName("TORDENIA_SNLD", "InternalKey").Comma
                .EscTableColumnName("TORDENIA_SNLD", "SerialKey").Comma
                .EscTableColumnName("TORDENIA_SNLD", "BaseType").Comma
                .EscTableColumnName("TORDENIA_SNLD", "BaseEntry").Comma
                .EscTableColumnName("TORDENIA_SNLD", "BaseLine").Comma
                .EscTableColumnName("TORDENIA_SENU", "SerialNumber").Comma
                .EscTableColumnName("TORDENIA_SENU", "ItemCode").Comma
                .EscTableColumnName("TORDENIA_SENU", "ItriKey").Comma
                .EscTableColumnName("TORDENIA_SENU", "LUID").Comma
                .EscTableColumnName("TORDENIA_SENU", "Information1").Comma
                .EscTableColumnName("TORDENIA_SENU", "Information2").Comma
                .EscTableColumnName("TORDENIA_ITRI", "BatchNumber").Comma
                .EscTableColumnName("TORDENIA_ITRI", "InternalBatchNumber").Comma
                .EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate").Comma
                .EscTableColumnName("OSRN", "SysNumber").Append(", ");
            // Without a known header table the entry stands in for the document number.
            if (headerTable != null)
            {
                // A DocNum taken from the header table needs the LEFT JOIN on that table further
                // down, which is guarded by the same headerTable check.
                qb.EscTableColumnName(headerTable, "DocNum").As.EscColumnName("DocNum");
            }
            else
            {
                qb.EscTableColumnName("TORDENIA_SNLD", "BaseEntry").As.EscColumnName("DocNum");
            }

            // The inner join on TORDENIA_SENU drops links whose serial row is missing. The left
            // joins keep serials that have no batch row or no ERP record, with null batch columns
            // or a null SysNumber.
            qb.CRLF.From.EscTableName("TORDENIA_SNLD")
              .CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_SENU").On.EscTableColumnName("TORDENIA_SENU", "InternalKey").Eq.EscTableColumnName("TORDENIA_SNLD", "SerialKey")
              .CRLF.LeftJoin.EscTableName("TORDENIA_ITRI").On.EscTableColumnName("TORDENIA_ITRI", "InternalKey").Eq.EscTableColumnName("TORDENIA_SENU", "ItriKey")
              .CRLF.LeftJoin.EscTableName("OSRN").On.EscTableColumnName("OSRN", "ItemCode").Eq.EscTableColumnName("TORDENIA_SENU", "ItemCode")
                .And.EscTableColumnName("OSRN", "DistNumber").Eq.EscTableColumnName("TORDENIA_SENU", "SerialNumber");
            if (headerTable != null)
            {
                // The header is matched only by DocEntry = BaseEntry. Only the BaseType filter
                // below ties it to this document type, and that filter is always written when
                // headerTable is set, because a non-empty baseType is required for that.
                qb.CRLF.LeftJoin.EscTableName(headerTable).On.EscTableColumnName(headerTable, "DocEntry").Eq.EscTableColumnName("TORDENIA_SNLD", "BaseEntry");
            }

            // 1 = 1 lets every filter below start with AND.
            qb.CRLF.Where.Append("1 = 1");
            // Each filter below is written only when its argument is given. A call with every
            // filter left empty therefore lists all links in the table.
            if (serialKey.HasValue)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SNLD", "SerialKey").Eq.AppendConstantValues(serialKey.Value);
            }
            if (serialNumbers != null && serialNumbers.Count > 0)
            {
                // The serial numbers go into one IN list through AppendConstantValues, which
                // formats the whole collection.
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "SerialNumber").In.Append(" ( ").AppendConstantValues(serialNumbers).Append(" ) ");
            }
            if (itriKey.HasValue)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "ItriKey").Eq.AppendConstantValues(itriKey.Value);
            }
            if (!string.IsNullOrEmpty(baseType))
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SNLD", "BaseType").Eq.AppendConstantValues(baseType);
            }
            if (baseEntry.HasValue)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SNLD", "BaseEntry").Eq.AppendConstantValues(baseEntry.Value);
            }
            if (baseLine.HasValue)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SNLD", "BaseLine").Eq.AppendConstantValues(baseLine.Value);
            }
            if (inStock.HasValue)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "InStock").Eq.AppendConstantValues(inStock.Value ? "Y" : "N");
            }
            if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode);
            }
            if (!string.IsNullOrEmpty(itemCode))
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SENU", "ItemCode").Eq.AppendConstantValues(itemCode);
            }
            if (!string.IsNullOrEmpty(ignoreType) && ignoreEntry.HasValue)
            {
                qb.CRLF.And.Not.Append(" ( ").EscTableColumnName("TORDENIA_SNLD", "BaseType").Eq.AppendConstantValues(ignoreType)
                    .And.EscTableColumnName("TORDENIA_SNLD", "BaseEntry").Eq.AppendConstantValues(ignoreEntry.Value);
                if (ignoreLineNums != null && ignoreLineNums.Count > 0)
                {
                    qb.And.EscTableColumnName("TORDENIA_SNLD", "BaseLine").In.Append(" ( ").AppendConstantValues(ignoreLineNums).Append(" ) ");
                }
                // The closing parenthesis comes after the optional line filter, so the whole
                // excluded document or line set stays inside the NOT.
                qb.Append(" ) ");
            }
            // The link statuses form an IN list. A null or empty list keeps links of every status.
            if (listOfLinkStatuses != null && listOfLinkStatuses.Count > 0)
            {
                qb.CRLF.And.EscTableColumnName("TORDENIA_SNLD", "LinkStatus").In.Append(" ( ").AppendConstantValues(listOfLinkStatuses).Append(" ) ");
            }
            // The open-document check needs the header table. For types that
            // GetDocumentHeaderTable does not know, onlyOpenDocumentLines adds nothing.
            if (onlyOpenDocumentLines && headerTable != null)
            {
                qb.CRLF.And.EscTableColumnName(headerTable, "DocStatus").Eq.AppendConstantValues("O");
            }
            if (docEntryBookingDocument.HasValue)
            {
                // The comparison uses string equality. Example: baseType "17" with booking type
                // "17" and entry 12 gives BaseEntry <> 12. Booking type "15" gives BaseEntry = 12.
                // Two null types also count as equal and give <>.
                qb.CRLF.And.EscTableColumnName("TORDENIA_SNLD", "BaseEntry").Append(baseTypeBookingDocument == baseType ? " <> " : " = ").AppendConstantValues(docEntryBookingDocument.Value);
            }
            // Inside the EXISTS, the batch key and the LUID are compared through IFNULL with 0. A
            // serial with no batch key or no LUID therefore matches inventory rows that also have
            // none, which a plain = on nulls would never do.
            if (!string.IsNullOrEmpty(qualityStatusCode))
            {
                // The serial's quality status is that of the inventory row holding its batch and LUID.
                qb.CRLF.And.Append("EXISTS ( ").Select.EscTableColumnName("TORDENIA_INVT", "InternalKey").From.EscTableName("TORDENIA_INVT")
                    .Where.EscTableColumnName("TORDENIA_INVT", "ItemCode").Eq.EscTableColumnName("TORDENIA_SENU", "ItemCode")
                    .And.Append("IFNULL(").EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey").Append(", 0) = IFNULL(").EscTableColumnName("TORDENIA_SENU", "ItriKey").Append(", 0)")
                    .And.Append("IFNULL(").EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Append(", 0) = IFNULL(").EscTableColumnName("TORDENIA_SENU", "LUID").Append(", 0)")
                    .And.EscTableColumnName("TORDENIA_INVT", "QualityStatusCode").Eq.AppendConstantValues(qualityStatusCode).Append(" ) ");
            }

            return qb.ToString();
        }

        /// <summary>
        /// Condition only, without WHERE, on the link table's own columns for
        /// GetBOsByWhereClause. An empty status list adds no status filter.
        /// </summary>
        public static string GetWhereClauseGetLinkedDocumentSerialNumberObject(string baseType, int baseEntry, int? baseLine, Collection<string> linkStatuses, CultureInfo cultureDatabase)
        {
            // The columns have no table prefix. The result reads like BaseType = <formatted
            // baseType> AND BaseEntry = 7, followed by AND BaseLine = 2 when a line is given.
            // baseEntry and baseLine are ints appended as digits.
            var sb = new StringBuilder();
            sb.AppendFormat("{0} = {1}", SqlCommandHelper.EscapeColumnName("BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue(baseType, cultureDatabase));
            sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeColumnName("BaseEntry"), baseEntry);
            if (baseLine.HasValue)
            {
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeColumnName("BaseLine"), baseLine.Value);
            }
            if (linkStatuses != null && linkStatuses.Count > 0)
            {
                // FormatAndEscapeColumnValue formats the whole status collection for the IN list.
                sb.AppendFormat(" AND {0} IN ( {1} )", SqlCommandHelper.EscapeColumnName("LinkStatus"), SqlCommandHelper.FormatAndEscapeColumnValue(linkStatuses, cultureDatabase));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Appends the link table's base document filter; a null entry or line is no filter.
        /// </summary>
        private static void AppendSerialNumberLinkBaseFilter(StringBuilder sb, string baseType, int? baseEntry, int? baseLine, CultureInfo cultureDatabase)
        {
            // Always starts the WHERE clause with the BaseType condition, so callers must append
            // it after FROM and the joins, and any later conditions must start with AND. Example:
            // entry 7 with no line gives WHERE BaseType = ... AND BaseEntry = 7. With neither
            // given, every link of the type matches.
            sb.AppendFormat(" WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue(baseType, cultureDatabase));
            if (baseEntry.HasValue)
            {
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "BaseEntry"), baseEntry.Value);
            }
            if (baseLine.HasValue)
            {
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "BaseLine"), baseLine.Value);
            }
        }

        /// <summary>
        /// Deletes whatever the base filter matches. A null entry widens the delete to all links of
        /// baseType, and a null line widens it to all lines of the entry.
        /// </summary>
        public static string GetQueryDeleteSerialNumberLinkToDocument(string baseType, int? baseEntry, int? baseLine, CultureInfo cultureDatabase)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("DELETE FROM {0}", SqlCommandHelper.EscapeTableName("TORDENIA_SNLD"));
            AppendSerialNumberLinkBaseFilter(sb, baseType, baseEntry, baseLine, cultureDatabase);
            return sb.ToString();
        }

        /// <summary>
        /// Sets the links of the document to the closed status 'C' and records the user.
        /// </summary>
        public static string GetQueryCloseSerialNumberLinkToDocument(string baseType, int? baseEntry, int? baseLine, CultureInfo cultureDatabase, int userSign)
        {
            // userSign is an int placed directly in the SET list. The filter scope follows the
            // same null rules as the delete above, so null entry and line close every link of the
            // type.
            var sb = new StringBuilder();
            sb.AppendFormat("UPDATE {0} SET {1} = {2}, {3} = {4}", SqlCommandHelper.EscapeTableName("TORDENIA_SNLD"),
                SqlCommandHelper.EscapeColumnName("LinkStatus"), SqlCommandHelper.FormatAndEscapeColumnValue("C", cultureDatabase),
                SqlCommandHelper.EscapeColumnName("UserSign"), userSign);
            AppendSerialNumberLinkBaseFilter(sb, baseType, baseEntry, baseLine, cultureDatabase);
            return sb.ToString();
        }

        /// <summary>
        /// Serials linked to the pick lists whose lines were delivered on the given delivery notes
        /// (TORDENIA_DLPL), with their serial key.
        /// </summary>
        public static string GetQueryGetSerialNumbersLinkedToPickListForDelivery(Collection<int> salesDeliveryDocEntries, CultureInfo cultureDatabase)
        {
            // Links of type TORDENIA_PLHE are matched to delivered pick list lines by BaseEntry =
            // PickListLineDocEntry. A pick list with several delivered lines joins one link to
            // many DLPL rows, and DISTINCT collapses these back to one row per serial.
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT DISTINCT {0} AS {1}, {2} AS {3}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "SerialNumber"), SqlCommandHelper.EscapeColumnName("SerialNumber"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "InternalKey"), SqlCommandHelper.EscapeColumnName("InternalKey"));
            sb.AppendFormat(" FROM {0}", SqlCommandHelper.EscapeTableName("TORDENIA_SNLD"));
            sb.AppendFormat("\r\n INNER JOIN {0} ON {1} = {2}", SqlCommandHelper.EscapeTableName("TORDENIA_SENU"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "InternalKey"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "SerialKey"));
            sb.AppendFormat("\r\n INNER JOIN {0} ON {1} = {2}", SqlCommandHelper.EscapeTableName("TORDENIA_DLPL"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_DLPL", "PickListLineDocEntry"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "BaseEntry"));
            sb.AppendFormat("\r\n WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue("TORDENIA_PLHE", cultureDatabase));
            // string.Join writes the int entries as a plain list. Example: {101, 102} gives
            // DeliveryDocEntry IN ( 101, 102 ).
            sb.AppendFormat(" AND {0} IN ( {1} )", SqlCommandHelper.EscapeTableColumnName("TORDENIA_DLPL", "DeliveryDocEntry"), string.Join(", ", salesDeliveryDocEntries));
            return sb.ToString();
        }

        /// <summary>
        /// Count of links already made to one sales order line (as InternalKey) with the line's
        /// open quantity.
        /// </summary>
        public static string GetSerialNumbersLinkCountForSalesOrder(int? baseEntry, int? baseLine, CultureInfo cultureDatabase)
        {
            // A correlated subquery counts the links of type "17" that point at the selected RDR1
            // line. Example: OpenQty 5 with 3 links gives InternalKey 3 and OpenQty 5. When the
            // line does not exist, no row is returned at all.
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT {0} AS {1}, {2} AS {3}", "(SELECT COUNT(*) FROM " + SqlCommandHelper.EscapeTableName("TORDENIA_SNLD") +
                " WHERE " + SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "BaseType") + " = " + SqlCommandHelper.FormatAndEscapeColumnValue("17", cultureDatabase) +
                " AND " + SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "BaseEntry") + " = " + SqlCommandHelper.EscapeTableColumnName("RDR1", "DocEntry") +
                " AND " + SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "BaseLine") + " = " + SqlCommandHelper.EscapeTableColumnName("RDR1", "LineNum") + ")",
                SqlCommandHelper.EscapeColumnName("InternalKey"), SqlCommandHelper.EscapeTableColumnName("RDR1", "OpenQty"), SqlCommandHelper.EscapeColumnName("OpenQty"));
            sb.AppendFormat(" FROM {0}", SqlCommandHelper.EscapeTableName("RDR1"));
            sb.AppendFormat(" WHERE {0} = {1} AND {2} = {3}", SqlCommandHelper.EscapeTableColumnName("RDR1", "DocEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(baseEntry, cultureDatabase),
                SqlCommandHelper.EscapeTableColumnName("RDR1", "LineNum"), SqlCommandHelper.FormatAndEscapeColumnValue(baseLine, cultureDatabase));
            return sb.ToString();
        }

        /// <summary>
        /// Count of links already made to one line of an ERP document (as InternalKey) with the
        /// line's Quantity, or its OpenQty when useOpenQuantity is set. onlyOpenLines keeps open
        /// lines only. The object type of the links is taken from the line table's ObjType.
        /// </summary>
        public static string GetSerialNumbersLinkCountForSAPDocument(int? baseEntry, int? baseLine, bool useOpenQuantity, bool onlyOpenLines, string lineTable, CultureInfo cultureDatabase)
        {
            // lineTable is used both as the FROM table and inside the count. The links' BaseType
            // is compared with that line's own ObjType column, so the same text works for any line
            // table that has ObjType, DocEntry and LineNum. Example: "DLN1" without
            // useOpenQuantity returns InternalKey (the count) and Quantity.
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT {0} AS {1}, {2} AS {3}", "(SELECT COUNT(*) FROM " + SqlCommandHelper.EscapeTableName("TORDENIA_SNLD") +
                " WHERE " + SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "BaseType") + " = " + SqlCommandHelper.EscapeTableColumnName(lineTable, "ObjType") +
                " AND " + SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "BaseEntry") + " = " + SqlCommandHelper.EscapeTableColumnName(lineTable, "DocEntry") +
                " AND " + SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "BaseLine") + " = " + SqlCommandHelper.EscapeTableColumnName(lineTable, "LineNum") + ")",
                SqlCommandHelper.EscapeColumnName("InternalKey"), SqlCommandHelper.EscapeTableColumnName(lineTable, useOpenQuantity ? "OpenQty" : "Quantity"), SqlCommandHelper.EscapeColumnName(useOpenQuantity ? "OpenQty" : "Quantity"));
            sb.AppendFormat(" FROM {0}", SqlCommandHelper.EscapeTableName(lineTable));
            sb.AppendFormat(" WHERE {0} = {1} AND {2} = {3}", SqlCommandHelper.EscapeTableColumnName(lineTable, "DocEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(baseEntry, cultureDatabase),
                SqlCommandHelper.EscapeTableColumnName(lineTable, "LineNum"), SqlCommandHelper.FormatAndEscapeColumnValue(baseLine, cultureDatabase));
            // A closed line returns no row, not a row with a zero count, so the caller must handle
            // an empty result.
            if (onlyOpenLines)
            {
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName(lineTable, "LineStatus"), SqlCommandHelper.FormatAndEscapeColumnValue("O", cultureDatabase));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Serials linked to the sales order line whose batch (ItriKey) differs from that of the
        /// given serial.
        /// </summary>
        public static string GetSerialNumbersWithDifferentItriForSalesOrder(int? serialKey, int? baseEntry, int? baseLine, CultureInfo cultureDatabase)
        {
            // Returns serials linked to sales order lines (type "17") whose batch key differs from
            // that of serialKey. IFNULL with 0 on both sides makes a serial without a batch key
            // equal to a given serial that also has none.
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT {0} AS {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "SerialNumber"), SqlCommandHelper.EscapeColumnName("SerialNumber"));
            sb.AppendFormat(" FROM {0}", SqlCommandHelper.EscapeTableName("TORDENIA_SNLD"));
            sb.AppendFormat("\r\n INNER JOIN {0} ON {1} = {2}", SqlCommandHelper.EscapeTableName("TORDENIA_SENU"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "InternalKey"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "SerialKey"));
            AppendSerialNumberLinkBaseFilter(sb, "17", baseEntry, baseLine, cultureDatabase);
            // The subquery reads TORDENIA_SENU under the alias S, so its InternalKey filter does
            // not bind to the outer serial row. When serialKey is not found, the subquery gives
            // null, the <> is never true, and no rows return.
            sb.AppendFormat(" AND IFNULL({0}, 0) <> (SELECT IFNULL({1}, 0) FROM {2} {3} WHERE {4} = {5})",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "ItriKey"), SqlCommandHelper.EscapeTableColumnName("S", "ItriKey"),
                SqlCommandHelper.EscapeTableName("TORDENIA_SENU"), SqlCommandHelper.EscapeTableName("S"), SqlCommandHelper.EscapeTableColumnName("S", "InternalKey"), SqlCommandHelper.FormatAndEscapeColumnValue(serialKey, cultureDatabase));
            return sb.ToString();
        }

        /// <summary>
        /// Clears the LUID of the given serial numbers.
        /// </summary>
        public static string RemoveSerialsFromLuid(Collection<string> serialNumbers, DbTool dbTool)
        {
            // The WHERE filters on SerialNumber only, with no item filter, so the same number is
            // cleared for every item that has it.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Append("UPDATE ").EscTableName("TORDENIA_SENU").Append(" SET ").EscColumnName("LUID").Append(" = NULL")
              .CRLF.Where.EscColumnName("SerialNumber").In.Append(" ( ").AppendConstantValues(serialNumbers).Append(" ) ");
            return qb.ToString();
        }

        /// <summary>
        /// Serials linked to the sales document that are not also linked to a pick list proposal
        /// line of an open proposal, with the same columns as the linked serial list.
        /// </summary>
        public static string GeSalesSerialNumbersNotLinkedToProposal(int? serialKey, Collection<string> serialNumbers, int? itriKey, string baseType, int? baseEntry, int? baseLine, bool? inStock, string tordeniaWarehouseCode, string itemCode, CultureInfo cultureDatabase)
        {
            // Uses the same column names as the full linked serial list, except that SerialKey
            // comes from TORDENIA_SENU.InternalKey, and SysNumber and DocNum are absent. In the
            // NOT EXISTS subquery, the alias P reads a second copy of the link table, so
            // P.SerialKey can be tied to the outer link's SerialKey.
            var sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.AppendFormat("{0} AS {1}, ", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "InternalKey"), SqlCommandHelper.EscapeColumnName("InternalKey"));
            foreach (var column in new[] { "BaseType", "BaseEntry", "BaseLine" })
            {
                sb.AppendFormat("{0} AS {1}, ", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", column), SqlCommandHelper.EscapeColumnName(column));
            }
            sb.AppendFormat("{0} AS {1}, ", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "InternalKey"), SqlCommandHelper.EscapeColumnName("SerialKey"));
            foreach (var column in new[] { "SerialNumber", "ItemCode", "ItriKey", "LUID", "Information1", "Information2" })
            {
                sb.AppendFormat("{0} AS {1}, ", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", column), SqlCommandHelper.EscapeColumnName(column));
            }
            sb.AppendFormat("{0} AS {1}, ", SqlCommandHelper.EscapeTableColumnName("TORDENIA_ITRI", "BatchNumber"), SqlCommandHelper.EscapeColumnName("BatchNumber"));
            sb.AppendFormat("{0} AS {1}, ", SqlCommandHelper.EscapeTableColumnName("TORDENIA_ITRI", "InternalBatchNumber"), SqlCommandHelper.EscapeColumnName("InternalBatchNumber"));
            sb.AppendFormat("{0} AS {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_ITRI", "BestBeforeDate"), SqlCommandHelper.EscapeColumnName("BestBeforeDate"));
            sb.AppendFormat(" FROM {0}", SqlCommandHelper.EscapeTableName("TORDENIA_SNLD"));
            sb.AppendFormat("\r\n INNER JOIN {0} ON {1} = {2}", SqlCommandHelper.EscapeTableName("TORDENIA_SENU"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "InternalKey"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "SerialKey"));
            sb.AppendFormat("\r\n LEFT JOIN {0} ON {1} = {2}", SqlCommandHelper.EscapeTableName("TORDENIA_ITRI"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_ITRI", "InternalKey"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "ItriKey"));
            // The base filter writes the WHERE. Every optional filter after it therefore starts
            // with AND, and the NOT EXISTS condition is always appended last.
            AppendSerialNumberLinkBaseFilter(sb, baseType, baseEntry, baseLine, cultureDatabase);
            // serialKey and itriKey are ints appended as digits. Strings and the in-stock flag go
            // through FormatAndEscapeColumnValue.
            if (serialKey.HasValue)
            {
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "SerialKey"), serialKey.Value);
            }
            if (serialNumbers != null && serialNumbers.Count > 0)
            {
                sb.AppendFormat(" AND {0} IN ( {1} )", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "SerialNumber"), SqlCommandHelper.FormatAndEscapeColumnValue(serialNumbers, cultureDatabase));
            }
            if (itriKey.HasValue)
            {
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "ItriKey"), itriKey.Value);
            }
            if (inStock.HasValue)
            {
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "InStock"), SqlCommandHelper.FormatAndEscapeColumnValue(inStock.Value ? "Y" : "N", cultureDatabase));
            }
            if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "TordeniaWhsCode"), SqlCommandHelper.FormatAndEscapeColumnValue(tordeniaWarehouseCode, cultureDatabase));
            }
            if (!string.IsNullOrEmpty(itemCode))
            {
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_SENU", "ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, cultureDatabase));
            }
            // Links of the same serial to a proposal (TORDENIA_PLPH) that is still open.
            sb.AppendFormat("\r\n AND NOT EXISTS ( SELECT 1 FROM {0} {1} INNER JOIN {2} ON {3} = {4} AND {5} = {6} WHERE {7} = {8} AND {9} = {10} )",
                SqlCommandHelper.EscapeTableName("TORDENIA_SNLD"), SqlCommandHelper.EscapeTableName("P"), SqlCommandHelper.EscapeTableName("TORDENIA_PLPH"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLPH", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("P", "BaseEntry"),
                SqlCommandHelper.EscapeTableColumnName("P", "BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue("TORDENIA_PLPH", cultureDatabase),
                SqlCommandHelper.EscapeTableColumnName("P", "SerialKey"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "SerialKey"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLPH", "DocStatus"), SqlCommandHelper.FormatAndEscapeColumnValue("O", cultureDatabase));
            return sb.ToString();
        }
        /// <summary>
        /// The ERP's serial numbers (OSRN) of the item among the given numbers.
        /// </summary>
        public static string GetQueryGetExistingSAPSerialNumbers(string itemCode, List<string> serialNumbers, CultureInfo cultureDatabase, DbTool dbTool)
        {
            // Only the numbers the ERP holds for the item come back, so comparing the result with
            // serialNumbers shows which ones OSRN lacks.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Select.EscTableColumnName("OSRN", "DistNumber").From.EscTableName("OSRN")
              .CRLF.Where.EscTableColumnName("OSRN", "ItemCode").Eq.AppendConstantValues(itemCode)
              .CRLF.And.EscTableColumnName("OSRN", "DistNumber").In.Append(" ( ").AppendConstantValues(serialNumbers).Append(" ) ");
            return qb.ToString();
        }

        /// <summary>
        /// Stock quantity (OSRQ) of one ERP serial number of the item in one ERP warehouse.
        /// </summary>
        public static string GetQueryGetSAPSerialNumberStockQuantityInWarehouse(string itemCode, string serialNumber, string sboWarehouseCode, CultureInfo cultureDatabase, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // Zero rows mean the ERP has no such serial of the item, or no stock row for it in
            // that warehouse.
            qb.Select.EscTableColumnName("OSRQ", "Quantity").From.EscTableName("OSRN")
              .CRLF.Append(" INNER JOIN ").EscTableName("OSRQ").On.EscTableColumnName("OSRQ", "ItemCode").Eq.EscTableColumnName("OSRN", "ItemCode")
                .And.EscTableColumnName("OSRQ", "SysNumber").Eq.EscTableColumnName("OSRN", "SysNumber")
              .CRLF.Where.EscTableColumnName("OSRN", "ItemCode").Eq.AppendConstantValues(itemCode)
              .And.EscTableColumnName("OSRN", "DistNumber").Eq.AppendConstantValues(serialNumber)
              .And.EscTableColumnName("OSRQ", "WhsCode").Eq.AppendConstantValues(sboWarehouseCode);
            return qb.ToString();
        }

        /// <summary>
        /// Appends FROM and the joins for the ERP serials in stock (OSRQ) in the from-warehouse of
        /// one transfer request line, when that warehouse is not managed by the add-on. With a
        /// warehouse code, the from-warehouse must also be the ERP warehouse of that add-on
        /// warehouse. The caller adds the WHERE on the item.
        /// </summary>
        private static void AppendSAPSerialNumbersInStockForWhsTransferRequestLine(DbQueryBuilder qb, string tordeniaWarehouseCode, int docEntry, int lineNumber)
        {
            // Must be called right after the SELECT column list, since it writes FROM itself;
            // callers add their joins and WHERE afterwards. Quantity > 0 keeps only serials
            // actually in stock. The WTQ1 join pins OSRQ to the line's from-warehouse. IFNULL
            // turns a missing U_TORDENIA_IMBP into 'N', so only warehouses not flagged 'Y' remain.
            qb.CRLF.From.EscTableName("OSRN")
              .CRLF.Append(" INNER JOIN ").EscTableName("OSRQ").On.EscTableColumnName("OSRQ", "ItemCode").Eq.EscTableColumnName("OSRN", "ItemCode")
                .And.EscTableColumnName("OSRQ", "SysNumber").Eq.EscTableColumnName("OSRN", "SysNumber").And.EscTableColumnName("OSRQ", "Quantity").Append(" > 0")
              .CRLF.Append(" INNER JOIN ").EscTableName("WTQ1").On.EscTableColumnName("WTQ1", "FromWhsCod").Eq.EscTableColumnName("OSRQ", "WhsCode")
                .And.EscTableColumnName("WTQ1", "DocEntry").Eq.AppendConstantValues(docEntry).And.EscTableColumnName("WTQ1", "LineNum").Eq.AppendConstantValues(lineNumber)
              .CRLF.Append(" INNER JOIN ").EscTableName("OWHS").On.EscTableColumnName("OWHS", "WhsCode").Eq.EscTableColumnName("OSRQ", "WhsCode")
                .And.Append("IFNULL(").EscTableColumnName("OWHS", "U_TORDENIA_IMBP").Append(", 'N')").Append(" <> ").AppendConstantValues("Y");
            // Without a warehouse code the from-warehouse is not checked against any add-on
            // warehouse.
            if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                qb.CRLF.Append(" INNER JOIN ").EscTableName("TORDENIA_OSWH").On.EscTableColumnName("TORDENIA_OSWH", "SboWhsCode").Eq.EscTableColumnName("OSRQ", "WhsCode")
                  .And.EscTableColumnName("TORDENIA_OSWH", "Code").Eq.AppendConstantValues(tordeniaWarehouseCode);
            }
        }

        /// <summary>
        /// The given serials in stock in the from-warehouse of the transfer request line
        /// (DistNumber), each with the add-on's serial of the same number that is already in stock
        /// (SerialNumber, null when there is none).
        /// </summary>
        public static string GetSAPSerialNumbersFromStockInWhsNotManagedByTordeniaForWhsTransferRequest(Collection<string> serialNumbers, string itemCode, string tordeniaWarehouseCode, int docEntry, int lineNumber, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            // The select names TORDENIA_SENU, which is joined only after the helper has written
            // FROM, so the join must stay after that call.
            qb.Select.EscTableColumnName("OSRN", "DistNumber").Comma.EscTableColumnName("TORDENIA_SENU", "SerialNumber");
            AppendSAPSerialNumbersInStockForWhsTransferRequestLine(qb, tordeniaWarehouseCode, docEntry, lineNumber);
            // InStock = 'Y' sits in the ON clause, not in WHERE, so ERP serials stay in the result
            // even when no add-on serial in stock matches. Example: ERP serial A in stock, add-on
            // serial A with InStock 'N' gives A with a null SerialNumber.
            qb.CRLF.LeftJoin.EscTableName("TORDENIA_SENU").On.EscTableColumnName("TORDENIA_SENU", "ItemCode").Eq.EscTableColumnName("OSRN", "ItemCode")
                .And.EscTableColumnName("TORDENIA_SENU", "SerialNumber").Eq.EscTableColumnName("OSRN", "DistNumber").And.EscTableColumnName("TORDENIA_SENU", "InStock").Eq.AppendConstantValues("Y")
              .CRLF.Where.EscTableColumnName("OSRN", "ItemCode").Eq.AppendConstantValues(itemCode)
              .CRLF.And.EscTableColumnName("OSRN", "DistNumber").In.Append(" ( ").AppendConstantValues(serialNumbers).Append(" ) ");
            return qb.ToString();
        }

        /// <summary>
        /// Number of serials without a number in stock in the from-warehouse of the transfer
        /// request line.
        /// </summary>
        public static string GetNumberOfEmptySAPSerialNumbersFromStockInWhsNotManagedByTordeniaForWhsTransferRequest(string itemCode, int docEntry, int lineNumber, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Select.Append("COUNT(*)");
            // Passes a null warehouse code, so this count does not tie the from-warehouse to an
            // add-on warehouse.
            AppendSAPSerialNumbersInStockForWhsTransferRequestLine(qb, null, docEntry, lineNumber);
            // IFNULL with '' counts both null and empty ERP serial numbers as having no number.
            qb.CRLF.Where.EscTableColumnName("OSRN", "ItemCode").Eq.AppendConstantValues(itemCode).And.Append("IFNULL(").EscTableColumnName("OSRN", "DistNumber").Append(", '') = ''");
            return qb.ToString();
        }

        /// <summary>
        /// Number of the item's serials in stock at the add-on (from advance shipping notices)
        /// whose number the ERP does not know.
        /// </summary>
        public static string GetNumberOfASNSerialNumbersNotKnownBySAPFromStockInWhsNotManagedByTordeniaForWhsTransferRequest(string itemCode, DbTool dbTool)
        {
            // Counts in-stock add-on serials of the item that have a number but for which no OSRN
            // row with the same item and number exists. Serials with a null or empty number are
            // left out before the existence check.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Select.Append("COUNT(*)").From.EscTableName("TORDENIA_SENU")
              .CRLF.Where.EscTableColumnName("TORDENIA_SENU", "ItemCode").Eq.AppendConstantValues(itemCode)
              .And.EscTableColumnName("TORDENIA_SENU", "InStock").Eq.AppendConstantValues("Y")
              .And.Append("IFNULL(").EscTableColumnName("TORDENIA_SENU", "SerialNumber").Append(", '') <> ''")
              .CRLF.And.Not.Append("EXISTS ( ").Select.EscTableColumnName("OSRN", "SysNumber").From.EscTableName("OSRN")
                .Where.EscTableColumnName("OSRN", "ItemCode").Eq.EscTableColumnName("TORDENIA_SENU", "ItemCode")
                .And.EscTableColumnName("OSRN", "DistNumber").Eq.EscTableColumnName("TORDENIA_SENU", "SerialNumber").Append(" )");
            return qb.ToString();
        }

        /// <summary>
        /// The serials of a pool reserved for one document, oldest key first, or their number as
        /// Count when onlyCount is set.
        /// </summary>
        public static string GetQueryGetReservedSerialNumbers(bool onlyCount, string poolCode, string itemCode, string documentType, int docEntry, CultureInfo cultureDatabase, DbTool dbTool)
        {
            // Both branches share the WHERE below, so the count and the list always cover the same
            // serials. Example: pool P, item I, document type "17", entry 5 gives either Count or
            // the rows ordered by InternalKey.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            if (onlyCount)
            {
                qb.Select.Append("COUNT(*)").As.EscColumnName("Count").From.EscTableName("TORDENIA_SENU");
            }
            else
            {
                qb.Select.EscTableColumnName("TORDENIA_SENU", "InternalKey").Comma.EscTableColumnName("TORDENIA_SENU", "SerialNumber").Comma.EscTableColumnName("OSRN", "SysNumber")
                  .From.EscTableName("TORDENIA_SENU")
                  .CRLF.LeftJoin.EscTableName("OSRN").On.EscTableColumnName("OSRN", "ItemCode").Eq.EscTableColumnName("TORDENIA_SENU", "ItemCode")
                    .And.EscTableColumnName("OSRN", "DistNumber").Eq.EscTableColumnName("TORDENIA_SENU", "SerialNumber");
            }
            qb.CRLF.Where.EscTableColumnName("TORDENIA_SENU", "PoolCode").Eq.AppendConstantValues(poolCode)
              .And.EscTableColumnName("TORDENIA_SENU", "ItemCode").Eq.AppendConstantValues(itemCode)
              .And.EscTableColumnName("TORDENIA_SENU", "ReservationBaseType").Eq.AppendConstantValues(documentType)
              .And.EscTableColumnName("TORDENIA_SENU", "ReservationBaseEntry").Eq.AppendConstantValues(docEntry);
            // The ORDER BY is added only for the list. The count branch returns a single aggregate
            // row, where ordering would add nothing.
            if (!onlyCount)
            {
                qb.CRLF.Append(" ORDER BY ").EscTableColumnName("TORDENIA_SENU", "InternalKey");
            }
            return qb.ToString();
        }

        /// <summary>
        /// Number of serials in the pool, as Count.
        /// </summary>
        public static string GetQueryGetSerialNumberCount(string poolCode, CultureInfo cultureDatabase, DbTool dbTool)
        {
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Select.Append("COUNT(*)").As.EscColumnName("Count").From.EscTableName("TORDENIA_SENU")
              .CRLF.Where.EscTableColumnName("TORDENIA_SENU", "PoolCode").Eq.AppendConstantValues(poolCode);
            return qb.ToString();
        }

        /// <summary>
        /// Reserves the given number of free serials of the pool and item (lowest keys first) for
        /// one document.
        /// </summary>
        public static string GetQueryReserveSerialNumbersForDocument(int numberOfSerialNumbers, string poolCode, string itemCode, string documentType, int docEntry, int userSign, CultureInfo cultureDatabase, DbTool dbTool)
        {
            // The row cap is placed by server type. Other servers get UPDATE TOP (n) right after
            // UPDATE. HANA gets ORDER BY InternalKey LIMIT n at the end.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Append("UPDATE ");
            if (dbTool.DbServerType != DbServerType.HANA)
            {
                qb.Append("TOP (").AppendConstantValues(numberOfSerialNumbers).Append(") ");
            }
            // Only rows with ReservationBaseEntry IS NULL are updated, so serials already reserved
            // for any document are never moved to this one.
            qb.EscTableName("TORDENIA_SENU").Append(" SET ").EscColumnName("ReservationBaseType").Eq.AppendConstantValues(documentType).Comma
              .EscColumnName("ReservationBaseEntry").Eq.AppendConstantValues(docEntry).Comma.EscColumnName("UserSign").Eq.AppendConstantValues(userSign)
              .CRLF.Where.EscColumnName("PoolCode").Eq.AppendConstantValues(poolCode).And.EscColumnName("ItemCode").Eq.AppendConstantValues(itemCode)
              .And.EscColumnName("ReservationBaseEntry").IsNull.Append();
            if (dbTool.DbServerType == DbServerType.HANA)
            {
                qb.Append(" ORDER BY ").EscColumnName("InternalKey").Append(" LIMIT ").AppendConstantValues(numberOfSerialNumbers);
            }
            return qb.ToString();
        }

        /// <summary>
        /// One INSERT per block of up to 500 new serials. On HANA each statement returns the new
        /// keys with their serial numbers; on SQL Server QueryLatestSerialNumbers reads them back.
        /// </summary>
        public static List<string> InsertSerialNumberList(string itemCode, Collection<SerialNumberInfo> serialNumbers, int? itriKey, bool inStock, int userSign, int? luid, string tordeniaWarehouseCode, int? packedOnLuid, CultureInfo cultureDatabase, DbTool dbTool)
        {
            // Splits the serials into blocks of 500, one INSERT each. Example: 1200 serials give
            // starts 0, 500 and 1000, i.e. statements of 500, 500 and 200 rows. An empty
            // collection returns an empty list.
            var queries = new List<string>();
            for (int start = 0; start < serialNumbers.Count; start += 500)
            {
                DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
                qb.Append("INSERT INTO ").EscTableName("TORDENIA_SENU").Append(" ( ").EscColumnName("ItemCode").Comma.EscColumnName("SerialNumber").Comma.EscColumnName("ItriKey").Comma
                  .EscColumnName("InStock").Comma.EscColumnName("LUID").Comma.EscColumnName("TordeniaWhsCode").Comma.EscColumnName("PackedOnLuid").Comma
                  .EscColumnName("PoolCode").Comma.EscColumnName("Information1").Comma.EscColumnName("Information2").Comma.EscColumnName("UserSign").Append(" ) VALUES ");
                // The inner loop stops at the block end or at the last serial, whichever comes
                // first.
                for (int i = start; i < serialNumbers.Count && i < start + 500; i++)
                {
                    // Only the number, pool code and two information values come from each serial.
                    // Item, batch key, LUID, warehouse, packed-on LUID and user are the same for
                    // every row.
                    SerialNumberInfo serial = serialNumbers[i];
                    // The first row of each block gets no leading comma, and later rows get one.
                    qb.Append(i == start ? "\r\n ( " : ",\r\n ( ")
                      .Append(SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, cultureDatabase)).Comma
                      .Append(SqlCommandHelper.FormatAndEscapeColumnValue(serial.SerialNumber, cultureDatabase)).Comma
                      .Append(SqlCommandHelper.FormatAndEscapeColumnValue(itriKey, cultureDatabase)).Comma
                      .Append(SqlCommandHelper.FormatAndEscapeColumnValue(inStock ? "Y" : "N", cultureDatabase)).Comma
                      .Append(SqlCommandHelper.FormatAndEscapeColumnValue(luid, cultureDatabase)).Comma
                      // Only serials in stock are placed in a warehouse.
                      .Append(SqlCommandHelper.FormatAndEscapeColumnValue(inStock ? tordeniaWarehouseCode : null, cultureDatabase)).Comma
                      .Append(SqlCommandHelper.FormatAndEscapeColumnValue(packedOnLuid, cultureDatabase)).Comma
                      .Append(SqlCommandHelper.FormatAndEscapeColumnValue(serial.PoolCode, cultureDatabase)).Comma
                      .Append(SqlCommandHelper.FormatAndEscapeColumnValue(serial.Information1, cultureDatabase)).Comma
                      .Append(SqlCommandHelper.FormatAndEscapeColumnValue(serial.Information2, cultureDatabase)).Comma
                      .Append(SqlCommandHelper.FormatAndEscapeColumnValue(userSign, cultureDatabase)).Append(" )");
                }
                // Only on HANA is RETURNING added, so the statement yields the new keys and
                // numbers. Other servers get a plain INSERT.
                if (dbTool.DbServerType == DbServerType.HANA)
                {
                    qb.CRLF.Append(" RETURNING ").EscColumnName("InternalKey").Comma.EscColumnName("SerialNumber");
                }
                queries.Add(qb.ToString());
            }
            return queries;
        }

        /// <summary>
        /// The given number of serials with the highest keys, i.e. the last ones inserted.
        /// </summary>
        public static string QueryLatestSerialNumbers(int numberOfSerialNumbers, DbTool dbTool)
        {
            // The cap is placed by server type: TOP n after SELECT elsewhere, LIMIT n after the
            // ORDER BY on HANA. The result is ordered by InternalKey, highest key first.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Append("SELECT ");
            if (dbTool.DbServerType != DbServerType.HANA)
            {
                qb.Append("TOP ").AppendConstantValues(numberOfSerialNumbers).Append(" ");
            }
            qb.EscColumnName("InternalKey").Comma.EscColumnName("SerialNumber").From.EscTableName("TORDENIA_SENU").Append(" ORDER BY ").EscColumnName("InternalKey").Append(" DESC");
            if (dbTool.DbServerType == DbServerType.HANA)
            {
                qb.Append(" LIMIT ").AppendConstantValues(numberOfSerialNumbers);
            }
            return qb.ToString();
        }

        /// <summary>
        /// Which add-on warehouse moves need serial numbers (U_TORDENIA_ASER = 'Y').
        /// </summary>
        public static string GetQueryGetWarehouseSerialMove()
        {
            // Returns every row of @TORDENIA_WSMV with the three columns and no filter. The check
            // for 'Y' in U_TORDENIA_ASER is left to the caller.
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT {0}, {1}, {2} FROM {3}", SqlCommandHelper.EscapeColumnName("U_TORDENIA_FWHS"), SqlCommandHelper.EscapeColumnName("U_TORDENIA_TWHS"),
                SqlCommandHelper.EscapeColumnName("U_TORDENIA_ASER"), SqlCommandHelper.EscapeTableName("@TORDENIA_WSMV"));
            return sb.ToString();
        }

        /// <summary>
        /// Pool status of the given serials of the item: R when reserved for another document, F
        /// when not in the pool, A otherwise.
        /// </summary>
        public static string GetQueryCheckSerialNumberKeyIsReservedForAnotherDocument(string objectType, int? docEntry, Collection<string> serialNumbers, string itemCode, string poolCode, CultureInfo cultureDatabase)
        {
            // R is tested first: a reservation that is not for this document. Example: objectType
            // "17" and docEntry 5 give A for serials reserved by 17/5, and R for 17/6 or 15/5. A
            // null docEntry compares with -1. Serial numbers missing from TORDENIA_SENU produce no
            // row.
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT {0} AS {1}, CASE WHEN {2} IS NOT NULL AND NOT ( IFNULL({3}, '') = {4} AND {2} = IFNULL({5}, -1) ) THEN 'R'",
                SqlCommandHelper.EscapeColumnName("SerialNumber"), SqlCommandHelper.EscapeColumnName("SerialNumber"), SqlCommandHelper.EscapeColumnName("ReservationBaseEntry"),
                SqlCommandHelper.EscapeColumnName("ReservationBaseType"), SqlCommandHelper.FormatAndEscapeColumnValue(objectType ?? string.Empty, cultureDatabase), SqlCommandHelper.FormatAndEscapeColumnValue(docEntry, cultureDatabase));
            // Without a pool code the F case is not written, so an unreserved or own-reserved
            // serial is always A.
            if (!string.IsNullOrEmpty(poolCode))
            {
                sb.AppendFormat(" WHEN IFNULL({0}, '') <> {1} THEN 'F'", SqlCommandHelper.EscapeColumnName("PoolCode"), SqlCommandHelper.FormatAndEscapeColumnValue(poolCode, cultureDatabase));
            }
            sb.AppendFormat(" ELSE 'A' END AS {0} FROM {1}", SqlCommandHelper.EscapeColumnName("Status"), SqlCommandHelper.EscapeTableName("TORDENIA_SENU"));
            sb.AppendFormat(" WHERE {0} = {1} AND {2} IN ( {3} )", SqlCommandHelper.EscapeColumnName("ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, cultureDatabase),
                SqlCommandHelper.EscapeColumnName("SerialNumber"), SqlCommandHelper.FormatAndEscapeColumnValue(serialNumbers, cultureDatabase));
            return sb.ToString();
        }

        /// <summary>
        /// The given serials of the item in stock with another batch key. The flags keep only
        /// serials that have a key, and only compare when a new key is given.
        /// </summary>
        public static string GetQueryGetSerialNumberKeyWithDifferentItri(Collection<string> serialNumbers, int? itriKey, bool onlyIfSerialNumberKeyIsNotNull, bool onlyIfNewSerialNumberKeyIsNotNull, string itemCode, CultureInfo cultureDatabase)
        {
            return GetQueryGetSerialNumbersInStockWithOtherValue("ItriKey", itriKey, serialNumbers, onlyIfSerialNumberKeyIsNotNull, onlyIfNewSerialNumberKeyIsNotNull, itemCode, cultureDatabase);
        }

        /// <summary>
        /// The given serials of the item in stock on another LUID; see the batch key variant.
        /// </summary>
        public static string GetQueryGetSerialNumberKeyWithDifferentLUID(Collection<string> serialNumbers, int? itriKey, bool onlyIfSerialNumberKeyIsNotNull, bool onlyIfNewSerialNumberKeyIsNotNull, string itemCode, int? luid, CultureInfo cultureDatabase)
        {
            return GetQueryGetSerialNumbersInStockWithOtherValue("LUID", luid, serialNumbers, onlyIfSerialNumberKeyIsNotNull, onlyIfNewSerialNumberKeyIsNotNull, itemCode, cultureDatabase);
        }

        /// <summary>
        /// Lists in-stock serials of the item whose column differs from value. Example: column
        /// ItriKey and value 4 return rows with key 7, and also rows with a null key, because
        /// IFNULL turns that into -1. onlyIfCurrentIsNotNull drops the null ones. A null value
        /// compares with -1, so every row with a key is returned.
        /// </summary>
        private static string GetQueryGetSerialNumbersInStockWithOtherValue(string column, int? value, Collection<string> serialNumbers, bool onlyIfCurrentIsNotNull, bool onlyIfNewIsNotNull, string itemCode, CultureInfo cultureDatabase)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT {0} AS {1}, {2} AS {3} FROM {4}", SqlCommandHelper.EscapeColumnName("InternalKey"), SqlCommandHelper.EscapeColumnName("InternalKey"),
                SqlCommandHelper.EscapeColumnName("SerialNumber"), SqlCommandHelper.EscapeColumnName("SerialNumber"), SqlCommandHelper.EscapeTableName("TORDENIA_SENU"));
            sb.AppendFormat(" WHERE {0} = {1} AND {2} = {3} AND {4} IN ( {5} )", SqlCommandHelper.EscapeColumnName("ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, cultureDatabase),
                SqlCommandHelper.EscapeColumnName("InStock"), SqlCommandHelper.FormatAndEscapeColumnValue("Y", cultureDatabase),
                SqlCommandHelper.EscapeColumnName("SerialNumber"), SqlCommandHelper.FormatAndEscapeColumnValue(serialNumbers, cultureDatabase));
            // AND 1 = 0 makes the query return no rows when a new value is required but none was
            // given. The rest of the text stays valid SQL.
            if (onlyIfNewIsNotNull && !value.HasValue)
            {
                sb.Append(" AND 1 = 0");
            }
            if (onlyIfCurrentIsNotNull)
            {
                sb.AppendFormat(" AND {0} IS NOT NULL", SqlCommandHelper.EscapeColumnName(column));
            }
            sb.AppendFormat(" AND IFNULL({0}, -1) <> {1}", SqlCommandHelper.EscapeColumnName(column), value ?? -1);
            return sb.ToString();
        }

        /// <summary>
        /// Free serial slots of the item (stock quantity minus the serials in stock), for one batch
        /// key, warehouse or LUID when given.
        /// </summary>
        public static string GetQueryGetNumberOfSerialNumbersWithNoSerialNumber(string itemCode, string tordeniaWarehouseCode, int? itriKey, int? luid, DbTool dbTool)
        {
            // Computes IFNULL(inventory sum, 0) minus the count of in-stock serials, with the same
            // optional filters on both sides so they cover the same scope. Example: 10 units with
            // 7 serials in stock give 3. The result can be negative when more serials than units
            // are recorded.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Select.Append("( ").If_Null.Append("( ( ").Select.Append("SUM(").EscTableColumnName("TORDENIA_INVT", "Quantity").Append(")").From.EscTableName("TORDENIA_INVT");
            if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                // Inventory rows have no warehouse column here, so the warehouse is reached
                // through the storage location (TORDENIA_OSEL). Serials are filtered directly on
                // TordeniaWhsCode.
                qb.Append(" INNER JOIN ").EscTableName("TORDENIA_OSEL").On.EscTableColumnName("TORDENIA_OSEL", "Code").Eq.EscTableColumnName("TORDENIA_INVT", "StorLocCode")
                  .And.EscTableColumnName("TORDENIA_OSEL", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode);
            }
            qb.Where.EscTableColumnName("TORDENIA_INVT", "ItemCode").Eq.AppendConstantValues(itemCode);
            if (itriKey.HasValue)
            {
                qb.And.EscTableColumnName("TORDENIA_INVT", "ItemTransactionalInfoKey").Eq.AppendConstantValues(itriKey.Value);
            }
            if (luid.HasValue)
            {
                qb.And.EscTableColumnName("TORDENIA_INVT", "LogUnitIdentKey").Eq.AppendConstantValues(luid.Value);
            }
            // Closes the IFNULL around the sum and starts the subtracted serial count. The closing
            // parentheses at the end must match those opened at the start.
            qb.Append(" ), 0) - ( ").Select.Append("COUNT(*)").From.EscTableName("TORDENIA_SENU")
              .Where.EscTableColumnName("TORDENIA_SENU", "ItemCode").Eq.AppendConstantValues(itemCode).And.EscTableColumnName("TORDENIA_SENU", "InStock").Eq.AppendConstantValues("Y");
            if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                qb.And.EscTableColumnName("TORDENIA_SENU", "TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode);
            }
            if (itriKey.HasValue)
            {
                qb.And.EscTableColumnName("TORDENIA_SENU", "ItriKey").Eq.AppendConstantValues(itriKey.Value);
            }
            if (luid.HasValue)
            {
                qb.And.EscTableColumnName("TORDENIA_SENU", "LUID").Eq.AppendConstantValues(luid.Value);
            }
            qb.Append(" ) )").As.EscColumnName("Quantity");
            return qb.ToString();
        }

        /// <summary>
        /// Sets the given serials in or out of stock.
        /// </summary>
        public static string GetUpdateSerailNumbersInStock(Collection<int> serialKeys, bool inStock, int userSign, CultureInfo cultureDatabase)
        {
            // Keys are joined as plain ints. Example: {3, 9} gives InternalKey IN ( 3, 9 ).
            // userSign is written as digits.
            var sb = new StringBuilder();
            sb.AppendFormat("UPDATE {0} SET {1} = {2}, {3} = {4} WHERE {5} IN ( {6} )", SqlCommandHelper.EscapeTableName("TORDENIA_SENU"),
                SqlCommandHelper.EscapeColumnName("InStock"), SqlCommandHelper.FormatAndEscapeColumnValue(inStock ? "Y" : "N", cultureDatabase),
                SqlCommandHelper.EscapeColumnName("UserSign"), userSign, SqlCommandHelper.EscapeColumnName("InternalKey"), string.Join(", ", serialKeys));
            return sb.ToString();
        }

        /// <summary>
        /// Sets out of stock the item's serials in stock (in the warehouse and on the LUID when
        /// given) that are not linked to an open pick list.
        /// </summary>
        public static string SetAllSerialNumbersOutOfStockForOnReleaseOnlyNotLinkedToOpenPickList(string itemCode, int userSign, DbTool dbTool, string tordeniaWarehouseCode, int? luid)
        {
            // The optional warehouse and LUID filters narrow the scope. When neither is given,
            // every in-stock serial of the item is considered.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Append("UPDATE ").EscTableName("TORDENIA_SENU").Append(" SET ").EscColumnName("InStock").Eq.AppendConstantValues("N").Comma.EscColumnName("UserSign").Eq.AppendConstantValues(userSign)
              .CRLF.Where.EscColumnName("ItemCode").Eq.AppendConstantValues(itemCode).And.EscColumnName("InStock").Eq.AppendConstantValues("Y");
            if (!string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                qb.And.EscColumnName("TordeniaWhsCode").Eq.AppendConstantValues(tordeniaWarehouseCode);
            }
            if (luid.HasValue)
            {
                qb.And.EscColumnName("LUID").Eq.AppendConstantValues(luid.Value);
            }
            // The NOT IN subquery lists serial keys linked to pick list headers (TORDENIA_PLHE)
            // whose DocStatus is 'O'. Serials with such a link keep InStock 'Y'.
            qb.CRLF.And.EscColumnName("InternalKey").Not.In.Append(" ( ").Select.EscTableColumnName("TORDENIA_SNLD", "SerialKey").From.EscTableName("TORDENIA_SNLD")
              .Append(" INNER JOIN ").EscTableName("TORDENIA_PLHE").On.EscTableColumnName("TORDENIA_PLHE", "DocEntry").Eq.EscTableColumnName("TORDENIA_SNLD", "BaseEntry")
              .Where.EscTableColumnName("TORDENIA_SNLD", "BaseType").Eq.AppendConstantValues("TORDENIA_PLHE").And.EscTableColumnName("TORDENIA_PLHE", "DocStatus").Eq.AppendConstantValues("O").Append(" ) ");
            return qb.ToString();
        }

        /// <summary>
        /// Sets out of stock the serials of the given items linked to the document.
        /// </summary>
        public static string GetQuerySetSerialNumberOutOfStockForOnReleaseOnly(string baseType, int? baseEntry, Collection<string> itemCodes, CultureInfo cultureDatabase, int userSign)
        {
            // The serial keys come from links that match the base filter, and the closing
            // parenthesis is appended after it. A null baseEntry affects the listed items' serials
            // linked to any document of baseType.
            var sb = new StringBuilder();
            sb.AppendFormat("UPDATE {0} SET {1} = {2}, {3} = {4}", SqlCommandHelper.EscapeTableName("TORDENIA_SENU"),
                SqlCommandHelper.EscapeColumnName("InStock"), SqlCommandHelper.FormatAndEscapeColumnValue("N", cultureDatabase), SqlCommandHelper.EscapeColumnName("UserSign"), userSign);
            sb.AppendFormat(" WHERE {0} IN ( {1} ) AND {2} IN ( SELECT {3} FROM {4}", SqlCommandHelper.EscapeColumnName("ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCodes, cultureDatabase),
                SqlCommandHelper.EscapeColumnName("InternalKey"), SqlCommandHelper.EscapeTableColumnName("TORDENIA_SNLD", "SerialKey"), SqlCommandHelper.EscapeTableName("TORDENIA_SNLD"));
            AppendSerialNumberLinkBaseFilter(sb, baseType, baseEntry, null, cultureDatabase);
            sb.Append(" )");
            return sb.ToString();
        }

        /// <summary>
        /// Frees the serials reserved for the document.
        /// </summary>
        public static string ReleaseReservedSerialNumbers(DbTool dbTool, int userSign, string baseType, int baseEntry)
        {
            // Clears both reservation columns on every serial reserved for the document, in any
            // pool and for any item.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Append("UPDATE ").EscTableName("TORDENIA_SENU").Append(" SET ").EscColumnName("ReservationBaseType").Append(" = NULL").Comma.EscColumnName("ReservationBaseEntry").Append(" = NULL").Comma
              .EscColumnName("UserSign").Eq.AppendConstantValues(userSign)
              .CRLF.Where.EscColumnName("ReservationBaseType").Eq.AppendConstantValues(baseType).And.EscColumnName("ReservationBaseEntry").Eq.AppendConstantValues(baseEntry);
            return qb.ToString();
        }

        /// <summary>
        /// Takes back on stock (on the LUID given) the given number of out-of-stock serials linked
        /// to the document, for one batch key when given, and removes the document's links of the
        /// serials now in stock. Two statements in one command.
        /// </summary>
        public static string TakeOnStockAndUnlinkSerialNumbers(CultureInfo cultureDatabase, DbTool dbTool, string baseType, int baseEntry, int? itriKey, int? luid, int numberOfSerialNumbers)
        {
            // Two statements separated by a semicolon, which must run in this order. The UPDATE
            // joins a derived table L: the document's out-of-stock linked serials, optionally of
            // one batch, with the lowest SerialKey first, capped by LIMIT. These get InStock 'Y'
            // and the given LUID, or null when luid is null. The DELETE then removes the
            // document's links to serials that are in stock.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Append("UPDATE ").EscTableName("TORDENIA_SENU").Append(" INNER JOIN ( ").Select.EscTableColumnName("TORDENIA_SNLD", "SerialKey").From.EscTableName("TORDENIA_SNLD")
              .Append(" INNER JOIN ").EscTableName("TORDENIA_SENU").On.EscTableColumnName("TORDENIA_SENU", "InternalKey").Eq.EscTableColumnName("TORDENIA_SNLD", "SerialKey")
              .Where.EscTableColumnName("TORDENIA_SNLD", "BaseType").Eq.AppendConstantValues(baseType).And.EscTableColumnName("TORDENIA_SNLD", "BaseEntry").Eq.AppendConstantValues(baseEntry)
              .And.EscTableColumnName("TORDENIA_SENU", "InStock").Eq.AppendConstantValues("N");
            // Without itriKey, serials of any batch linked to the document are candidates.
            if (itriKey.HasValue)
            {
                qb.And.EscTableColumnName("TORDENIA_SENU", "ItriKey").Eq.AppendConstantValues(itriKey.Value);
            }
            qb.Append(" ORDER BY ").EscTableColumnName("TORDENIA_SNLD", "SerialKey").Append(" LIMIT ").AppendConstantValues(numberOfSerialNumbers).Append(" ) ").EscTableName("L")
              .On.EscTableColumnName("L", "SerialKey").Eq.EscTableColumnName("TORDENIA_SENU", "InternalKey")
              .Append(" SET ").EscTableColumnName("TORDENIA_SENU", "InStock").Eq.AppendConstantValues("Y").Comma.EscTableColumnName("TORDENIA_SENU", "LUID").Eq.Append(SqlCommandHelper.FormatAndEscapeColumnValue(luid, cultureDatabase))
              .Append(";\r\n").Append("DELETE FROM ").EscTableName("TORDENIA_SNLD").Where.EscColumnName("BaseType").Eq.AppendConstantValues(baseType).And.EscColumnName("BaseEntry").Eq.AppendConstantValues(baseEntry)
              .And.EscColumnName("SerialKey").In.Append(" ( ").Select.EscColumnName("InternalKey").From.EscTableName("TORDENIA_SENU").Where.EscColumnName("InStock").Eq.AppendConstantValues("Y").Append(" )");
            return qb.ToString();
        }

        /// <summary>
        /// Details of the given serials of the item with their batch and reservation.
        /// </summary>
        public static string GetSerialNumberInfo(Collection<string> serialNumbers, string itemCode, DbTool dbTool)
        {
            // Every TORDENIA_SENU column in the loop is followed by ", ", which is why the batch
            // columns after it start without a separator. A serial without a batch row has null
            // batch columns because of the left join.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Append("SELECT ");
            foreach (var column in new[] { "InternalKey", "SerialNumber", "ItemCode", "ItriKey", "LUID", "Information1", "Information2", "PoolCode", "ReservationBaseType", "ReservationBaseEntry" })
            {
                qb.EscTableColumnName("TORDENIA_SENU", column).Append(", ");
            }
            qb.EscTableColumnName("TORDENIA_ITRI", "BatchNumber").Comma.EscTableColumnName("TORDENIA_ITRI", "InternalBatchNumber").Comma.EscTableColumnName("TORDENIA_ITRI", "BestBeforeDate")
              .CRLF.From.EscTableName("TORDENIA_SENU")
              .CRLF.LeftJoin.EscTableName("TORDENIA_ITRI").On.EscTableColumnName("TORDENIA_ITRI", "InternalKey").Eq.EscTableColumnName("TORDENIA_SENU", "ItriKey")
              .CRLF.Where.EscTableColumnName("TORDENIA_SENU", "ItemCode").Eq.AppendConstantValues(itemCode)
              .And.EscTableColumnName("TORDENIA_SENU", "SerialNumber").In.Append(" ( ").AppendConstantValues(serialNumbers).Append(" ) ");
            return qb.ToString();
        }

        /// <summary>
        /// Counts the add-on's (CountSENU) and the ERP's (CountOSRN) records of one serial of the
        /// item, in one row read from the item's OITM row.
        /// </summary>
        public static string CheckSAPSerialNumberAndTordeniaSerialNumberExistenceForScannedItem(string serialNumber, string itemCode, DbTool dbTool)
        {
            // Both counts are scalar subqueries selected from the item's OITM row. The result is
            // exactly one row when the item exists and none when it does not. Example: CountSENU 1
            // and CountOSRN 0 mean only the add-on knows the number.
            DbQueryBuilder qb = dbTool.GetQueryBuilder(false);
            qb.Select.Append("( ").Select.Append("COUNT(*)").From.EscTableName("TORDENIA_SENU").Where.EscColumnName("ItemCode").Eq.AppendConstantValues(itemCode)
                .And.EscColumnName("SerialNumber").Eq.AppendConstantValues(serialNumber).Append(" )").As.EscColumnName("CountSENU").Comma
              .Append("( ").Select.Append("COUNT(*)").From.EscTableName("OSRN").Where.EscColumnName("ItemCode").Eq.AppendConstantValues(itemCode)
                .And.EscColumnName("DistNumber").Eq.AppendConstantValues(serialNumber).Append(" )").As.EscColumnName("CountOSRN")
              .From.EscTableName("OITM").Where.EscColumnName("ItemCode").Eq.AppendConstantValues(itemCode);
            return qb.ToString();
        }
    }
}
