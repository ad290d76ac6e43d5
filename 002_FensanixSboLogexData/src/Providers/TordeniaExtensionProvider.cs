using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the extensions: the classes registered to implement a property.
    /// </summary>
    public class TordeniaExtensionProvider : TordeniaUserTableMasterDataProvider<TordeniaExtension>
    {
        public TordeniaExtensionProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }
    }
}
