/*
 * Closes one stock transfer request by DocEntry, or all of them, through
 * TordeniaStockTransferRequestProvider on ConnectionHelper's SBO connection path.
 */
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
    public class StockTransferRequestProvider : ITordeniaStockTransferRequestProvider
    {
        public void CloseStockTransferRequest(ConnectionParams connectionParams, CloseStockTransferRequestParams closeStockTransferRequestParams)
        {
            ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, (conn) =>
            {
                TordeniaStockTransferRequestProvider provider = new TordeniaStockTransferRequestProvider(conn);
                // The request is loaded by DocEntry and disposed by the using block once
                // CloseDocument has run, even when it throws.
                using (var tordeniaStockTransferRequest = provider.GetBO(closeStockTransferRequestParams.DocEntry))
                {
                    provider.CloseDocument(tordeniaStockTransferRequest);
                }
            });
        }

        public void CloseAllStockTransferRequests(ConnectionParams connectionParams)
        {
            // CloseAllDocuments runs on a new provider, so no document is loaded here first.
            ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, (conn) => new TordeniaStockTransferRequestProvider(conn).CloseAllDocuments());
        }
    }
}
