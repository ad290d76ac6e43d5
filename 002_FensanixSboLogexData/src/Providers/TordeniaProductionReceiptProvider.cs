/*
 * Adds a receipt document from a list of stock rows by handing them to the shared stock document
 * logic of its base class.
 */
using System.Collections.Generic;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the ERP's receipts (object 59).
    /// </summary>
    public class TordeniaProductionReceiptProvider : TordeniaStockDocumentProvider<TordeniaProductionReceipt, TordeniaProductionReceiptLine>, ITordeniaProductionReceiptProvider
    {
        public TordeniaProductionReceiptProvider(SboConnection conn)
            : base(conn)
        {
        }

        public int AddProductionReceipt(IList<CycleCountInventoryItemInfo> items)
        {
            // Quantities are booked as absolute values, so the sign of each row's stock does not
            // matter here.
            return AddStockDocument(items);
        }
    }
}
