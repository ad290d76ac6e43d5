/*
 * Declares closing one purchase order by its DocEntry, or all of them given only the connection.
 */
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaPurchaseOrderProvider
    {
        void ClosePurchaseOrder(ConnectionParams connectionParams, ClosePurchaseOrderParams closePurchaseOrderParams);

        void CloseAllPurchaseOrders(ConnectionParams connectionParams);
    }
}
