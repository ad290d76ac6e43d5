// Stand-in for the maker's framework (Fensanix.Foundation): runs a query on the provider's connection.
using System.Reflection;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Foundation.Data.Sbo.Providers.Base
{
    public abstract class TordeniaCommandProviderBase : SboProvider
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>The rows of the query; the caller disposes the recordset.</summary>
        public ISboRecordset RunQuery(string query)
        {
            return SboRecordsetHelperCommon.RunQuery(s_log, query, Connection);
        }
    }
}
