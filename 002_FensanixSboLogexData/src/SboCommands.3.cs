using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.SqlClient;


namespace Fensanix.Sbo.Logex.Data
{
    public static partial class SboCommands
    {
        /// <summary>
        /// Builds the query for active production lines, optionally limited to the given SBO
        /// warehouse codes and ordered by the TORDENIA_OSSL name.
        /// </summary>
        public static string GetQueryGetAllActiveProductionLines(IList<string> sboWarehouses, CultureInfo dbCultureInfo)
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSPL", "Code");
            query.Append(", ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSPL", "Name");
            query.Append(", ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSPL", "InputLocationCode");
            query.Append(", ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSPL", "OutputLocationCode");
            query.Append(", ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSPL", "RestLocationCode");
            query.Append(", ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSPL", "ProductionManagerType");
            query.Append(", ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSPL", "OnlyOneStartedProductionOrderAllowed");
            query.Append(" FROM ");

            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSPL"));
            query.Append(" INNER JOIN ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSEL"));
            query.Append(" ON ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSPL", "Code");
            query.Append(" = ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSEL", "Code");

            query.Append(" INNER JOIN ");

            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSSL"));
            query.Append(" ON ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSSL", "Code");
            query.Append(" = ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSPL", "Code");

            query.Append(" INNER JOIN ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSWH"));
            query.Append(" ON ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSEL", "TordeniaWhsCode");
            query.Append(" = ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSWH", "Code");

            query.Append("\r\n INNER JOIN ");

            query.Append(SqlCommandHelper.EscapeTableName("OWHS"));
            query.Append(" ON ");

            SqlCommandHelper.AddTableColumnName(query, "OWHS", "WhsCode");
            query.Append(" = ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSWH", "SboWhsCode");

            // The 'Y' flag is part of the join condition, so warehouses without it drop every line
            // joined through them.
            query.Append("\r\n AND ");

            SqlCommandHelper.AddTableColumnName(query, "OWHS", "U_TORDENIA_IMBP");
            query.Append(" = ");
            // Invariant culture is used here, while the WHERE value uses dbCultureInfo.
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));

            query.Append(" WHERE ");

            // isActive part of the where
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSSL", "IsActive");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", dbCultureInfo));

            // available sbo warehouse code
            if (sboWarehouses != null && sboWarehouses.Count > 0)
            {
                query.AppendFormat(
                    "\r\n AND {0} IN ( {1} )",
                    SqlCommandHelper.EscapeTableColumnName("TORDENIA_OSWH", "SboWhsCode"),
                    SqlCommandHelper.FormatAndEscapeColumnValue(sboWarehouses, dbCultureInfo));
            }

            query.Append(" ORDER BY ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSSL", "Name");

            return query.ToString();
        }

        /// <summary>
        /// Gets the query to get picklist proposals for customer code and shiptoaddress
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <param name="shipToAddress">The ship to address.</param>
        /// <param name="dbCultureInfo">The database culture information.</param>
        /// <returns>The query to get picklist proposals for customer code and shiptoaddress.</returns>
        public static string GetQueryGetPickListProposalForCustomerAndShipToAddress(string customer,
            string shipToAddress, CultureInfo dbCultureInfo)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH", "DocEntry");

            query.Append(" FROM ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLPH"));
            // LEFT JOIN paired with the IS NULL test on TORDENIA_PLHE.DocEntry below keeps only
            // proposals that no TORDENIA_PLHE row references.
            query.Append(" LEFT JOIN ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLHE"));
            query.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH", "DocEntry");
            query.Append(" = ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLHE", "PickListProposalEntry");

            query.Append(" WHERE ");
            /* routeline must be null */
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH", "RouteLineDocEntry");
            query.Append(" IS NULL AND ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLHE", "DocEntry");
            query.Append(" IS NULL AND ");

            // Filter on customer
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH", "CardCode");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(customer, dbCultureInfo));
            query.Append(" AND ");

            // Filter on shipToaddr
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH", "ShipToAddress");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(shipToAddress, dbCultureInfo));
            query.Append(" AND ");

            // Filter on status
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH", "DocStatus");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("O", dbCultureInfo));

            return query.ToString();
        }

        /// <summary>
        /// Builds the query for open, unrouted proposals in one TORDENIA warehouse whose lines are based
        /// on any of the given document references.
        /// </summary>
        public static string GetQueryGetPickListProposalsForDocRef(Collection<DocumentRef> docRefs, string tordeniaWarehouseCode, CultureInfo dbCultureInfo)
        {
            var query = new StringBuilder();
            // DISTINCT is needed because the join to the line table yields one row per matching
            // line of the same proposal.
            query.Append("SELECT DISTINCT ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH", "DocEntry");
            query.Append("\r\nFROM ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLPH"));

            query.Append("\r\nINNER JOIN ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLPL"));
            query.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH", "DocEntry");
            query.Append(" = ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPL", "DocEntry");

            query.Append("\r\nINNER JOIN ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_OSEL"));
            query.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSEL", "Code");
            query.Append(" = ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH", "DestStorLocCode");

            // LEFT JOIN combined with the IS NULL test on TORDENIA_PLHE.DocEntry keeps only proposals
            // that no TORDENIA_PLHE row points to.
            query.Append("\r\nLEFT JOIN ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLHE"));
            query.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH", "DocEntry");
            query.Append(" = ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLHE", "PickListProposalEntry");

            query.Append("\r\nWHERE ");

            // Filter on status 'Open'
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH",
                "DocStatus");
            query.Append(" = ");
            // Passes a char rather than a string, so the value goes through the char overload of
            // the formatter.
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(Convert.ToChar("O"),
                dbCultureInfo));
            query.Append(" AND ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSEL",
                "TordeniaWhsCode");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(tordeniaWarehouseCode, dbCultureInfo));
            query.Append(" AND ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLPH", "RouteLineDocEntry");
            query.Append(" IS NULL AND ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLHE", "DocEntry");
            query.Append(" IS NULL");

            //sort doc refs base on doctype
            List<DocumentRef> sortedDocRefList = new List<DocumentRef>(docRefs);
            // Grouping below relies on this sort placing refs of the same DocType next to each
            // other. Without it, a DocType seen again later would open a second OR group.
            sortedDocRefList.Sort();
            // Starts as an empty string so the first docRef always opens a group. A DocType that
            // is itself empty would never differ from it and would not open one.
            var currentDocType = "";
            var seperator = "";
            var outerConditionSeperator = "\r\nAND ( ( ";

            // Rows arrive sorted, so each DocType change opens one new group. For example, sorted
            // refs (A,1),(A,2),(B,7) give ( ( BaseType = A AND BaseEntry IN ( 1, 2 ) ) OR (
            // BaseType = B AND BaseEntry IN ( 7 ) ) ). An empty docRefs collection never enters
            // the loop.
            foreach (var docRef in sortedDocRefList)
            {
                if (currentDocType != docRef.DocType)
                {
                    currentDocType = docRef.DocType;
                    query.Append(outerConditionSeperator);
                    query.AppendFormat("{0} = {1} AND {2} IN ( ",
                        SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLPL", "BaseType"),
                        SqlCommandHelper.FormatAndEscapeColumnValue(currentDocType, dbCultureInfo),
                        SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLPL", "BaseEntry"));
                    // From the second group on, the previous IN list and its group are closed
                    // before the next alternative is opened with OR.
                    outerConditionSeperator = " ) )\r\n   OR ( ";
                    seperator = "";
                }

                query.Append(seperator);
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(docRef.DocEntry, dbCultureInfo));

                seperator = ", ";
            }

            // Closes the last IN list, its group and the outer AND bracket. This only balances
            // when the loop has run at least once.
            query.Append(" ) )\r\n)");

            return query.ToString();
        }

        /// <summary>
        /// Gets the query get all quality statuses.
        /// </summary>
        public static string GetQueryGetAllQualityStatuses()
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(query, "TORDENIA_QYST", "Code", "Code");
            query.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(query, "TORDENIA_QYST", "Name", "Name");
            query.Append(" FROM ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_QYST"));
            query.Append(" ORDER BY ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_QYST", "Name");

            return query.ToString();
        }

        /// <summary>
        /// Get Query For All Reasons
        /// </summary>
        public static string GetQueryGetAllReasons()
        {
            // Null for the filter means no WHERE clause. The invariant culture is enough because
            // no value gets formatted.
            return GetQueryGetAllReasons(default(bool?), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the query for all reasons.
        /// </summary>
        /// <param name="useForQualityStatusChange">if set to <c>true</c> then returns only reasons where useForQualityStatusChange = 'Y'</param>
        /// <param name="dbCulture">The database culture info.</param>
        public static string GetQueryGetAllReasons(bool? useForQualityStatusChange, CultureInfo dbCulture)
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(query, "TORDENIA_REAS", "Code", "Code");
            query.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(
                query,
                "TORDENIA_REAS",
                "Name",
                "Name");
            query.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(
                query,
                "TORDENIA_REAS",
                "RequiresFreeText",
                "RequiresFreeText");
            query.Append(" FROM ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_REAS"));

            // When null, no filter is added and all reasons are returned. False selects only
            // reasons marked 'N'.
            if (useForQualityStatusChange.HasValue)
            {
                query.Append(" WHERE ");
                SqlCommandHelper.AddTableColumnName(query, "TORDENIA_REAS", "UseForQualityStatusChange");
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(useForQualityStatusChange.Value ? "Y" : "N", dbCulture));
            }

            // Reasons without a SequenceNumber are sorted after all numbered ones, and numbered
            // reasons come in ascending order.
            query.AppendFormat(" ORDER BY CASE WHEN {0} IS NULL THEN 1 ELSE 0 END, {0}",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_REAS", "SequenceNumber"));

            return query.ToString();
        }

        public static string GetQueryGetAllReasons(string tableNameOfPropertyThatIsTrue, CultureInfo dbCulture)
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            SqlCommandHelper.AddTableColumnNameWithAs(query, "TORDENIA_REAS", "Code", "Code");
            query.Append(", ");
            SqlCommandHelper.AddTableColumnNameWithAs(
                query,
                "TORDENIA_REAS",
                "Name",
                "Name");
            query.Append(" FROM ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_REAS"));


            // The argument is used as a column name of TORDENIA_REAS whose 'Y' value filters the rows.
            // Null or empty returns every reason.
            if (!string.IsNullOrEmpty(tableNameOfPropertyThatIsTrue))
            {
                query.Append(" WHERE ");
                SqlCommandHelper.AddTableColumnName(query, "TORDENIA_REAS", tableNameOfPropertyThatIsTrue);
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", dbCulture));
            }

            // Same ordering as the other overload: reasons with a NULL SequenceNumber go last.
            query.AppendFormat(" ORDER BY CASE WHEN {0} IS NULL THEN 1 ELSE 0 END, {0}",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_REAS", "SequenceNumber"));

            return query.ToString();
        }

        /// <summary>
        /// Gets the query get picklist for reason code.
        /// </summary>
        /// <param name="reasonCode">The reason code.</param>
        /// <param name="cultureDatabase">The culture database.</param>
        public static string GetQueryGetPickListForReasons(string reasonCode, CultureInfo cultureDatabase)
        {
            var query = new StringBuilder();

            query.Append("SELECT ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLLI", "DocEntry");
            query.Append(" FROM ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLLI"));

            query.Append(" INNER JOIN ");

            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_PLHE"));

            query.Append(" ON ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLLI", "DocEntry");
            query.Append(" = ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLHE", "DocEntry");

            query.Append(" WHERE ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLLI", "ReasonCodeNotFullPicking");
            // Matches proposal lines or their header on either reason column. OR has lower
            // precedence than the join condition, so both columns are checked for each joined row.
            query.Append(" = ").Append(SqlCommandHelper.FormatAndEscapeColumnValue(reasonCode, cultureDatabase));
            query.Append(" OR ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_PLHE", "ReasonCodeNotFullShipping");
            query.Append(" = ").Append(SqlCommandHelper.FormatAndEscapeColumnValue(reasonCode, cultureDatabase));

            return query.ToString();
        }

        /// <summary>
        /// Returns TORDENIA_RTHE entries whose not-full-shipping reason equals the code.
        /// </summary>
        public static string GetQueryGetPickListForRoute(string reasonCode, CultureInfo cultureDatabase)
        {
            var query = new StringBuilder();

            query.Append("SELECT ");

            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_RTHE", "DocEntry");
            query.Append(" FROM ");
            query.Append(SqlCommandHelper.EscapeTableName("TORDENIA_RTHE"));
            query.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_RTHE", "ReasonCodeNotFullShipping");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(reasonCode, cultureDatabase));

            return query.ToString();
        }

        /// <summary>
        /// Returns DocEntry once per RPD1 line using the reason code, so an entry can repeat.
        /// </summary>
        public static string GetQueryGetPickListForPurchaseReturn(string reasonCode, CultureInfo cultureDatabase)
        {
            var query = new StringBuilder();

            query.Append("SELECT ");

            SqlCommandHelper.AddTableColumnName(query, "RPD1", "DocEntry");
            query.Append(" FROM ");
            query.Append(SqlCommandHelper.EscapeTableName("RPD1"));
            query.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(query, "RPD1", "U_TORDENIA_RSNC");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(reasonCode, cultureDatabase));

            return query.ToString();
        }

        /// <summary>
        /// Returns DocEntry once per RDN1 line using the reason code, so an entry can repeat.
        /// </summary>
        public static string GetQueryGetPickListForSalesReturn(string reasonCode, CultureInfo cultureDatabase)
        {
            var query = new StringBuilder();

            query.Append("SELECT ");

            SqlCommandHelper.AddTableColumnName(query, "RDN1", "DocEntry");
            query.Append(" FROM ");
            query.Append(SqlCommandHelper.EscapeTableName("RDN1"));
            query.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(query, "RDN1", "U_TORDENIA_RSNC");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(reasonCode, cultureDatabase));

            return query.ToString();
        }

        #region TORDENIA_SP_GetFirstPurchaseDeliveryNoteDocEntryInTmp

        /// <summary>
        /// Uses the connection's query builder so the procedure name is quoted by that builder
        /// rather than by SqlCommandHelper.
        /// </summary>
        public static string GetExecuteFirstPurchaseDeliveryNoteDocEntryInTmp(TordeniaDbConnection conn)
        {
            var query = conn.DbTool.GetQueryBuilder(false);

            query.Append("CALL ", query.AsIdentifier("TORDENIA_SP_GetFirstPurchaseDeliveryNoteDocEntryInTmp"), "()");

            return query.ToString();
        }

        #endregion
    }
}
