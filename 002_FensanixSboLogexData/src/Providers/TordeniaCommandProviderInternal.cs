using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Base;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// The data layer's command provider: runs queries on the given connection through
    /// <see cref="TordeniaCommandProviderBase"/>.
    /// </summary>
    public class TordeniaCommandProviderInternal : TordeniaCommandProviderBase
    {
        public TordeniaCommandProviderInternal(TordeniaDbConnection conn)
        {
            Connection = conn;
        }
    }
}
