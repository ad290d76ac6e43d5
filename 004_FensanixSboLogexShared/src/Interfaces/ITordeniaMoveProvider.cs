/*
 * Declares stock movements on a connection: changing quality status, moving full or partial
 * logistic units and items to locations or onto units, and carrying out move orders as moves or
 * warehouse transfers. Each partial move comes in a plain form and a WithBaseDoc form, and each
 * form has its own parameter type. Calls that move explicitly named stock return a result object,
 * while ChangeQualityStatus and the calls working from an existing move order return nothing.
 */
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaMoveProvider
    {
        void ChangeQualityStatus(ConnectionParams connectionParams, ChangeQualityStatusParams changeQualityStatusParams);

        ChangeQualityPartialStockLineResult ChangeQualityPartialStockLine(ConnectionParams connectionParams, ChangeQualityPartialStockLineParams changeQualityPartialStockLineParams);

        /// <summary>
        /// This shares its result type with ChangeQualityPartialStockLine, so callers can handle
        /// both results in the same way.
        /// </summary>
        ChangeQualityPartialStockLineResult ChangeQualityPartialStockLineWithBaseDoc(ConnectionParams connectionParams, ChangeQualityPartialStockLineWithBaseDocParams changeQualityPartialStockLineWithBaseDocParams);

        MoveFullLuidResult MoveFullLuid(ConnectionParams connectionParams, MoveFullLuidParams moveFullLuidsParams);

        MovePartialItemToLocationResult MovePartialItemToLocation(ConnectionParams connectionParams, MovePartialItemToLocationParams movePartialItemToLocationParams);

        MovePartialItemToLuidResult MovePartialItemToLuid(ConnectionParams connectionParams, MovePartialItemToLuidParams movePartialItemToLuidParams);

        MovePartialLuidToLocationResult MovePartialLuidToLocation(ConnectionParams connectionParams, MovePartialLuidToLocationParams movePartialLuidToLocationParams);

        MovePartialItemToLocationWithBaseDocResult MovePartialItemToLocationWithBaseDoc(ConnectionParams connectionParams, MovePartialItemToLocationWithBaseDocParams movePartialItemToLocationWithBaseDocParams);

        MovePartialLuidToLocationWithBaseDocResult MovePartialLuidToLocationWithBaseDoc(ConnectionParams connectionParams, MovePartialLuidToLocationWithBaseDocParams movePartialLuidToLocationWithBaseDocParams);

        MovePartialStockLineWithBaseDocResult MovePartialStockLineWithBaseDoc(ConnectionParams connectionParams, MovePartialStockLineWithBaseDocParams movePartialStockLineWithBaseDocParams);

        /// <summary>
        /// The whole-order form and the single-line form take separate parameter types.
        /// </summary>
        void MakeMoveFromMoveOrder(ConnectionParams connectionParams, MakeMoveFromMoveOrderParams makeMoveFromMoveOrderParams);

        void MakeMoveFromMoveOrderLine(ConnectionParams connectionParams, MakeMoveFromMoveOrderLineParams makeMoveFromMoveOrderLineParams);

        void MakeWarehouseTransferFromMoveOrder(ConnectionParams connectionParams, MakeWarehouseTransferFromMoveOrderParams makeWarehouseTransferFromMoveOrderParams);
    }
}
