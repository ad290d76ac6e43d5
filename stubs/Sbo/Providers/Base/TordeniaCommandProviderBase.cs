// Stand-in for the maker's framework (Fensanix.Foundation): runs a query on the provider's connection.
using System;
using System.Reflection;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Foundation.Data.Sbo.Providers.Base
{
    public class TordeniaCommandProviderBase : SboProvider
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TordeniaCommandProviderBase()
        {
        }

        public TordeniaCommandProviderBase(TordeniaDbConnection conn) : base(conn)
        {
        }

        /// <summary>The rows of the query; the caller disposes the recordset.</summary>
        public ISboRecordset RunQuery(string query)
        {
            return SboRecordsetHelperCommon.RunQuery(s_log, query, Connection);
        }

        /// <summary>The rows of the query as a view object, which is made around the recordset (its constructor takes it).</summary>
        public TView RunQuery<TView>(string query) where TView : ISboRecordset
        {
            return (TView)Activator.CreateInstance(typeof(TView), RunQuery(query));
        }
    }
}
