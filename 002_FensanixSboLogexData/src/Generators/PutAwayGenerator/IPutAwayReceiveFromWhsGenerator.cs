namespace Fensanix.Sbo.Logex.Data.Generators.PutAwayGenerator
{
    using System;
    using Foundation.Collections;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Generates the put away orders for the goods a stock transfer brings in from another warehouse.
    /// </summary>
    public interface IPutAwayReceiveFromWhsGenerator
    {
        TordeniaDbConnection Connection { get; set; }

        void GeneratePutAwayForReceiveFromWhs(TordeniaDictionary<string, TordeniaParameterValue> parameters, int stockTransferDocEntry, int priority, DateTime? dueDate, bool checkForExisting, string currentLocation);
    }
}
