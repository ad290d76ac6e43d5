namespace Fensanix.Sbo.Logex.Data.Generators.PutAwayOrderGenerators
{
    using System;
    using Foundation.Data.Sbo;

    /// <summary>
    /// Generates the put away orders for the goods of a purchase delivery note.
    /// </summary>
    public interface IPutAwayOrderGenerator
    {
        TordeniaDbConnection Connection { get; set; }

        void GeneratePutAwayOrdersUsingPurchaseDeliveryNote(int purchaseDeliveryNoteDocEntry, int priority, DateTime? dueDate, bool checkForExisting, string currentLocation);
    }
}
