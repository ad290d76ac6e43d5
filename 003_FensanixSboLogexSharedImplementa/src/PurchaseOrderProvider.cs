/*
 * Closes one purchase order by DocEntry, or all purchase orders, through
 * TordeniaPurchaseOrderProvider on ConnectionHelper's SBO connection path.
 */
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
    public class PurchaseOrderProvider : ITordeniaPurchaseOrderProvider
    {
        public void ClosePurchaseOrder(ConnectionParams connectionParams, ClosePurchaseOrderParams closePurchaseOrderParams)
        {
            ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, (conn) =>
            {
                TordeniaPurchaseOrderProvider provider = new TordeniaPurchaseOrderProvider(conn);
                // The purchase order is loaded by DocEntry and disposed by the using block after
                // CloseDocument, whether or not the close succeeds.
                using (var tordeniaPurchaseOrder = provider.GetBO(closePurchaseOrderParams.DocEntry))
                {
                    provider.CloseDocument(tordeniaPurchaseOrder);
                }
            });
        }

        public void CloseAllPurchaseOrders(ConnectionParams connectionParams)
        {
            ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, (conn) => new TordeniaPurchaseOrderProvider(conn).CloseAllDocuments());
        }
    }
}
