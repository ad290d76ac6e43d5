/*
 * Declares closing one or all move orders, reading headers and lines a page at a time, and
 * creating an order whose result carries the DocEntry that CloseMoveOrderParams later takes back.
 */
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaMoveOrderProvider
    {
        void CloseMoveOrder(ConnectionParams connectionParams, CloseMoveOrderParams closeMoveOrderParams);

        void CloseAllMoveOrders(ConnectionParams connectionParams);

        GetMoveOrderHeadersResult GetMoveOrderHeaders(ConnectionParams connectionParams, GetMoveOrderHeadersParams getMoveOrderHeadersParams);

        GetMoveOrderLinesResult GetMoveOrderLines(ConnectionParams connectionParams, GetMoveOrderLinesParams getMoveOrderLinesParams);

        CreateMoveOrderResult CreateMoveOrder(ConnectionParams connectionParams, CreateMoveOrderParams createMoveOrderParams);
    }
}
