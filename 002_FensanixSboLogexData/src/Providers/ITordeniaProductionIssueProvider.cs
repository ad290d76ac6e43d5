using System.Collections.Generic;

using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Books stock out of the ERP with an issue document.
    /// </summary>
    public interface ITordeniaProductionIssueProvider
    {
        /// <summary>
        /// Adds one issue with a line per item (its CurrentStock is the quantity issued) and
        /// returns its DocEntry.
        /// </summary>
        int AddProductionIssue(IList<CycleCountInventoryItemInfo> items);
    }
}
