// Stand-in for the maker's framework (Fensanix.Foundation): a connection to the company database (MariaDB through MySqlConnector).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Transactions;
using Fensanix.Foundation.Data.DbClient;
using MySqlConnector;

namespace Fensanix.Foundation.Data.Sbo
{
    /// <summary>
    /// Commands run on one physical connection per ambient transaction: every connection used inside the same
    /// transaction scope shares it, and it closes when that transaction ends. Outside a transaction the connection
    /// uses a physical connection of its own. The database speaks the HANA forms of the code, so the connection
    /// reports the HANA server type.
    /// </summary>
    public class TordeniaDbConnection : DbConnection
    {
        private const int MaxRetries = 3;
        private static readonly Dictionary<string, MySqlConnection> s_byTransaction = new Dictionary<string, MySqlConnection>();
        private static readonly Regex s_top = new Regex(@"\bSELECT\s+(DISTINCT\s+)?TOP\s+(\d+)\s", RegexOptions.IgnoreCase);

        private string m_connectionString;
        private MySqlConnection m_own;
        private bool m_open;
        private int? m_internalKeySboUser;

        internal TordeniaDbConnection(SboConnectionString connectionString)
        {
            ConnectionStringObject = connectionString.Clone();
            ConnectionStringObject.ServerType = SboServerType.Hana;
            DbTool = new DbTool(DbServerType.Hana, DbCultureInfo);
            string[] server = (connectionString.Server ?? "localhost").Split(':');
            var builder = new MySqlConnectionStringBuilder
            {
                Server = server[0],
                Database = connectionString.CompanyDB,
                UserID = connectionString.DbUserName,
                Password = connectionString.DbPassword,
                Pooling = connectionString.Pooling,
                AutoEnlist = false,
                UseXaTransactions = false
            };
            if (server.Length > 1)
            {
                builder.Port = uint.Parse(server[1], CultureInfo.InvariantCulture);
            }
            if (connectionString.Pooling)
            {
                builder.MinimumPoolSize = (uint)Math.Max(0, connectionString.MinPoolSize);
                if (connectionString.MaxPoolSize > 0)
                {
                    builder.MaximumPoolSize = (uint)connectionString.MaxPoolSize;
                }
            }
            m_connectionString = builder.ConnectionString;
        }

        public SboConnectionString ConnectionStringObject { get; }

        public DbTool DbTool { get; }

        /// <summary>The culture values are written in within SQL text.</summary>
        public CultureInfo DbCultureInfo => CultureInfo.InvariantCulture;

        /// <summary>The internal key (OUSR.INTERNAL_K) of the ERP user of the connection settings.</summary>
        public int InternalKeySboUser
        {
            get
            {
                if (m_internalKeySboUser == null)
                {
                    using (DbCommand cmd = CreateCommand("SELECT \"INTERNAL_K\" FROM \"OUSR\" WHERE \"USER_CODE\" = @user"))
                    {
                        cmd.Parameters.Add(new MySqlParameter("@user", ConnectionStringObject.UserName));
                        object key = cmd.ExecuteScalar();
                        if (key == null || key is DBNull)
                        {
                            throw new FensanixException(string.Format("The ERP user '{0}' does not exist in company '{1}'.", ConnectionStringObject.UserName, ConnectionStringObject.CompanyDB));
                        }
                        m_internalKeySboUser = Convert.ToInt32(key, CultureInfo.InvariantCulture);
                    }
                }
                return m_internalKeySboUser.Value;
            }
        }

        /// <summary>A new scope that joins the ambient transaction or starts one (read committed).</summary>
        public static TransactionScope GetNewTransactionScope()
        {
            return new TransactionScope(TransactionScopeOption.Required,
                new TransactionOptions { IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted, Timeout = TransactionManager.MaximumTimeout });
        }

        /// <summary>A command on the physical connection of the ambient transaction; HANA forms MariaDB lacks are rewritten.</summary>
        public DbCommand CreateCommand(string query)
        {
            return new BufferedDbCommand(new MySqlCommand(RewriteForServer(query), GetPhysicalConnection(Transaction.Current)));
        }

        /// <summary>Joins the transaction: the physical connection of that transaction is opened now if it is not yet.</summary>
        public override void EnlistTransaction(Transaction transaction)
        {
            GetPhysicalConnection(transaction);
        }

