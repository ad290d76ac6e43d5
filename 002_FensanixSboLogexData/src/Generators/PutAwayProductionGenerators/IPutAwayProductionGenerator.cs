namespace Fensanix.Sbo.Logex.Data.Generators.PutAwayProductionGenerators
{
    using System;
    using Foundation.Data.Sbo;

    /// <summary>
    /// Generates the put away orders for the goods of a production receipt.
    /// </summary>
    public interface IPutAwayProductionGenerator
    {
        TordeniaDbConnection Connection { get; set; }

        void GeneratePutAwayOrdersUsingProductionReceipt(int productionReceiptDocEntry, int priority, DateTime? dueDate, bool checkForExisting, string currentLocation);
    }
}
