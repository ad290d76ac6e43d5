// Stand-in for the maker's framework (Fensanix.Foundation): hands out open connections to one company database.
using System;

namespace Fensanix.Foundation.Data.Sbo
{
    public class TordeniaDbConnectionMgr
    {
        private SboConnectionString m_source;

        /// <summary>The manager of the program's own company connection.</summary>
        public static TordeniaDbConnectionMgr GI { get; } = new TordeniaDbConnectionMgr();

        public void SetConnectionSource(SboConnectionString connectionString)
        {
            m_source = connectionString ?? throw new ArgumentNullException(nameof(connectionString));
        }

        /// <summary>An open connection to the company database. The stand-in has one ERP session per settings, so the secondary one is the same.</summary>
        public TordeniaDbConnection GetOpenDirectConnection(bool useSecondarySboConnection = false)
        {
            return Open(new TordeniaDbConnection(Source));
        }

        /// <summary>An open connection with the ERP session of the same settings.</summary>
        public SboConnection GetOpenSboConnection()
        {
            return Open(new SboConnection(Source));
        }

        private SboConnectionString Source => m_source ?? throw new InvalidOperationException("No connection source is set; call SetConnectionSource first.");

        private static T Open<T>(T connection) where T : TordeniaDbConnection
        {
            try
            {
                connection.Open();
                return connection;
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }
    }
}
