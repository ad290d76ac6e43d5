using System.Collections.Generic;

using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Books stock into the ERP with a receipt document.
    /// </summary>
    public interface ITordeniaProductionReceiptProvider
    {
        /// <summary>
        /// Adds one receipt with a line per item (its CurrentStock is the quantity received) and
        /// returns its DocEntry.
        /// </summary>
        int AddProductionReceipt(IList<CycleCountInventoryItemInfo> items);
    }
}
