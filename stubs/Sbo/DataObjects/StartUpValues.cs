// Stand-in for the maker's framework (Fensanix.Foundation): the values read once when the add-on starts.
using System.Collections.Concurrent;
using System.Collections.Generic;
using Fensanix.Foundation.Collections;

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
            return s_perCompany.GetOrAdd(settings.Server + "/" + settings.CompanyDB, k => new StartUpValues());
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
