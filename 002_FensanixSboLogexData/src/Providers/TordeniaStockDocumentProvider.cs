/*
 * Builds one stock document from a list of stock rows, one line per row, adds it and returns the
 * new document's entry. The concrete receipt and issue providers supply only the header and line
 * types.
 */
using System;
using System.Collections.Generic;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Adds an ERP document that books stock in or out (receipt, issue): one line per item, on the
    /// ERP warehouse of the item's storage location, with the add-on's stock details.
    /// </summary>
    public abstract class TordeniaStockDocumentProvider<THeader, TLine> : TordeniaDocumentProvider<THeader, TLine>
        where THeader : TordeniaDocument<TLine>, new()
        where TLine : TordeniaDocumentLine, ITordeniaStockDocumentLine, new()
    {
        protected TordeniaStockDocumentProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        protected int AddStockDocument(IList<CycleCountInventoryItemInfo> items)
        {
            // One organisation structure provider serves the warehouse lookup of every line.
            TordeniaOseProvider oseProvider = new TordeniaOseProvider(Connection);
            using (THeader document = GetNewBO())
            {
                foreach (CycleCountInventoryItemInfo item in items)
                {
                    TLine line = GetNewAddedLine(document);
                    line.ItemCode = item.ItemCode;
                    // Quantities are stored as absolute values, so a CurrentStock of -5 or 5 both
                    // give 5, and the open quantity starts equal to it.
                    line.Quantity = Math.Abs(item.CurrentStock);
                    line.OpenQuantity = line.Quantity;
                    // The second quantity stays null when the row has none.
                    line.QuantityUom2 = item.CurrentStockUom2.HasValue ? Math.Abs(item.CurrentStockUom2.Value) : (double?)null;
                    // A location without warehouse info leaves the warehouse code null.
                    line.WarehouseCode = oseProvider.GetTordeniaWarehouseInfo(item.LocationCode)?.SboWarehouseCode;
                    line.StorageLocationCode = item.LocationCode;
                    line.LogisticUnitIdentKey = item.LogisticUnitIdentKey;
                    line.ItemTransactionalInfoKey = item.ItemTransactionalInfoKey;
                    line.QualityStatusCode = item.QualityStatusCode;
                    // Without reason info, both reason fields stay null.
                    line.ReasonCode = item.ReasonInfo?.ReasonCode;
                    line.ReasonFreeText = item.ReasonInfo?.ReasonFreeText;
                }

                return Convert.ToInt32(AddBO(document));
            }
        }
    }
}
