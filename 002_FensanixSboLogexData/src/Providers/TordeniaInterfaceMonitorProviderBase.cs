using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the interface monitor: one document per imported or exported file, with a
    /// line for each processing attempt.
    /// </summary>
    public class TordeniaInterfaceMonitorProviderBase : TordeniaDocumentProvider<TordeniaInterfaceMonitor, TordeniaInterfaceMonitorLine>
    {
        public TordeniaInterfaceMonitorProviderBase(TordeniaDbConnection conn)
        {
            Connection = conn;
        }
    }
}
