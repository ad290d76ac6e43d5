// Stand-in for the maker's framework (Fensanix.Foundation): the values read once when the add-on starts. Where the host
// checks the installed production add-on's version, the stand-in counts it as supported when the add-on's tables
// (stubs/db/03-production-addon.sql) are in the company database.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo.Providers.Base;

namespace Fensanix.Foundation.Data.Sbo.DataObjects
{
    /// <summary>
    /// One instance per company database holds what depends on the company; the user groups, users
    /// and customizations the start-up provider loads are shared.
    /// </summary>
    public class StartUpValues
    {
        private static readonly ConcurrentDictionary<string, StartUpValues> s_perCompany = new ConcurrentDictionary<string, StartUpValues>();

        public static StartUpValues GetStartUpValues(TordeniaDbConnection conn)
        {
            SboConnectionString settings = conn.ConnectionStringObject;
            return s_perCompany.GetOrAdd(settings.Server + "/" + settings.CompanyDB, k => new StartUpValues { IsBeasVersionSupportedByWMS = HasProductionAddOnTables(conn) });
        }

        private static bool HasProductionAddOnTables(TordeniaDbConnection conn)
        {
            using (DbCommand command = SboBusinessObjectPersister.CreateCommand(conn, "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @p0", new object[] { "BEAS_COMMON_INPUT" }))
            {
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>Whether the installed production add-on's version works with the warehouse add-on.</summary>
        public bool IsBeasVersionSupportedByWMS { get; set; }

        /// <summary>The user groups by key, their names as values.</summary>
        public static TordeniaDictionary<int, string> UserGroups { get; set; } = new TordeniaDictionary<int, string>();

        /// <summary>The ERP users by their internal key.</summary>
        public static TordeniaDictionary<int, SboUser> Users { get; set; } = new TordeniaDictionary<int, SboUser>();

        public static List<Customization> Customizations { get; set; } = new List<Customization>();
    }

    /// <summary>An ERP user.</summary>
    public class SboUser
    {
        public int InternalKey { get; set; }

        public string UserCode { get; set; }
    }
}
