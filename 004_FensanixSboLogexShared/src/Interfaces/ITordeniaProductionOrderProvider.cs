/*
 * Declares closing one production order by its DocEntry, or all of them given only the connection.
 */
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaProductionOrderProvider
    {
        void CloseProductionOrder(ConnectionParams connectionParams, CloseProductionOrderParams closeProductionOrderParams);

        void CloseAllProductionOrders(ConnectionParams connectionParams);
    }
}
