using System;
using System.Data.Common;
using System.Transactions;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Enums;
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

        /// <summary>The settings an API provider is called with, as the web host passes them.</summary>
        public static ConnectionParams ConnectionParams => new ConnectionParams
        {
            Server = "localhost", CompanyDB = CompanyDb, DbUserName = "sbo", DbPassword = "sbo",
            UserName = "manager", Password = "", Pooling = true, MaxPoolSize = 20, ServerType = DataServerTypes.HANADB
        };

        /// <summary>A scope the test never completes: everything done inside it is rolled back.</summary>
        public static TransactionScope Scope() => TordeniaDbConnection.GetNewTransactionScope();

        public static TordeniaDbConnection Open() => TordeniaDbConnectionMgr.GI.GetOpenDirectConnection();

        /// <summary>The settings' user, ERP warehouse 01 and the add-on's warehouse W1 on it.</summary>
        public static void EnterWarehouse(TordeniaDbConnection conn)
        {
            Exec(conn, "INSERT IGNORE INTO \"OUSR\" (\"INTERNAL_K\", \"USER_CODE\") VALUES (1, 'manager')");
            Exec(conn, "INSERT INTO \"OWHS\" (\"WhsCode\") VALUES ('01')");
            Exec(conn, "INSERT INTO \"TORDENIA_OSWH\" (\"Code\", \"Name\", \"SboWhsCode\", \"Canceled\") VALUES ('W1', 'Warehouse', '01', 'N')");
        }

        /// <summary>A stock item counted in pieces, without batches or serial numbers.</summary>
        public static void EnterItem(TordeniaDbConnection conn, string itemCode)
        {
            Exec(conn, "INSERT INTO \"OITM\" (\"ItemCode\", \"ItemName\", \"InvntItem\", \"InvntryUom\", \"ManBtchNum\", \"ManSerNum\") VALUES (@p0, 'Item one', 'Y', 'PCS', 'N', 'N')", itemCode);
        }

        public static int Exec(TordeniaDbConnection conn, string sql, params object[] values)
        {
            using (DbCommand command = Command(conn, sql, values))
                return command.ExecuteNonQuery();
        }

        /// <summary>The first column of the first row of a query, with values as parameters @p0, @p1, ...</summary>
        public static T Scalar<T>(TordeniaDbConnection conn, string sql, params object[] values)
        {
            using (DbCommand command = Command(conn, sql, values))
            {
                object value = command.ExecuteScalar();
                return value == null || value is DBNull ? default(T) : (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
            }
        }

        private static DbCommand Command(TordeniaDbConnection conn, string sql, object[] values)
        {
            return Fensanix.Foundation.Data.Sbo.Providers.Base.SboBusinessObjectPersister.CreateCommand(conn, sql, values);
        }
    }
}
