/*
 * Bundles the server, company database, database and user credentials and the pooling settings
 * that every provider method takes as its first argument.
 */
using Fensanix.Sbo.Logex.Shared.Enums;

namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    /// <summary>
    /// Connection settings of the ERP company every provider call works on.
    /// </summary>
    public class ConnectionParams
    {
        public string Server { get; set; }

        public string CompanyDB { get; set; }

        public string DbUserName { get; set; }

        public string DbPassword { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool UseTrusted { get; set; }

        /// <summary>
        /// Both pool sizes start at 0 and Pooling starts at false, and nothing here checks that
        /// MinPoolSize does not exceed MaxPoolSize.
        /// </summary>
        public int MinPoolSize { get; set; }

        public int MaxPoolSize { get; set; }

        public bool Pooling { get; set; }

        public DataServerTypes ServerType { get; set; }
    }
}
