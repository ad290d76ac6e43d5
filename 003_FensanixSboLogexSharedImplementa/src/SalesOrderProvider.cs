/*
 * Exposes four sales order operations to the shared layer: closing one, closing all, importing a
 * new order, and adding or updating an inventory lock. Closing and importing run on
 * ConnectionHelper's SBO connection path, while inventory locking uses a direct connection. Each
 * method builds its data-layer provider inside the delegate, so the provider is used only within
 * that one connection call.
 */
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
    public class SalesOrderProvider : ITordeniaSalesOrderProvider
    {
        public void CloseSalesOrder(ConnectionParams connectionParams, CloseSalesOrderParams closeSalesOrderParams)
        {
            ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, (conn) =>
            {
                TordeniaSalesOrderProvider provider = new TordeniaSalesOrderProvider(conn);
                // The loaded order is disposed by the using block after CloseDocument returns or
                // throws.
                using (var tordeniaSalesOrder = provider.GetBO(closeSalesOrderParams.DocEntry))
                {
                    provider.CloseDocument(tordeniaSalesOrder);
                }
            });
        }

        public void CloseAllSalesOrders(ConnectionParams connectionParams)
        {
            ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, (conn) => new TordeniaSalesOrderProvider(conn).CloseAllDocuments());
        }

        public AddSalesOrderResult AddSalesOrder(ConnectionParams connectionParams, AddSalesOrderParams addSalesOrderParams)
        {
            return new AddSalesOrderResult()
            {
                DocEntry = ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, delegate(Foundation.Data.Sbo.TordeniaDbConnection conn)
                {
                    TordeniaSalesOrderProvider salesOrderProvider = new TordeniaSalesOrderProvider(conn);
                    // The whole params object goes to ImportSalesOrderData, and its return value
                    // becomes the result's DocEntry.
                    return salesOrderProvider.ImportSalesOrderData(addSalesOrderParams);   
                })
            };
        }
        

       public AddOrUpdateInventoryLockingResult AddOrUpdateInventoryLocking(ConnectionParams connectionParams, AddOrUpdateInventoryLockingParams addOrUpdateInventoryLockingParams)
       {
           return new AddOrUpdateInventoryLockingResult()
                      {
                          Error = ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, delegate(Foundation.Data.Sbo.TordeniaDbConnection conn)
                              {
                                  TordeniaInventoryLockingDetailProvider tordeniaInventoryLockingDetailProvider = new TordeniaInventoryLockingDetailProvider(conn);
                                  // All thirteen lock fields are passed by position, so their
                                  // order must match UpdateInventoryLocking's parameter list
                                  // exactly.
                                  var error = tordeniaInventoryLockingDetailProvider.UpdateInventoryLocking(addOrUpdateInventoryLockingParams.Qty, addOrUpdateInventoryLockingParams.LockInternalKey,
                                      addOrUpdateInventoryLockingParams.LockLevel, addOrUpdateInventoryLockingParams.SalesOrderDocEntry, addOrUpdateInventoryLockingParams.SalesInvoiceDocEntry,
                                      addOrUpdateInventoryLockingParams.CardCodeParameter, addOrUpdateInventoryLockingParams.ItemCode, addOrUpdateInventoryLockingParams.Luid, addOrUpdateInventoryLockingParams.LocationCode,
                                      addOrUpdateInventoryLockingParams.QualityStatusCode, addOrUpdateInventoryLockingParams.TordeniaWhsCode, addOrUpdateInventoryLockingParams.ItriKey, addOrUpdateInventoryLockingParams.BaseType);
                                  // With the null-conditional, a null error comes back as a null
                                  // Error string instead of throwing. Any other error is returned
                                  // as its ToString text.
                                  return error?.ToString();
                              }) 
                      };          
        }
    }
}
