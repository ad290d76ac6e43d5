/*
 * Data provider for weight detail records, keyed internally through the generic base class. It
 * adds only a logger and a constructor that binds a given database connection.
 */
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using System.Reflection;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    public class TordeniaWeightDetailProvider : TordeniaDataInternalKeyProvider<TordeniaWeightDetail>
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        public TordeniaWeightDetailProvider() : base()
        {

        }

        public TordeniaWeightDetailProvider(TordeniaDbConnection conn) : this()
        {
            Connection = conn;
        }

    }
}
