/*
 * Runs direct cycle counts of TORDENIA stock over an SBO connection, either for one exact stock
 * record or for stock lines of one item on one location. Both public entry points turn their
 * request into a collection of CycleCountInventoryItemInfo and pass it to ExecuteDirectCycleCount.
 * That method reads company settings and the location's warehouse, then enriches every line
 * through FillRemainingDataInItemsToCount. TordeniaCycleCountProvider then sorts the lines into
 * stock codes to change, records to adjust and records to insert. Those three collections go to
 * its own ExecuteDirectCycleCount on the same connection.
 */
using System.Collections.ObjectModel;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
  /// <summary>
    /// Provider for cycle count operations between TORDENIA and SBO/SLD database
    /// </summary>
    public class CycleCountProvider : ITordeniaCycleCountProvider
    {
        /// <summary>
        /// Counts a single stock record: the location comes from the record's own LocationCode, no
        /// separate item code is passed, and countOneExactStockRecord is true, unlike the
        /// item-on-location path.
        /// </summary>
        public void DirectCycleCountStockRecord(ConnectionParams connectionParams, DirectCycleCountStockRecordParams directCycleCountStockRecordParams)
        {
            var itemInfo = GetCycleCountItemInfo(directCycleCountStockRecordParams.ItemToCount);
            var listOfItemsToCount = new Collection<CycleCountInventoryItemInfo> { itemInfo };
            ExecuteDirectCycleCount(connectionParams, itemInfo.LocationCode, true, null, listOfItemsToCount, true);
        }

        /// <summary>
        /// Counts stock lines of one item on one location, where every line takes its ItemCode and
        /// LocationCode from the request rather than from the line. A null ItemsToCount gives an
        /// empty list, and the count is still executed with it, the item code and
        /// countOneExactStockRecord false.
        /// </summary>
        public void DirectCycleCountItemOnLocation(ConnectionParams connectionParams, DirectCycleCountItemOnLocationParams directCycleCountItemOnLocationParams)
        {
            var listOfItemsToCount = new Collection<CycleCountInventoryItemInfo>();
            if (directCycleCountItemOnLocationParams.ItemsToCount != null)
            {
                foreach (ItemInfoForDirectCycleCountItemOnLocation itemToCount in directCycleCountItemOnLocationParams.ItemsToCount)
                {
                    var itemInfo = GetCycleCountItemInfo(itemToCount, directCycleCountItemOnLocationParams.ItemCode);
                    // Needed because this GetCycleCountItemInfo overload leaves LocationCode
                    // unset.
                    itemInfo.LocationCode = directCycleCountItemOnLocationParams.LocationCode;
                    listOfItemsToCount.Add(itemInfo);
                }
            }

            ExecuteDirectCycleCount(connectionParams, directCycleCountItemOnLocationParams.LocationCode, true, directCycleCountItemOnLocationParams.ItemCode, listOfItemsToCount, false);
        }

        /// <summary>
        /// Copies a stock-record request line into the counting shape, including its own
        /// LocationCode and QualityStatusCode, and converts ReasonInfo by explicit cast. Uom,
        /// ItemInfo, the transactional key and packaging types are left unset here and are filled
        /// later by FillRemainingDataInItemsToCount.
        /// </summary>
        public static CycleCountInventoryItemInfo GetCycleCountItemInfo(ItemInfoForDirectCycleCountStockRecord itemInfo)
        {
            return new CycleCountInventoryItemInfo()
            {
                BatchNumber = itemInfo.BatchNumber,
                BestBeforeDate = itemInfo.BestBeforeDate,
                ItemCode = itemInfo.ItemCode,
                LocationCode = itemInfo.LocationCode,
                CurrentStock = itemInfo.CurrentStock,
                CurrentStockUom2 = itemInfo.CurrentStockUom2,
                LogisticUnitIdentKey = itemInfo.LogisticUnitIdentKey,
                SecondBatchNumber = itemInfo.SecondBatchNumber,
                ReasonInfo = (ReasonInfo)itemInfo.ReasonInfo,
                QualityStatusCode = itemInfo.QualityStatusCode,
                ListOfSerialNumbers = itemInfo.ListOfSerialNumbers
            };
        }

        /// <summary>
        /// Same mapping for item-on-location lines, except that ItemCode comes from the itemCode
        /// argument and neither LocationCode nor QualityStatusCode is set; the caller assigns
        /// LocationCode afterwards.
        /// </summary>
        public static CycleCountInventoryItemInfo GetCycleCountItemInfo(ItemInfoForDirectCycleCountItemOnLocation itemInfo, string itemCode)
        {
            return new CycleCountInventoryItemInfo()
            {
                BatchNumber = itemInfo.BatchNumber,
                BestBeforeDate = itemInfo.BestBeforeDate,
                ItemCode = itemCode,
                CurrentStock = itemInfo.CurrentStock,
                CurrentStockUom2 = itemInfo.CurrentStockUom2,
                LogisticUnitIdentKey = itemInfo.LogisticUnitIdentKey,
                SecondBatchNumber = itemInfo.SecondBatchNumber,
                ReasonInfo = (ReasonInfo)itemInfo.ReasonInfo,
                ListOfSerialNumbers = itemInfo.ListOfSerialNumbers
            };
        }

        private static void ExecuteDirectCycleCount(ConnectionParams connectionParams, string locationCode,
            bool isItemCounting, string itemCode, Collection<CycleCountInventoryItemInfo> listOfItemsToCount, bool countOneExactStockRecord)
        {
            ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, delegate(TordeniaDbConnection conn)
            {
                var stockCodesForChange = new Collection<int>();
                var listOfStockItemsForAdjust = new Collection<CycleCountInventoryItemInfo>();
                var listOfStockItemsForInsert = new Collection<CycleCountInventoryItemInfo>();

                var company = new TordeniaOseCompanyProvider(conn).GetCompany();
                string defaultQualityStatusCodeCycleCounting = company.DefaultQualityStatusCodeCycleCounting;
                // Stays null unless the company stores logistic carriers on one storage location,
                // in which case it is false.
                bool? allowMixingLogisticCarriers = null;
                if (company.LogisticCarriersStoredOnOneStorageLocation)
                {
                    allowMixingLogisticCarriers = false;
                }

                string locationWarehouse = new TordeniaOseWarehouseProvider(conn).GetWarehouseOfElement(locationCode);
                // Runs before the stock lists are built, so an unknown or serial-numbered item
                // throws before any count is executed.
                FillRemainingDataInItemsToCount(listOfItemsToCount, conn);
                var tordeniaCycleCountProvider = new TordeniaCycleCountProvider(conn);
                ISboSerialNumberDetailProvider serialNumberDetailProvider = new SboSerialNumberDetailProvider(conn as SboConnection);
                ITordeniaProductionReceiptProvider tordeniaProductionReceiptProvider = new TordeniaProductionReceiptProvider(conn as SboConnection);
                ITordeniaProductionIssueProvider tordeniaProductionIssueProvider = new TordeniaProductionIssueProvider(conn as SboConnection);
                // The three empty collections created above are passed in to be filled here and
                // are then consumed by the next call.
                tordeniaCycleCountProvider.FillListOfItemsForDirectCycleCount(isItemCounting, locationCode, allowMixingLogisticCarriers,
                    listOfItemsToCount, stockCodesForChange, locationWarehouse, listOfStockItemsForAdjust,
                    listOfStockItemsForInsert, defaultQualityStatusCodeCycleCounting, itemCode, countOneExactStockRecord);
                // Both callers pass isItemCounting as true, so the location argument here is
                // always null; locationCode is still used above for the warehouse lookup and the
                // list building.
                tordeniaCycleCountProvider.ExecuteDirectCycleCount(conn, stockCodesForChange, defaultQualityStatusCodeCycleCounting, listOfStockItemsForAdjust, listOfStockItemsForInsert,
                    isItemCounting ? null : locationCode, serialNumberDetailProvider, tordeniaProductionReceiptProvider,
                    tordeniaProductionIssueProvider);
            });
        }

        /// <summary>
        /// Enriches each line in place with data looked up on the open connection. It throws
        /// System.Exception when the item code is not found or the item has SAP or own serial
        /// numbers, stopping at the first such line and leaving earlier lines already modified.
        /// </summary>
        private static void FillRemainingDataInItemsToCount(Collection<CycleCountInventoryItemInfo> listOfItemsToCount, TordeniaDbConnection conn)
        {
            var customInventoryHelper = new TordeniaItemTransactionalInfoProviderBase(conn);
            var itemAllConnectionsProvider = new TordeniaItemAllConnectionsProvider(conn);
            var itemTransactionalPackagingTypeProvider = new TordeniaItemTransactionalPackagingTypeProvider(conn);
            var logisticUnitIDProvider = new TordeniaLogisticUnitIDProvider(conn);
            foreach (CycleCountInventoryItemInfo cycleCountInventoryItemInfo in listOfItemsToCount)
            {
                TordeniaItemInfo itemInfo = itemAllConnectionsProvider.GetCachedItemInfo(cycleCountInventoryItemInfo.ItemCode);

                if (itemInfo == null)
                {
                    throw new System.Exception("Invalid item code.");
                }

                if (itemInfo.HasSAPSerialNumber || itemInfo.HasSerialNumber)
                {
                    throw new System.Exception("Serial numbers are not supported.");
                }

                // Resolved from item code, batch, second batch and best-before date; whether it
                // has a value decides below where the packaging types come from.
                cycleCountInventoryItemInfo.ItemTransactionalInfoKey =
                    customInventoryHelper.GetItemTransactionalInfoKey(cycleCountInventoryItemInfo.ItemCode,
                        cycleCountInventoryItemInfo.BatchNumber, cycleCountInventoryItemInfo.SecondBatchNumber,
                        cycleCountInventoryItemInfo.BestBeforeDate);

                cycleCountInventoryItemInfo.Uom = itemInfo.InventoryUom;
                cycleCountInventoryItemInfo.Uom2 = itemInfo.Uom2;
                cycleCountInventoryItemInfo.ItemInfo = itemInfo;

                // The SSCC is looked up only for lines that name a logistic unit.
                if (cycleCountInventoryItemInfo.LogisticUnitIdentKey.HasValue)
                {
                    cycleCountInventoryItemInfo.SSCC = logisticUnitIDProvider.GetSSCCByLUID(cycleCountInventoryItemInfo.LogisticUnitIdentKey.Value);
                }

                // With a transactional info key, packaging types come from the transactional
                // packaging records for that key; without one, they are converted from the cached
                // item info's ListOfPackagingTypes. Either way the line gets a new collection,
                // replacing any earlier list.
                if (cycleCountInventoryItemInfo.ItemTransactionalInfoKey.HasValue)
                {
                    Collection<TordeniaItemTransactionalPackagingType> transactionalPackagingTypes =
                        itemTransactionalPackagingTypeProvider.GetTransactionalPackagingTypes(cycleCountInventoryItemInfo.ItemTransactionalInfoKey.Value, false);

                    cycleCountInventoryItemInfo.ListOfPackagingTypes = new Collection<ItemTransactionalPackagingTypeInfo>();
                    foreach (TordeniaItemTransactionalPackagingType packagingType in transactionalPackagingTypes)
                    {
                        cycleCountInventoryItemInfo.ListOfPackagingTypes.Add(packagingType.GetItemTransactionalPackagingTypeInfo(cycleCountInventoryItemInfo.ItemCode));
                    }
                }
                else
                {
                    cycleCountInventoryItemInfo.ListOfPackagingTypes = new Collection<ItemTransactionalPackagingTypeInfo>();
                    foreach (TordeniaItemPackagingTypeInfo packagingType in cycleCountInventoryItemInfo.ItemInfo.ListOfPackagingTypes)
                    {
                        cycleCountInventoryItemInfo.ListOfPackagingTypes.Add(packagingType.GetItemTransactionalPackagingTypeInfo());
                    }
                }
            }
        }
    }
}
