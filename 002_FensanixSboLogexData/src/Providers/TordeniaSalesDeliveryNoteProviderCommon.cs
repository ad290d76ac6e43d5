using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Transactions;

using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Base;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Contains methods that should work in common data project. Most of the complicated Get* methods will end up here.
    /// </summary>
    public static class TordeniaSalesDeliveryNoteProviderCommon
    {
        /// <summary>
        /// Method that returns details about SalesDeliveryNote document.
        /// </summary>
        /// <param name="conn">Database connection</param>
        /// <param name="docEntry">Document Entry of the document whose Sub-Base you want.</param>
        /// <param name="lineNum">Line number of document's row whose Sub-Base you want.</param>
        /// <param name="fieldNames">Fields you wish to get from the document (Row length of the ISboRecordset, that is returned).</param>
        /// <returns>Returns ISboRecordset that has a row (length of the row is count of input parameters) with needed details.</returns>
        public static ISboRecordset GetSelectedDetailsByLineNum(TordeniaDbConnection conn, int docEntry, int lineNum, params string[] fieldNames)
        {
            // A null or empty field list is rejected up front, so the trailing separator removal
            // below always has a ", " to strip.
            Validate.IsNotNull(fieldNames, "fieldNames");
            Validate.IsGreater(fieldNames.Length, "fieldNames.Length", 0); 

            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");

            // Field names are appended as given, with no escaping, so each entry must already be a
            // valid column expression for the joined ODLN/DLN1 tables.
            foreach (string field in fieldNames)
            {
                query.AppendFormat("{0}, ", field);
            }

            // Drops the last ", " left by the loop; with fields "A" and "B" the text "SELECT A, B,
            // " becomes "SELECT A, B".
            query.Remove(query.Length - 2, 2);

            query.AppendFormat(" FROM {0}", SqlCommandHelper.EscapeTableName("ODLN"));

            // The header is joined to its lines so that header and line columns can both be listed
            // in fieldNames.
            query.AppendFormat(" INNER JOIN {0}", SqlCommandHelper.EscapeTableName("DLN1"));
            query.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(query, "ODLN", "DocEntry");
            query.Append(" = ");
            SqlCommandHelper.AddTableColumnName(query, "DLN1", "DocEntry");

            query.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(query, "ODLN", "DocEntry");
            // Values are formatted with the connection's database culture, so the number text
            // matches what the database expects.
            query.AppendFormat(" = {0}", SqlCommandHelper.FormatAndEscapeColumnValue(docEntry, conn.DbCultureInfo));
            query.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(query, "DLN1", "LineNum");
            // Filtering on both DocEntry and LineNum narrows the result to at most the one line
            // that was asked for.
            query.AppendFormat(" = {0}", SqlCommandHelper.FormatAndEscapeColumnValue(lineNum, conn.DbCultureInfo));

            TordeniaCommandProviderBase cmdProvider = new TordeniaCommandProviderInternal(conn);

            return cmdProvider.RunQuery(query.ToString());
        }
    }
}
