/*
 * Checks reason queries and text escaping against a test database. Codes collects a recordset's
 * Code values in read order, and both reason queries read the same four rows seeded inside one
 * transaction scope.
 */
using System.Collections.Generic;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data;
using Xunit;

namespace Fensanix.Sbo.Logex.Tests
{
    public class SboCommandsQueryTests
    {
        private static readonly ILog s_log = LogProvider.GetLogger(typeof(SboCommandsQueryTests));

        /// <summary>
        /// Advances to EoF, so the recordset is spent afterwards.
        /// </summary>
        private static List<string> Codes(ISboRecordset rs)
        {
            var codes = new List<string>();
            for (; !rs.EoF; rs.MoveNext())
                codes.Add((string)rs["Code"]);
            return codes;
        }

        [Fact]
        public void ReasonsForQualityStatusChangeAreFilteredAndNumberedOnesComeFirst()
        {
            using (var scope = TordeniaDbConnection.GetNewTransactionScope())
            using (var conn = TestDb.Open())
            {
                // Emptying the table first leaves only the seeded rows to compare.
                TestDb.Exec(conn, "DELETE FROM \"TORDENIA_REAS\"");
                string insert = "INSERT INTO \"TORDENIA_REAS\" (\"Code\", \"Name\", \"RequiresFreeText\", \"SequenceNumber\", \"UseForQualityStatusChange\") VALUES (@p0, @p1, 'N', @p2, @p3)";
                TestDb.Exec(conn, insert, "NOSEQ", "No sequence", null, "Y");
                TestDb.Exec(conn, insert, "SECOND", "Second", 2, "Y");
                TestDb.Exec(conn, insert, "FIRST", "First", 1, "Y");
                TestDb.Exec(conn, insert, "OTHER", "Not for quality status", 0, "N");

                // With true, only rows flagged Y come back, with sequence 1 before 2 and the null
                // sequence last.
                using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, SboCommands.GetQueryGetAllReasons(true, conn.DbCultureInfo), conn))
                    Assert.Equal(new[] { "FIRST", "SECOND", "NOSEQ" }, Codes(rs));
                // With no arguments OTHER also comes back, and its sequence 0 puts it ahead of 1
                // and 2.
                using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, SboCommands.GetQueryGetAllReasons(), conn))
                    Assert.Equal(new[] { "OTHER", "FIRST", "SECOND", "NOSEQ" }, Codes(rs));
            }
        }

        [Fact]
        public void EscapedTextValuesKeepQuotesAndBackslashes()
        {
            using (var conn = TestDb.Open())
            {
                // At runtime this is a, backslash, quote, b, backslash: a quote right after a
                // backslash, then a trailing backslash.
                string text = "a\\'b\\";
                Assert.Equal(text, TestDb.Scalar<string>(conn, "SELECT " + SqlCommandHelper.FormatAndEscapeColumnValue(text, conn.DbCultureInfo)));
            }
        }
    }
}
