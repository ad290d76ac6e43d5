/*
 * Declares adding a purchase delivery note from a list of logistic units, returning a result of
 * its own type.
 */
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaPurchaseDeliveryNoteProvider
    {
        AddPurchaseDeliveryNoteListOfLogisticUnitsResult AddPurchaseDeliveryNoteListOfLogisticUnits(ConnectionParams connectionParams, AddPurchaseDeliveryNoteListOfLogisticUnitsParams addPurchaseDeliveryNoteListOfLogisticUnitsParams);
    }
}
