using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the properties, each naming the extension that implements it.
    /// </summary>
    public class TordeniaPropertyProvider : TordeniaUserTableMasterDataProvider<TordeniaProperty>
    {
        public TordeniaPropertyProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }
    }
}
