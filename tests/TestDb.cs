using System;
using System.Data.Common;
using Fensanix.Foundation.Data.Sbo;
using Xunit;

// One company database for all tests: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fensanix.Sbo.Logex.Tests
{
    /// <summary>
    /// The test company database that tests/run.sh creates; every test works inside a transaction
    /// scope it never completes, so the rows it enters are rolled back.
    /// </summary>
    public static class TestDb
    {
        public static readonly string CompanyDb = Environment.GetEnvironmentVariable("LOGEX_TEST_DB") ?? "SBO_LOGEX_TEST";

        static TestDb()
        {
            TordeniaDbConnectionMgr.GI.SetConnectionSource(new SboConnectionString
            {
                Server = "localhost", CompanyDB = CompanyDb, DbUserName = "sbo", DbPassword = "sbo",
                UserName = "manager", Pooling = true, MaxPoolSize = 20, ServerType = SboServerType.Hana
            });
        }

        public static TordeniaDbConnection Open() => TordeniaDbConnectionMgr.GI.GetOpenDirectConnection();

        public static int Exec(TordeniaDbConnection conn, string sql, params object[] values)
        {
            using (DbCommand command = conn.CreateCommand(sql))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i] ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
                return command.ExecuteNonQuery();
            }
        }
    }
}
