using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the report definitions, read by their key.
    /// </summary>
    public class TordeniaReportProvider : TordeniaDataInternalKeyProvider<TordeniaReport>
    {
        public TordeniaReportProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }
    }
}
