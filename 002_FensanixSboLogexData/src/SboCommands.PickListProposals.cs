/*
 * Builds SQL statement text for pick list proposals and their pick lists, production lines,
 * quality statuses, reasons and shelf lives. The methods are static members of a partial class and
 * share no state. Most of them concatenate identifiers escaped by SqlCommandHelper and values
 * formatted for the database culture into a StringBuilder. Others use the DbTool query builder,
 * and GetQueryGetShelfLivesItemBusinessPartnerAndCountryCode returns that builder, with its
 * parameters, instead of text. Some methods extend another method's output by plain string
 * concatenation, so those base queries must keep ending inside their WHERE clause. The caller runs
 * the returned text; nothing here touches the database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Sbo.Logex.Data.BusinessObjects;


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
            // The statement is assembled in one pass: the select list, then a chain of inner joins
            // from production lines down to the warehouse tables, then the WHERE filters and
            // finally the ORDER BY. Each appended piece supplies its own leading or trailing
            // separator, so inserting a column or join means adding the matching ", " or keyword
            // by hand.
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

            // Production lines reach a warehouse through TORDENIA_OSEL (same Code) and then
            // TORDENIA_OSWH (via OSEL.TordeniaWhsCode). TORDENIA_OSSL is joined on the same Code
            // to supply IsActive and Name. Because all of these are inner joins, a line with no
            // row in any one of these tables is not returned.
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

            // The U_TORDENIA_IMBP = 'Y' test sits in the ON clause of an inner join. It therefore
            // drops rows just as a WHERE filter would: only OWHS warehouses flagged 'Y' yield
            // production lines.
            query.Append("\r\n AND ");

            SqlCommandHelper.AddTableColumnName(query, "OWHS", "U_TORDENIA_IMBP");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));

            query.Append(" WHERE ");

            // isActive part of the where
            SqlCommandHelper.AddTableColumnName(query, "TORDENIA_OSSL", "IsActive");
            query.Append(" = ");
            query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", dbCultureInfo));

            // available sbo warehouse code
            if (sboWarehouses != null && sboWarehouses.Count > 0)
            {
                // A null or empty list skips this filter and returns lines of every flagged
                // warehouse. Otherwise the whole list goes to FormatAndEscapeColumnValue in one
                // call, and its output is placed inside IN ( ). For example, codes 01 and 02 give
                // AND TORDENIA_OSWH.SboWhsCode IN ( both codes ).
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
            // Returns only the DocEntry of proposals that meet all of these conditions: DocStatus
            // is 'O', they are not yet on a route line, no pick list header references them, and
            // CardCode and ShipToAddress equal the given values exactly. All conditions are joined
            // with AND.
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
            // A null RouteLineDocEntry means the proposal has no route assignment. The second IS
            // NULL, on TORDENIA_PLHE.DocEntry, is what turns the LEFT JOIN into an absence test.
            // Dropping it would return proposals that pick lists already point to.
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
            // DISTINCT is needed because the join to TORDENIA_PLPL yields one row per proposal
            // line. Without it, a proposal with several matching lines would be listed several
            // times.
            var query = new StringBuilder();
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

            // Joining TORDENIA_OSEL on the destination storage location ties each proposal to a
            // TORDENIA warehouse. The TordeniaWhsCode filter below then restricts the result to
            // the one given warehouse.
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
            // The loop opens a new group whenever DocType differs from that of the previous
            // reference, so references of equal type need to be adjacent to share a group. If two
            // equal types were apart, the second would open another group for the same type, which
            // is still ORed correctly.
            sortedDocRefList.Sort();
            var currentDocType = "";
            var seperator = "";
            // This variable first holds the text that opens the whole block: AND followed by two
            // parentheses for the first group. After the first group it holds the text that closes
            // the previous group and opens the next one with OR.
            var outerConditionSeperator = "\r\nAND ( ( ";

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
                    outerConditionSeperator = " ) )\r\n   OR ( ";
                    // Resetting the separator keeps a comma from preceding the first entry of each
                    // new group.
                    seperator = "";
                }

                query.Append(seperator);
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(docRef.DocEntry, dbCultureInfo));

                seperator = ", ";
            }

            // Example: references (A,5), (A,8), (B,2) give AND ( ( BaseType = A AND BaseEntry IN (
            // 5, 8 ) ) OR ( BaseType = B AND BaseEntry IN ( 2 ) ) ). This final text closes the
            // last group and the outer parenthesis. It balances only if the loop opened at least
            // one group, so docRefs needs at least one entry.
            query.Append(" ) )\r\n)");

            return query.ToString();
        }

        /// <summary>
        /// Gets the query get all quality statuses.
        /// </summary>
        public static string GetQueryGetAllQualityStatuses()
        {
            // Returns the Code and Name of every quality status, with no filter, sorted by Name.
            // Both columns are aliased to their own names, so readers can look them up by those
            // names.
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
            // A null flag skips the WHERE clause, so this overload returns every reason with Code,
            // Name and RequiresFreeText. The culture only matters when the flag has a value, which
            // it never has here.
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

            // true filters on 'Y' and false on 'N'. Null leaves reasons of both kinds in the
            // result, as well as rows holding any other value.
            if (useForQualityStatusChange.HasValue)
            {
                query.Append(" WHERE ");
                SqlCommandHelper.AddTableColumnName(query, "TORDENIA_REAS", "UseForQualityStatusChange");
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(useForQualityStatusChange.Value ? "Y" : "N", dbCulture));
            }

            // The CASE term sorts rows that have a SequenceNumber before rows without one, and the
            // second term then sorts by the number itself. Sequences 3, null, 1 come out as 1, 3,
            // null. {0} appears twice in the format string, so both terms name the same escaped
            // column.
            query.AppendFormat(" ORDER BY CASE WHEN {0} IS NULL THEN 1 ELSE 0 END, {0}",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_REAS", "SequenceNumber"));

            return query.ToString();
        }

        /// <summary>
        /// Selects Code and Name like the flag overload, but without RequiresFreeText. The filter
        /// column is chosen by the caller instead of being fixed to UseForQualityStatusChange, and
        /// it is always compared with 'Y' rather than a caller-chosen value.
        /// </summary>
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

            // Uses the same ordering as the other overload: numbered reasons first, by number, and
            // unnumbered reasons last.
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
            // A reason counts as used on a pick list when it is either a line's not-full-picking
            // reason or its header's not-full-shipping reason; the OR joins the two tests. The
            // result holds one row per matching line, so a pick list DocEntry can repeat. When the
            // header reason matches, every line of that header appears. Lines without a
            // TORDENIA_PLHE row drop out because of the inner join.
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

            // Only the header table is read. There is one row per route header whose
            // ReasonCodeNotFullShipping equals the code, compared by plain equality.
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
        /// Returns the DocEntry of RPD1 rows whose U_TORDENIA_RSNC field equals the reason code.
        /// There is one row per matching line, so the same document entry can repeat.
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
        /// Same shape as the RPD1 query, but over RDN1 lines and their U_TORDENIA_RSNC field.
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

        public static string GetExecuteFirstPurchaseDeliveryNoteDocEntryInTmp(TordeniaDbConnection conn)
        {
            // Unlike the StringBuilder methods, this one takes its builder from the connection's
            // DbTool. The procedure name is therefore escaped by that tool through AsIdentifier,
            // and the CALL passes no arguments.
            var query = conn.DbTool.GetQueryBuilder(false);

            query.Append("CALL ", query.AsIdentifier("TORDENIA_SP_GetFirstPurchaseDeliveryNoteDocEntryInTmp"), "()");

            return query.ToString();
        }

        #endregion
        /// <summary>
        /// The open pick lists made from the proposal.
        /// </summary>
        public static string GetQueryGetTheOpenedPicklistInPicklistProposal(int pickListProposalDocEntry, CultureInfo dbCultureInfo)
        {
            // Matches pick list headers by PickListProposalEntry and keeps only those with
            // DocStatus 'O'. Closed pick lists made from the same proposal are not returned.
            var query = new StringBuilder();
            query.AppendFormat("SELECT {0} FROM {1} WHERE {2} = {3} AND {4} = {5}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLHE", "DocEntry"), SqlCommandHelper.EscapeTableName("TORDENIA_PLHE"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLHE", "PickListProposalEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(pickListProposalDocEntry, dbCultureInfo),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLHE", "DocStatus"), SqlCommandHelper.FormatAndEscapeColumnValue("O", dbCultureInfo));
            return query.ToString();
        }

        /// <summary>
        /// The proposals on the route, or on one line of it when a line is given.
        /// </summary>
        public static string GetQueryGetPickListProposalsOfRouteLine(int routeDocEntry, int? routeLineNum, CultureInfo dbCultureInfo)
        {
            // RouteLineDocEntry is compared with the route's DocEntry, and RouteLineLineNum
            // narrows the match to one line when a line number is given. Without a line number,
            // every proposal on the route is returned whatever its status. The text ends inside
            // the WHERE clause with no ORDER BY, which is what lets the two methods below append
            // further AND conditions.
            var query = new StringBuilder();
            query.AppendFormat("SELECT {0} FROM {1} WHERE {2} = {3}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLPH", "DocEntry"), SqlCommandHelper.EscapeTableName("TORDENIA_PLPH"),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLPH", "RouteLineDocEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(routeDocEntry, dbCultureInfo));
            if (routeLineNum.HasValue)
            {
                query.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLPH", "RouteLineLineNum"), SqlCommandHelper.FormatAndEscapeColumnValue(routeLineNum.Value, dbCultureInfo));
            }
            return query.ToString();
        }

        public static string GetQueryGetOpenPickListProposalsOfRouteLine(int routeDocEntry, int? routeLineNum, CultureInfo dbCultureInfo)
        {
            return GetQueryGetPickListProposalsOfRouteLine(routeDocEntry, routeLineNum, dbCultureInfo) + string.Format(" AND {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLPH", "DocStatus"), SqlCommandHelper.FormatAndEscapeColumnValue("O", dbCultureInfo));
        }

        /// <summary>
        /// The open proposals on the route for the customer and address.
        /// </summary>
        public static string GetQueryGetPickListProposalOfRouteForCustomerOnAddress(int routeDocEntry, string cardCode, string shipToCode, CultureInfo dbCultureInfo)
        {
            // Passes a null line number so the whole route is searched. It then adds CardCode and
            // ShipToAddress equality tests on top of the open-status filter, so three methods'
            // text ends up in one WHERE clause.
            return GetQueryGetOpenPickListProposalsOfRouteLine(routeDocEntry, null, dbCultureInfo) + string.Format(" AND {0} = {1} AND {2} = {3}",
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLPH", "CardCode"), SqlCommandHelper.FormatAndEscapeColumnValue(cardCode, dbCultureInfo),
                SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLPH", "ShipToAddress"), SqlCommandHelper.FormatAndEscapeColumnValue(shipToCode, dbCultureInfo));
        }

        /// <summary>
        /// Appends "column IN ( line numbers )" for the given proposal lines.
        /// </summary>
        private static void AppendProposalLineNumbers(StringBuilder query, string column, IEnumerable<TordeniaPickListProposalLine> lines, CultureInfo dbCultureInfo)
        {
            // Only each line's LineNum is read; its DocEntry plays no part here. LineNum values 1
            // and 3 give "column IN ( 1, 3 )". An empty sequence gives "column IN (  )" with no
            // values.
            query.AppendFormat("{0} IN ( ", column);
            string separator = string.Empty;
            foreach (var line in lines)
            {
                query.Append(separator).Append(SqlCommandHelper.FormatAndEscapeColumnValue(line.LineNum, dbCultureInfo));
                separator = ", ";
            }
            query.Append(" )");
        }

        public static string GetQueryDeleteProposalLines(Collection<TordeniaPickListProposalLine> lines, CultureInfo dbCultureInfo)
        {
            // Each line adds its own (DocEntry = d AND LineNum = n) pair, and the pairs are joined
            // by OR, so lines of different proposals can be removed in one statement. With no
            // lines the text ends at "WHERE ". Columns are unqualified because only TORDENIA_PLPL
            // is involved.
            var query = new StringBuilder();
            query.AppendFormat("DELETE FROM {0} WHERE ", SqlCommandHelper.EscapeTableName("TORDENIA_PLPL"));
            string separator = string.Empty;
            foreach (var line in lines)
            {
                query.AppendFormat("{0}( {1} = {2} AND {3} = {4} )", separator, SqlCommandHelper.EscapeColumnName("DocEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(line.DocEntry, dbCultureInfo),
                    SqlCommandHelper.EscapeColumnName("LineNum"), SqlCommandHelper.FormatAndEscapeColumnValue(line.LineNum, dbCultureInfo));
                separator = " OR ";
            }
            return query.ToString();
        }

        public static string GetQueryDeleteLockingFromProposalLines(int pickListProposalDocEntry, Collection<TordeniaPickListProposalLine> lines, CultureInfo dbCultureInfo)
        {
            var query = new StringBuilder();
            query.AppendFormat("DELETE FROM {0} WHERE {1} = {2} AND {3} = {4} AND ", SqlCommandHelper.EscapeTableName("TORDENIA_INLD"),
                SqlCommandHelper.EscapeColumnName("BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue("TORDENIA_PLPH", dbCultureInfo),
                SqlCommandHelper.EscapeColumnName("BaseEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(pickListProposalDocEntry, dbCultureInfo));
            AppendProposalLineNumbers(query, SqlCommandHelper.EscapeColumnName("BaseLine"), lines, dbCultureInfo);
            return query.ToString();
        }

        public static string GetQueryDeleteTempLockingFromProposalLines(int pickListProposalDocEntry, Collection<TordeniaPickListProposalLine> lines, CultureInfo dbCultureInfo)
        {
            // Same shape as the TORDENIA_INLD delete, but on TORDENIA_TINL, where the type, entry
            // and line sit in LockedByType, LockedByEntry and LockedByLine.
            var query = new StringBuilder();
            query.AppendFormat("DELETE FROM {0} WHERE {1} = {2} AND {3} = {4} AND ", SqlCommandHelper.EscapeTableName("TORDENIA_TINL"),
                SqlCommandHelper.EscapeColumnName("LockedByType"), SqlCommandHelper.FormatAndEscapeColumnValue("TORDENIA_PLPH", dbCultureInfo),
                SqlCommandHelper.EscapeColumnName("LockedByEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(pickListProposalDocEntry, dbCultureInfo));
            AppendProposalLineNumbers(query, SqlCommandHelper.EscapeColumnName("LockedByLine"), lines, dbCultureInfo);
            return query.ToString();
        }

        /// <summary>
        /// Open quantity of the sales order lines the proposal lines are based on.
        /// </summary>
        public static string GetQueryGetOpenQuantityBySalesDocLines(Collection<TordeniaPickListProposalLine> lines, DbTool dbTool)
        {
            // The WHERE clause starts with "1 = 0", so every line can add its test with a leading
            // OR and the first line needs no special case. With no usable lines, the query matches
            // no rows. Lines lacking BaseEntry or BaseLine are skipped, and the rest are matched
            // on RDR1 DocEntry and LineNum.
            var qb = dbTool.GetQueryBuilder(false);
            qb.Select.EscTableColumnName("RDR1", "ObjType").Comma.EscTableColumnName("RDR1", "DocEntry").Comma.EscTableColumnName("RDR1", "LineNum").Comma.EscTableColumnName("RDR1", "OpenQty")
              .From.EscTableName("RDR1").Where.Append("1 = 0");
            foreach (var line in lines)
            {
                if (line.BaseEntry.HasValue && line.BaseLine.HasValue)
                {
                    qb.Or.Append("( ").EscTableColumnName("RDR1", "DocEntry").Eq.AppendConstantValues(line.BaseEntry.Value).And.EscTableColumnName("RDR1", "LineNum").Eq.AppendConstantValues(line.BaseLine.Value).Append(" )");
                }
            }
            return qb.ToString();
        }

        /// <summary>
        /// Sets the route line and the destination location of the proposal.
        /// </summary>
        public static string GetQueryUpdateRouteLineOfPickListProposal(int docEntry, int? routeDocEntry, int? routeLineNum, string locationCode, CultureInfo dbCultureInfo)
        {
            // Sets RouteLineDocEntry, RouteLineLineNum and DestStorLocCode together in one UPDATE,
            // keyed by the proposal's DocEntry. The nullable route values are handed to
            // FormatAndEscapeColumnValue as they are.
            var query = new StringBuilder();
            query.AppendFormat("UPDATE {0} SET {1} = {2}, {3} = {4}, {5} = {6} WHERE {7} = {8}", SqlCommandHelper.EscapeTableName("TORDENIA_PLPH"),
                SqlCommandHelper.EscapeColumnName("RouteLineDocEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(routeDocEntry, dbCultureInfo),
                SqlCommandHelper.EscapeColumnName("RouteLineLineNum"), SqlCommandHelper.FormatAndEscapeColumnValue(routeLineNum, dbCultureInfo),
                SqlCommandHelper.EscapeColumnName("DestStorLocCode"), SqlCommandHelper.FormatAndEscapeColumnValue(locationCode, dbCultureInfo),
                SqlCommandHelper.EscapeColumnName("DocEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(docEntry, dbCultureInfo));
            return query.ToString();
        }

        /// <summary>
        /// Sets the route of the pick lists made from the proposal.
        /// </summary>
        public static string GetQueryUpdateRouteOfPickListsOnProposal(int docEntry, int? routeDocEntry, CultureInfo dbCultureInfo)
        {
            var query = new StringBuilder();
            // Updates RouteKey on every TORDENIA_PLHE row whose PickListProposalEntry is docEntry,
            // whether that pick list is open or closed.
            query.AppendFormat("UPDATE {0} SET {1} = {2} WHERE {3} = {4}", SqlCommandHelper.EscapeTableName("TORDENIA_PLHE"),
                SqlCommandHelper.EscapeColumnName("RouteKey"), SqlCommandHelper.FormatAndEscapeColumnValue(routeDocEntry, dbCultureInfo),
                SqlCommandHelper.EscapeColumnName("PickListProposalEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(docEntry, dbCultureInfo));
            return query.ToString();
        }

        private static string GetQueryGetShelfLifeOverride(string lineTable, int docEntry, int lineNumber, DbTool dbTool)
        {
            // Shared by the RDR1 and INV1 variants below, which differ only in the table name.
            // DocEntry and LineNum select one document line, and only its U_TORDENIA_SHLF field is
            // returned.
            var qb = dbTool.GetQueryBuilder(false);
            qb.Select.EscTableColumnName(lineTable, "U_TORDENIA_SHLF").From.EscTableName(lineTable)
              .Where.EscTableColumnName(lineTable, "DocEntry").Eq.AppendConstantValues(docEntry).And.EscTableColumnName(lineTable, "LineNum").Eq.AppendConstantValues(lineNumber);
            return qb.ToString();
        }

        public static string GetShelfLifeOverrideForSalesOrderLine(int docEntry, int lineNumber, CultureInfo dbCultureInfo, DbTool dbTool)
        {
            return GetQueryGetShelfLifeOverride("RDR1", docEntry, lineNumber, dbTool);
        }

        public static string GetShelfLifeOverrideForARReserveInvoice(int docEntry, int lineNumber, CultureInfo dbCultureInfo, DbTool dbTool)
        {
            return GetQueryGetShelfLifeOverride("INV1", docEntry, lineNumber, dbTool);
        }

        /// <summary>
        /// The base document of the proposal's lines, first line first.
        /// </summary>
        public static string GetQueryGetPickListProposalBaseDocument(int pickListProposalDocEntry, CultureInfo dbCultureInfo, DbTool dbTool)
        {
            // All lines of the proposal are returned, one row each. Ordering by LineNum makes the
            // first row the lowest-numbered line.
            var qb = dbTool.GetQueryBuilder(false);
            qb.Select.EscTableColumnName("TORDENIA_PLPL", "BaseType").Comma.EscTableColumnName("TORDENIA_PLPL", "BaseEntry").Comma.EscTableColumnName("TORDENIA_PLPL", "BaseLine")
              .From.EscTableName("TORDENIA_PLPL").Where.EscTableColumnName("TORDENIA_PLPL", "DocEntry").Eq.AppendConstantValues(pickListProposalDocEntry)
              .Append(" ORDER BY ").EscTableColumnName("TORDENIA_PLPL", "LineNum");
            return qb.ToString();
        }

        /// <summary>
        /// Every row of the manager's view, in the controller's order when it gives one.
        /// </summary>
        public static string GetPicklistProposalManagerQuery(string orderBy, string viewName, PicklistProposalManagerParams queryParams, DbTool dbTool)
        {
            // The view name is escaped as a table name, while orderBy is appended exactly as
            // given. orderBy must therefore already be valid ORDER BY text for that view. A null
            // or empty orderBy leaves the rows in whatever order the database returns.
            var qb = dbTool.GetQueryBuilder(false);
            qb.Append("SELECT * FROM ").EscTableName(viewName);
            if (!string.IsNullOrEmpty(orderBy))
            {
                qb.Append(" ORDER BY ").Append(orderBy);
            }
            return qb.ToString();
        }
        /// <summary>
        /// The shelf life row (TORDENIA_SLIB) of exactly this item, business partner and country; a
        /// partner or country not given must be empty on the row too.
        /// </summary>
        public static string GetQueryGetShelfLifeItemBusinessPartnerCountryCode(string itemCode, string cardCode, string countryCode, CultureInfo dbCultureInfo, DbTool dbTool)
        {
            // A null or empty partner or country becomes IS NULL instead of an equality test.
            // Empty text therefore matches rows with no value, not rows holding an empty string.
            // Example: item I, card null, country X gives ItemCode = I AND CardCode IS NULL AND
            // CountryCode = X.
            var qb = dbTool.GetQueryBuilder(false);
            qb.Select.EscColumnName("InternalKey").From.EscTableName("TORDENIA_SLIB").Where.EscColumnName("ItemCode").Eq.AppendConstantValues(itemCode);
            qb.And.EscColumnName("CardCode").Append(string.IsNullOrEmpty(cardCode) ? " IS NULL" : " = " + SqlCommandHelper.FormatAndEscapeColumnValue(cardCode, dbCultureInfo));
            qb.And.EscColumnName("CountryCode").Append(string.IsNullOrEmpty(countryCode) ? " IS NULL" : " = " + SqlCommandHelper.FormatAndEscapeColumnValue(countryCode, dbCultureInfo));
            return qb.ToString();
        }

        /// <summary>
        /// The shelf lives of the item that apply to the business partner and country, the most
        /// specific first: rows for the partner before rows for any partner, then rows for the
        /// country before rows for any country. Values are parameters.
        /// </summary>
        public static DbQueryBuilder GetQueryGetShelfLivesItemBusinessPartnerAndCountryCode(string itemCode, string cardCode, string countryCode, DbTool dbTool)
        {
            // The builder is returned rather than its text, so the caller can run it together with
            // the parameter values it carries. Each CASE yields 0 for a specific row and 1 for a
            // null one. Rows are therefore ranked (partner, country) 0,0, then (partner, any) 0,1,
            // then (any, country) 1,0, then (any, any) 1,1.
            var qb = dbTool.GetQueryBuilder(false);
            qb.Select.EscColumnName("ShelfLifeInDays").As.EscColumnName("ShelfLife").From.EscTableName("TORDENIA_SLIB")
              .Where.EscColumnName("ItemCode").Eq.ParameterWithValue(itemCode)
              .And.Append("( ").EscColumnName("CardCode").IsNull.Or.EscColumnName("CardCode").Eq.ParameterWithValue(cardCode).Append(" )")
              .And.Append("( ").EscColumnName("CountryCode").IsNull.Or.EscColumnName("CountryCode").Eq.ParameterWithValue(countryCode).Append(" )")
              .OrderBy.Append("CASE WHEN ").EscColumnName("CardCode").IsNull.Append("THEN 1 ELSE 0 END, CASE WHEN ").EscColumnName("CountryCode").IsNull.Append("THEN 1 ELSE 0 END");
            return qb;
        }

        /// <summary>
        /// The shelf life set on the business partner (OCRD), else the one set on the country
        /// (OCRY), as U_ShelfLf; partner first.
        /// </summary>
        public static string GetQueryGetShelfLivesBusinessPartnerAndCountryCode(string cardCode, string countryCode, DbTool dbTool)
        {
            var qb = dbTool.GetQueryBuilder(false);
            // The inner UNION ALL tags the partner's value with Seq 1 and the country's value with
            // Seq 2. The IS NOT NULL tests drop unset values, so a partner without one falls back
            // to the country. The derived table is aliased S, and the outer ORDER BY on Seq puts
            // the partner row first. The second select names no Seq alias because a UNION takes
            // its column names from the first select.
            qb.Select.EscColumnName("U_ShelfLf").From.Append("( ")
              .Select.Append("1").As.EscColumnName("Seq").Comma.EscColumnName("U_ShelfLf").From.EscTableName("OCRD").Where.EscColumnName("CardCode").Eq.AppendConstantValues(cardCode).And.EscColumnName("U_ShelfLf").Append(" IS NOT NULL")
              .Append(" UNION ALL")
              .Select.Append("2").Comma.EscColumnName("U_ShelfLf").From.EscTableName("OCRY").Where.EscColumnName("Code").Eq.AppendConstantValues(countryCode).And.EscColumnName("U_ShelfLf").Append(" IS NOT NULL")
              .Append(" ) ").EscTableName("S").OrderBy.EscColumnName("Seq");
            return qb.ToString();
        }
    }
}
