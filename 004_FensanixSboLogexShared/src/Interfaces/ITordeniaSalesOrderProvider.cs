/*
 * Declares closing one or all sales orders, adding a sales order, and adding or updating inventory
 * locking, with the last two returning results of their own types.
 */
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaSalesOrderProvider
    {
        void CloseSalesOrder(ConnectionParams connectionParams, CloseSalesOrderParams closeSalesOrderParams);

        void CloseAllSalesOrders(ConnectionParams connectionParams);

        AddSalesOrderResult AddSalesOrder(ConnectionParams connectionParams, AddSalesOrderParams addSalesOrderParams);

        AddOrUpdateInventoryLockingResult AddOrUpdateInventoryLocking(ConnectionParams connectionParams, AddOrUpdateInventoryLockingParams addOrUpdateInventoryLockingParams);
    }
}