        /// <summary>
        /// Runs the method in a transaction scope and commits when it returns. When the call starts its own transaction
        /// and the database reports a deadlock or a lock wait timeout, the whole method is run again, a few times at most.
        /// </summary>
        public T InvokeMethodInTransactionWithRetries<T>(Func<TordeniaDbConnection, object[], T> method, params object[] parameters)
        {
            bool ownTransaction = Transaction.Current == null;
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (TransactionScope scope = GetNewTransactionScope())
                    {
                        T result = method(this, parameters);
                        scope.Complete();
                        return result;
                    }
                }
                catch (MySqlException ex) when (ownTransaction && attempt < MaxRetries
                    && (ex.ErrorCode == MySqlErrorCode.LockDeadlock || ex.ErrorCode == MySqlErrorCode.LockWaitTimeout))
                {
                }
            }
        }

        /// <summary>The MySqlConnector connection string of the company database.</summary>
        public override string ConnectionString
        {
            get { return m_connectionString; }
            set { m_connectionString = value; }
        }

        public override string Database => ConnectionStringObject.CompanyDB;

        public override string DataSource => ConnectionStringObject.Server;

        public override string ServerVersion => GetPhysicalConnection(Transaction.Current).ServerVersion;

        public override ConnectionState State => m_open ? ConnectionState.Open : ConnectionState.Closed;

        /// <summary>Opens the physical connection this connection uses now, so a bad setting fails at once.</summary>
        public override void Open()
        {
            GetPhysicalConnection(Transaction.Current);
            m_open = true;
        }

        /// <summary>Closes the connection's own physical connection; one shared in a transaction closes when that ends.</summary>
        public override void Close()
        {
            m_own?.Dispose();
            m_own = null;
            m_open = false;
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("A connection stays on the company database of its settings.");
        }

        protected override DbTransaction BeginDbTransaction(System.Data.IsolationLevel isolationLevel)
        {
            throw new NotSupportedException("Transactions are made with GetNewTransactionScope.");
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand(string.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        private MySqlConnection GetPhysicalConnection(Transaction transaction)
        {
            if (transaction == null)
            {
                if (m_own == null)
                {
                    m_own = OpenPhysical(null);
                }
                return m_own;
            }

            string key = transaction.TransactionInformation.LocalIdentifier + "|" + m_connectionString;
            lock (s_byTransaction)
            {
                if (!s_byTransaction.TryGetValue(key, out MySqlConnection shared))
                {
                    shared = OpenPhysical(transaction);
                    s_byTransaction.Add(key, shared);
                    transaction.TransactionCompleted += (sender, e) =>
                    {
                        lock (s_byTransaction)
                        {
                            s_byTransaction.Remove(key);
                        }
                        shared.Dispose();
                    };
                }
                return shared;
            }
        }

        private MySqlConnection OpenPhysical(Transaction transaction)
        {
            var connection = new MySqlConnection(m_connectionString);
            connection.Open();
            if (transaction != null)
            {
                connection.EnlistTransaction(transaction);
            }
            using (var cmd = new MySqlCommand("SET SESSION sql_mode='ANSI'", connection))
            {
                cmd.ExecuteNonQuery();
            }
            return connection;
        }

        /// <summary>SELECT TOP n ... becomes SELECT ... LIMIT n, at the end of its own (sub)query.</summary>
        private static string RewriteForServer(string query)
        {
            for (Match match = s_top.Match(query); match.Success; match = s_top.Match(query))
            {
                int end = match.Index + match.Length;
                int depth = 0;
                char quote = '\0';
                for (; end < query.Length; end++)
                {
                    char c = query[end];
                    if (quote != '\0')
                    {
                        quote = c == quote ? '\0' : quote;
                    }
                    else if (c == '\'' || c == '"')
                    {
                        quote = c;
                    }
                    else if (c == '(')
                    {
                        depth++;
                    }
                    else if (c == ')' && depth-- == 0)
                    {
                        break;
                    }
                }
                query = query.Substring(0, match.Index) + "SELECT " + match.Groups[1].Value
                    + query.Substring(match.Index + match.Length, end - match.Index - match.Length).TrimEnd()
                    + " LIMIT " + match.Groups[2].Value + " " + query.Substring(end);
            }
            return query;
        }
    }

    /// <summary>A connection that also stands for the ERP's own API (DI API) session.</summary>
    public interface ISboConnection
    {
    }

    /// <summary>A database connection with the ERP session of the same settings.</summary>
    public class SboConnection : TordeniaDbConnection, ISboConnection
    {
        internal SboConnection(SboConnectionString connectionString) : base(connectionString)
        {
            Company = new SAPbobsCOM.Company(this);
        }

        /// <summary>The ERP session (DI API company) of this connection.</summary>
        public SAPbobsCOM.Company Company { get; }
    }
}
