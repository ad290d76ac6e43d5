/*
 * Books a direct cycle count that has already been prepared, inside a single transaction scope.
 * The steps run in this order: stock records to change get a quality status; new stock rows get
 * their transactional info and logistic unit keys; the signed differences are split into found and
 * missing stock; receipts and issues are posted; and the location is marked counted. The scope is
 * completed only after all steps, so an exception anywhere leaves it uncompleted and its disposal
 * rolls every step back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Transactions;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for cycle counts: <see cref="TordeniaCycleCountProviderBase"/> prepares a direct
    /// count, this provider books it.
    /// </summary>
    public class TordeniaCycleCountProvider : TordeniaCycleCountProviderBase
    {
        /// <summary>
        /// The connection goes to the base provider. ExecuteDirectCycleCount still takes its own
        /// connection argument, which it uses for the helper providers and for the quality status
        /// update.
        /// </summary>
        public TordeniaCycleCountProvider(TordeniaDbConnection conn)
            : base(conn)
        {
        }

        /// <summary>
        /// Books a direct count as FillListOfItemsForDirectCycleCount prepared it: the stock
        /// records to change get the quality status of their location (or the default one), found
        /// stock (positive differences and new stock) is received and missing stock issued in the
        /// ERP. A counted location (<paramref name="locationCode"/>) is marked counted.
        /// </summary>
        public void ExecuteDirectCycleCount(TordeniaDbConnection conn, Collection<int> stockCodesForChange, string defaultQualityStatusCodeCycleCounting,
            Collection<CycleCountInventoryItemInfo> listOfStockItemsForAdjust, Collection<CycleCountInventoryItemInfo> listOfStockItemsForInsert, string locationCode,
            ISboSerialNumberDetailProvider serialNumberDetailProvider, ITordeniaProductionReceiptProvider productionReceiptProvider, ITordeniaProductionIssueProvider productionIssueProvider)
        {
            // Everything up to scope.Complete() belongs to one transaction. An exception leaves
            // the scope uncompleted, and disposing it undoes the quality status changes and the
            // postings.
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                ResetQualityStatuses(conn, stockCodesForChange, defaultQualityStatusCodeCycleCounting);

                TordeniaItemTransactionalInfoProviderBase itriProvider = new TordeniaItemTransactionalInfoProviderBase(conn);
                TordeniaLogisticUnitIDProvider logisticUnitProvider = new TordeniaLogisticUnitIDProvider(conn);
                foreach (CycleCountInventoryItemInfo item in listOfStockItemsForInsert)
                {
                    // Only rows without a key that carry a batch, a second batch or a best-before
                    // date get a transactional info key. A row with none of these keeps no key.
                    if (!item.ItemTransactionalInfoKey.HasValue && (!string.IsNullOrEmpty(item.BatchNumber) || !string.IsNullOrEmpty(item.SecondBatchNumber) || item.BestBeforeDate.HasValue))
                    {
                        item.ItemTransactionalInfoKey = itriProvider.GetCreateItemTransactionalInfoKey(item.ItemCode, item.BatchNumber, item.SecondBatchNumber, item.BestBeforeDate);
                    }

                    // The SSCC is turned into a logistic unit key only when the row has none yet.
                    if (!item.LogisticUnitIdentKey.HasValue && !string.IsNullOrEmpty(item.SSCC))
                    {
                        item.LogisticUnitIdentKey = logisticUnitProvider.GetLUIDBySSCC(item.SSCC);
                    }
                }

                // CurrentStock holds the signed difference. Example: adjust rows +3 and -2 with an
                // insert row of +5 give found [+3, +5] and missing [-2]. Rows of 0 go nowhere, and
                // insert rows are only ever counted as found.
                List<CycleCountInventoryItemInfo> found = listOfStockItemsForAdjust.Concat(listOfStockItemsForInsert).Where(item => item.CurrentStock > 0).ToList();
                List<CycleCountInventoryItemInfo> missing = listOfStockItemsForAdjust.Where(item => item.CurrentStock < 0).ToList();
                if (found.Count > 0)
                {
                    // Receipt and issue are posted only when there is something to post, so an
                    // empty list never reaches either provider.
                    productionReceiptProvider.AddProductionReceipt(found);
                }

                if (missing.Count > 0)
                {
                    productionIssueProvider.AddProductionIssue(missing);
                }

                if (locationCode != null)
                {
                    // With no such parameter, the null-conditional below passes a null cycle count
                    // type.
                    TordeniaParameterValue cycleCountType = new TordeniaParameterValueProvider(conn).GetParameterValueByFilteringOnCodes("DECCC.CC-TCC", "DEFAULT");
                    // The last argument is the net difference. With the example above it is 8 +
                    // (-2) = 6.
                    SetLocationCounted(locationCode, default(TordeniaOtherOperationForCycleCountType), cycleCountType?.ParameterValue,
                        found.Sum(item => item.CurrentStock) + missing.Sum(item => item.CurrentStock));
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// Gives each stock record the quality status of its location, or the default one.
        /// </summary>
        private void ResetQualityStatuses(TordeniaDbConnection conn, Collection<int> stockCodes, string defaultQualityStatusCode)
        {
            // Groups stock codes by their target status, so ChangeQualityStatus runs once per
            // status instead of once per record.
            Dictionary<string, Collection<int>> stockCodesByQualityStatus = new Dictionary<string, Collection<int>>();
            foreach (int stockCode in stockCodes)
            {
                // One query per stock code. A missing row or a null location reaches
                // GetQualityStatusForLocation as an empty string, because Convert.ToString turns
                // null into one.
                object location = ProviderCommands.Scalar(conn, "SELECT \"StorLocCode\" FROM \"TORDENIA_INVT\" WHERE \"InternalKey\" = @p0", stockCode);
                string qualityStatusCode = GetQualityStatusForLocation(defaultQualityStatusCode, Convert.ToString(location));
                Collection<int> codes;
                if (!stockCodesByQualityStatus.TryGetValue(qualityStatusCode, out codes))
                {
                    codes = new Collection<int>();
                    stockCodesByQualityStatus.Add(qualityStatusCode, codes);
                }

                codes.Add(stockCode);
            }

            TordeniaMoveProvider moveProvider = new TordeniaMoveProvider(conn);
            foreach (KeyValuePair<string, Collection<int>> change in stockCodesByQualityStatus)
            {
                // Passes null as the third argument.
                moveProvider.ChangeQualityStatus(change.Value, change.Key, null);
            }
        }
    }
}
