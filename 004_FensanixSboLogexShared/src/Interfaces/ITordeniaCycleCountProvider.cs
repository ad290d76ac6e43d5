/*
 * Declares two direct cycle counts, one for a single stock record and one for an item on a
 * location, each taking the connection first and returning nothing.
 */
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaCycleCountProvider
    {
        void DirectCycleCountStockRecord(ConnectionParams connectionParams, DirectCycleCountStockRecordParams directCycleCountStockRecordParams);

        void DirectCycleCountItemOnLocation(ConnectionParams connectionParams, DirectCycleCountItemOnLocationParams directCycleCountItemOnLocationParams);
    }
}
