/*
 * Declares closing one stock transfer request through CloseStockTransferRequestParams, or all of
 * them with the connection alone.
 */
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaStockTransferRequestProvider
    {
        void CloseStockTransferRequest(ConnectionParams connectionParams, CloseStockTransferRequestParams closeStockTransferRequestParams);

        void CloseAllStockTransferRequests(ConnectionParams connectionParams);
    }
}
