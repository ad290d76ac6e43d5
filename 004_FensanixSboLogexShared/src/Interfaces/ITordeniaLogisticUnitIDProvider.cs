/*
 * Declares generating a new logistic unit SSCC, which needs only the connection, and PrintLUID,
 * which returns nothing.
 */
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaLogisticUnitIDProvider
    {
        GenerateNewLogisticUnitSSCCResult GenerateNewLogisticUnitSSCC(ConnectionParams connectionParams);

        void PrintLUID(ConnectionParams connectionParams, PrintLUIDParams printLUIDParams);
    }
}
