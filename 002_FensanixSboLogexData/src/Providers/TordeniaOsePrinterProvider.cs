using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the printers, read by their code.
    /// </summary>
    public class TordeniaOsePrinterProvider : TordeniaUserTableMasterDataProvider<TordeniaOsePrinter>
    {
        public TordeniaOsePrinterProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }
    }
}
