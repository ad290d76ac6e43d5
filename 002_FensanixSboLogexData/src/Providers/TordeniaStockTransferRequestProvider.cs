using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the stock transfer requests of the ERP; closing one releases the add-on's lockings and proposals for it.
    /// </summary>
    public class TordeniaStockTransferRequestProvider : TordeniaErpDocumentProvider<TordeniaStockTransferRequest, TordeniaStockTransferRequestLine>
    {
        public TordeniaStockTransferRequestProvider(TordeniaDbConnection conn)
            : base(conn)
        {
        }
    }
}
