/*
 * Closes one production order by DocEntry, or all production orders, through
 * TordeniaProductionOrderProvider. Both methods run on ConnectionHelper's SBO connection path, not
 * the direct connection used for pick lists and logistic units.
 */
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
    public class ProductionOrderProvider : ITordeniaProductionOrderProvider
    {
        public void CloseProductionOrder(ConnectionParams connectionParams, CloseProductionOrderParams closeProductionOrderParams)
        {
            ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, (conn) => new TordeniaProductionOrderProvider(conn).CloseOrder(closeProductionOrderParams.DocEntry));
        }

        public void CloseAllProductionOrders(ConnectionParams connectionParams)
        {
            ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, (conn) => new TordeniaProductionOrderProvider(conn).CloseAllOrders());
        }
    }
}
