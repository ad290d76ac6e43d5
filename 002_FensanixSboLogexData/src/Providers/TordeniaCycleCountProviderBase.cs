/*
 * Handles cycle counting of storage locations on the connection held by the base provider. It
 * locks and unlocks locations, records a finished count, reads the cycle-count parameters and
 * flags locations that still need counting, logging each location that gets newly flagged. The
 * main path is FillListOfItemsForDirectCycleCount. It loads the stock records of a location and
 * matches each counted item against them with a DataTable filter. Items with a changed quantity go
 * to the update list, items with no stock record go to the create list, and stock records nobody
 * counted become negative write-off lines. The private FillListOfItemsForDirectCycleCount_ helpers
 * share that caller's lists and dataset, so they run only through it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Transactions;

using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    public class TordeniaCycleCountProviderBase : TordeniaDataInternalKeyProvider<TordeniaCycleCount>
    {
        /// <summary>
        /// One logger for the declaring type, shared by all instances and passed to every query
        /// helper call in this class.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors

        /// <summary>
        /// Leaves Connection as the base class sets it. Every method below reads Connection, so it
        /// must be assigned before any of them is called.
        /// </summary>
        public TordeniaCycleCountProviderBase()
        {
        }

        public TordeniaCycleCountProviderBase(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        #endregion Constructors

        #region Methods

        public ISboRecordset GetLastCountOperation(string locationCode)
        {
            // The location code is formatted with the database culture, not the thread culture.
            string sql = SboCommands.GetQueryGetLastCountedOperation(locationCode, Connection.DbCultureInfo);
            // The recordset is handed back to the caller. Other methods here wrap recordsets in
            // using blocks, so the caller should dispose it too.
            return SboRecordsetHelperCommon.RunQuery(s_log, sql, Connection);
        }

        public void LockLocation(string locationCode)
        {
            // The lock runs in its own transaction scope. If LockLocation throws, Complete is
            // skipped and disposing the scope rolls the change back.
            using (TransactionScope trans = TordeniaDbConnection.GetNewTransactionScope())
            {
                TordeniaOseStorageLocationGeneralProvider provider = new TordeniaOseStorageLocationGeneralProvider(Connection);
                provider.LockLocation(locationCode);
                trans.Complete();
            }
        }

        public void UnlockLocation(string locationCode)
        {
            // Same pattern as LockLocation: Complete is reached only when the unlock succeeds.
            using (TransactionScope trans = TordeniaDbConnection.GetNewTransactionScope())
            {
                TordeniaOseStorageLocationGeneralProvider provider = new TordeniaOseStorageLocationGeneralProvider(Connection);
                provider.UnlockLocation(locationCode);
                trans.Complete();
            }
        }

        public TordeniaDictionary<string, TordeniaParameterValue> GetParametersCycleCountController()
        {
            TordeniaParameterValueProvider paramValProv = new TordeniaParameterValueProvider(Connection);
            // Reads the "CCCTRL" parameter group as a dictionary keyed by parameter code; the four
            // flags are passed through as they stand.
            return paramValProv.GetParameterValuesAsDictionary("CCCTRL", true, true, true, true);
        }

        public int SetLocationCounted(string locationCode, TordeniaOtherOperationForCycleCountType otherOperationType, string cycleCountType, double differenceInStock)
        {
            int newCycleCountKey;
            // Adding the cycle-count record and clearing the location flags happen in one scope,
            // so either both are stored or neither is.
            using (TransactionScope trans = TordeniaDbConnection.GetNewTransactionScope())
            {
                // A second provider of this type is made on the same connection to create and add
                // the new record.
                TordeniaCycleCountProviderBase ccProvider = new TordeniaCycleCountProviderBase(Connection);
                using (TordeniaCycleCount newCycleCount = ccProvider.GetNewBO())
                {
                    newCycleCount.OtherOperationType = otherOperationType;
                    // A count recorded here is never marked as skipped.
                    newCycleCount.SkippedCount = false;
                    newCycleCount.CycleCountType = cycleCountType;
                    newCycleCount.StorageLocationCode = locationCode;
                    newCycleCount.Difference = differenceInStock;
                    // AddBO returns the new record's key as an object, and it is converted to int
                    // for the caller.
                    newCycleCountKey = Convert.ToInt32(ccProvider.AddBO(newCycleCount));
                }

                TordeniaOseStorageLocationGeneralProvider locationProvider = new TordeniaOseStorageLocationGeneralProvider(Connection);
                using (TordeniaOseStorageLocationGeneral currLocation = locationProvider.GetBO(locationCode))
                {
                    // Clearing NeedsToBeCounted and LockedBy both marks the location counted and
                    // releases any lock set by LockLocation.
                    currLocation.NeedsToBeCounted = false;
                    currLocation.LockedBy = null;
                    locationProvider.UpdateBO(currLocation, false, false);
                }

                trans.Complete();
            }

            // The key is returned only after the scope has completed and been disposed.
            return newCycleCountKey;
        }

        /// <summary>
        /// Create a fix copy of the CycleCountInventoryItemInfo.
        /// 1) has the reason code as object -> reflect here when changing UI .
        /// 2) has lists inside -> knows when the list needs to be created.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static CycleCountInventoryItemInfo CopyCycleCountInventoryItemInfo(CycleCountInventoryItemInfo info)
        {
            // Builds a new instance property by property. ListOfSerialNumbers is not among the
            // assigned properties, so callers that need it set it on the copy themselves.
            return new CycleCountInventoryItemInfo
            {
                BatchNumber = info.BatchNumber,
                BestBeforeDate = info.BestBeforeDate,
                ItemCode = info.ItemCode,
                ItemDescription = info.ItemDescription,
                ItemTransactionalInfoKey = info.ItemTransactionalInfoKey,
                LocationCode = info.LocationCode,
                LogisticUnitIdentKey = info.LogisticUnitIdentKey,
                QualityStatusCode = info.QualityStatusCode,

                Difference = info.Difference,
                CurrentStock = info.CurrentStock,
                CurrentStockUom2 = info.CurrentStockUom2,
                SecondBatchNumber = info.SecondBatchNumber,
                SSCC = info.SSCC,
                Uom = info.Uom,
                Uom2 = info.Uom2,
                ItemInfo = info.ItemInfo,
                ReasonInfo = info.ReasonInfo,
                ListOfPackagingTypes = info.ListOfPackagingTypes,
                OriginalRegistrationKey = info.OriginalRegistrationKey,
                BeasItemVersion = info.BeasItemVersion,
            };
        }

        public string GetQualityStatusForLocation(string defaultQualityStatus, string locationCode)
        {
            // Loads the whole location-to-quality-status map on every call. A method that needs
            // many lookups should fetch the map once, as FillListOfItemsForDirectCycleCount does.
            TordeniaOseStorageLocationProvider tordeniaOseStorageLocationProvider = new TordeniaOseStorageLocationProvider(Connection);
            TordeniaDictionary<string, string> listOfLocationQualityStatus = tordeniaOseStorageLocationProvider.GetQualityStatusForLocationList();
            // Example: if the map holds "A1" -> "Q1", passing "A1" returns "Q1", while any
            // unmapped code returns defaultQualityStatus unchanged.
            if (!listOfLocationQualityStatus.ContainsKey(locationCode))
            {
                return defaultQualityStatus;
            }

            return listOfLocationQualityStatus[locationCode];
        }

        public void FillListOfItemsForDirectCycleCount(bool isItemCounting, string selectedLocationCode, bool? isLogisticCarrier,
            Collection<CycleCountInventoryItemInfo> listOfItemsToCount,
            Collection<int> listOfItemsToResetQualityStatus,
            string tordeniaWarehouseCode,
            Collection<CycleCountInventoryItemInfo> listOfItemsToUpdate,
            Collection<CycleCountInventoryItemInfo> listOfItemsToCreate,
            string defaultQualityStatusCodeCycleCounting,
            string itemCode,
            bool countOneExactStockRecord = false)
        {
            var tordeniaOseStorageLocationProvider = new TordeniaOseStorageLocationProvider(Connection);
            // The map is loaded once here and reused for every counted item that has several stock
            // rows.
            var listOfQualityStatusByLocation = tordeniaOseStorageLocationProvider.GetQualityStatusForLocationList();

            // In item counting the stock query is narrowed to itemCode; otherwise all stock in the
            // selected location is loaded.
            string sqlGetStockInLocation = SboCommands.GetProductsFromStockOrderByName(null, isItemCounting ? itemCode : null,
                selectedLocationCode, null, false, null, isLogisticCarrier, SboCommands.PackagingUnit.Inventory, Connection.DbTool);
            ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, sqlGetStockInLocation, Connection);
            DataSet dsActiveStocks = SboRecordsetHelperCommon.ConvertRecordsetToDataSet(s_log, rs);
            // An invariant locale makes the DataTable.Select filters below parse the #yyyy/MM/dd#
            // dates the same way under any culture.
            dsActiveStocks.Locale = CultureInfo.InvariantCulture;

            foreach (var currInvItemInfo in listOfItemsToCount)
            {
                DataRow[] rows = null;
                // When the location has no stock at all, rows stays null and every counted item
                // goes to the create list.
                if (DataSetHelper.GetNumberOfRows(dsActiveStocks) > 0)
                {
                    string filter = FillListOfItemsForDirectCycleCount_AddFilters(currInvItemInfo);
                    rows = dsActiveStocks.Tables[0].Select(filter);
                }

                if (rows != null && rows.Length > 0)
                {
                    // In exact-record mode a counted line must match a single stock record.
                    // Several matches abort the whole fill with an exception that lists their
                    // internal keys.
                    if (countOneExactStockRecord && rows.Length > 1)
                    {
                        var internalKeys = new List<int>();
                        foreach (DataRow row in rows)
                        {
                            internalKeys.Add(Convertor.ConvertToInt32(row["InternalKey"]));
                        }
                        throw new Exception("More stock records exist: " + string.Join(", ", internalKeys));
                    }

                    double stockQuantity = 0;
                    // Starts at 0 but is nullable. A single row with a null QuantityUom2 turns the
                    // sum into null, and comparing null with a null CurrentStockUom2 counts as
                    // equal.
                    double? stockQuantityUom2 = 0;
                    foreach (DataRow row in rows)
                    {
                        stockQuantity += Convert.ToDouble(row["Quantity"]);
                        stockQuantityUom2 += Convertor.ConvertToDoubleNullable(row["QuantityUom2"]);
                    }
                    // Example: rows of 5 and 3 against a counted 8 (and equal Uom2) add nothing. A
                    // counted 7 sends the item to FillExistingItemInfos with stockQuantity 8.
                    if (stockQuantity != currInvItemInfo.CurrentStock || stockQuantityUom2 != currInvItemInfo.CurrentStockUom2)
                    {
                        // The current count detected different quantity then the quantity in the ILE. Create item for counted quality status, and create stock records for all other quality statuses (including others with the same quality status).
                        FillListOfItemsForDirectCycleCount_FillExistingItemInfos(listOfItemsToResetQualityStatus, tordeniaWarehouseCode,
                            listOfItemsToUpdate, defaultQualityStatusCodeCycleCounting, rows, currInvItemInfo, listOfQualityStatusByLocation, stockQuantity, stockQuantityUom2);
                    }
                    // remove rows, so they don't get updated to quality status in the next step
                    foreach (DataRow row in rows)
                    {
                        dsActiveStocks.Tables[0].Rows.Remove(row);
                    }
                }
                else
                {
                    FillListOfItemsForDirectCycleCount_FillNewItemInfos(listOfItemsToCreate, defaultQualityStatusCodeCycleCounting, currInvItemInfo, countOneExactStockRecord);
                }
            }
            // Whatever rows are left were not counted at all. In exact-record mode they are left
            // alone, so only the counted record is affected.
            if (!countOneExactStockRecord && DataSetHelper.GetNumberOfRows(dsActiveStocks) > 0)
            {
                FillListOfItemsForDirectCycleCount_FillMissingItemInfos(tordeniaWarehouseCode, listOfItemsToUpdate, dsActiveStocks);
            }
        }

        private static string EscapeFilterValue(string value)
        {
            // Doubles single quotes for DataTable filter literals, so "O'Neil" becomes 'O''Neil';
            // null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string FillListOfItemsForDirectCycleCount_AddFilters(CycleCountInventoryItemInfo currInvItemInfo)
        {
            StringBuilder sbFilter = new StringBuilder();
            // The item code is always part of the filter. Each attribute that follows either
            // matches exactly or, when empty, requires a null column, so null and empty strings
            // are treated alike.
            sbFilter.Append(string.Format(" {0} = '{1}' ", "ProductCode", EscapeFilterValue(currInvItemInfo.ItemCode)));
            if (!string.IsNullOrEmpty(currInvItemInfo.BatchNumber))
            {
                sbFilter.Append(string.Format(" {0} {1} = '{2}' ", " AND ", "BatchNumber", EscapeFilterValue(currInvItemInfo.BatchNumber)));
            }
            else
            {
                sbFilter.Append(string.Format(" {0} {1} IS NULL ", " AND ", "BatchNumber"));
            }

            if (!string.IsNullOrEmpty(currInvItemInfo.SecondBatchNumber))
            {
                sbFilter.Append(string.Format(" {0} {1} = '{2}' ", " AND ", "BatchNumber2", EscapeFilterValue(currInvItemInfo.SecondBatchNumber)));
            }
            else
            {
                sbFilter.Append(string.Format(" {0} {1} IS NULL ", " AND ", "BatchNumber2"));
            }

            if (currInvItemInfo.BestBeforeDate != null)
            {
                // Matches the whole day, from midnight of the date up to but not including the
                // next midnight, so any time of day on the stored value is ignored.
                sbFilter.Append(string.Format(" {0} ({1} >= #{2}# AND {1} < #{3}#) ",
                    " AND ", "BestBeforeDate",
                    currInvItemInfo.BestBeforeDate.Value.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture),
                    currInvItemInfo.BestBeforeDate.Value.AddDays(1).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture)));
            }
            else
            {
                sbFilter.Append(string.Format(" {0} {1} IS NULL ", " AND ", "BestBeforeDate"));
            }

            if (!string.IsNullOrEmpty(currInvItemInfo.SSCC))
            {
                sbFilter.Append(string.Format(" {0} {1} = '{2}' ", " AND ", "SSCC", EscapeFilterValue(currInvItemInfo.SSCC)));
            }
            else
            {
                sbFilter.Append(string.Format(" {0} {1} IS NULL ", " AND ", "SSCC"));
            }

            // With no quality status on the counted item the column is not filtered, so stock rows
            // of every quality status match.
            if (!string.IsNullOrEmpty(currInvItemInfo.QualityStatusCode))
            {
                sbFilter.Append(string.Format(" {0} {1} = '{2}' ", " AND ", "QualityStatusCode", EscapeFilterValue(currInvItemInfo.QualityStatusCode)));
            }

            return sbFilter.ToString();
        }

        private void FillListOfItemsForDirectCycleCount_FillExistingItemInfos(Collection<int> listOfItemsToResetQualityStatus, string tordeniaWarehouseCode,
            Collection<CycleCountInventoryItemInfo> listOfItemsToUpdate, string defaultQualityStatusCodeCycleCounting,
            DataRow[] rows, CycleCountInventoryItemInfo currInvItemInfo, TordeniaDictionary<string, string> listOfQualityStatusByLocation,
            double stockQuantity, double? stockQuantityUom2)
        {
            // One matching row keeps its own quality status when it has one. Several rows all get
            // the location status instead.
            if (rows.Length == 1)
            {
                if (rows[0].IsNull("QualityStatusCode"))
                {
                    // If no quality status is already stored in ILE -> set the default for the location
                    currInvItemInfo.QualityStatusCode = GetQualityStatusForLocation(defaultQualityStatusCodeCycleCounting, currInvItemInfo.LocationCode);
                }
                else
                {
                    // If there is a quality status in the ILE then keep it
                    currInvItemInfo.QualityStatusCode = Convert.ToString(rows[0]["QualityStatusCode"]);
                }
            }
            else
            {
                // There are multiple rows in the ILE -> set the quality status to default for the location and separate every record with a different quality status
                foreach (var row in rows)
                {
                    // Every matched record with a key is queued for a quality-status reset; rows
                    // without InternalKey are skipped.
                    if (!row.IsNull("InternalKey"))
                    {
                        listOfItemsToResetQualityStatus.Add(Convert.ToInt32(row["InternalKey"]));
                    }
                }
                // This is the same lookup as GetQualityStatusForLocation, but it uses the map the
                // caller already loaded.
                currInvItemInfo.QualityStatusCode = listOfQualityStatusByLocation.ContainsKey(currInvItemInfo.LocationCode) ?
                    listOfQualityStatusByLocation[currInvItemInfo.LocationCode] :
                    defaultQualityStatusCodeCycleCounting;
            }

            // The serial-number path applies only when serial numbers are tracked per location for
            // the item and the user scanned at least one; otherwise one quantity difference is
            // booked.
            if ((currInvItemInfo.ItemInfo.HasSAPSerialNumber || currInvItemInfo.ItemInfo.HasSerialNumber)
                && currInvItemInfo.ItemInfo.TrackLocationSerialNumber
                && currInvItemInfo.ListOfSerialNumbers != null
                && currInvItemInfo.ListOfSerialNumbers.Count > 0)
            {
                // Each matched stock row is handled separately with its own logistic unit and
                // transactional info key, but against the full scanned serial list.
                foreach (var row in rows)
                {
                    //1.Get original quantity from row
                    double originalQuantity = Convert.ToDouble(row["Quantity"]);
                    //2.Create 3 list of SN :
                    //  - List of SN in ILE
                    //  - List of SN user has selected
                    //  - List of SN IN IL which are in ILE => Stock
                    Collection<String> allSNInStock = new Collection<string>();
                    Collection<string> listOfSNValuesToCreate = new Collection<string>();
                    Collection<string> listOfSNValuesToLeave = new Collection<string>();

                    var logisticUnitIdentKey = Convertor.ConvertToInt32Nullable(row["LogUnitIdentKey"]);
                    var itemTransactionalInfoKey = Convertor.ConvertToInt32Nullable(row["ItemTransactionalInfoKey"]);
                    var QualityStatusCode = currInvItemInfo.QualityStatusCode;

                    string sqlGetSerialNumbersInStockAvailable = SboCommands.GetAllSerialNumbersInStock(currInvItemInfo.ItemCode, logisticUnitIdentKey, itemTransactionalInfoKey, tordeniaWarehouseCode, Connection);
                    using (var recordSetGetStockSerialNumbersAvailableToDistribute = SboRecordsetHelperCommon.RunQuery(s_log, sqlGetSerialNumbersInStockAvailable, Connection))
                    {
                        // Serial numbers are collected without duplicates, so allSNInStock holds
                        // each stocked value once.
                        while (!recordSetGetStockSerialNumbersAvailableToDistribute.EoF)
                        {
                            string snValue = recordSetGetStockSerialNumbersAvailableToDistribute.GetTypedValue<string>("SerialNumber");
                            if (!allSNInStock.Contains(snValue))
                            {
                                allSNInStock.Add(snValue);
                            }

                            recordSetGetStockSerialNumbersAvailableToDistribute.MoveNext();
                        }
                    }

                    // Serials in stock but not scanned go to the leave list; scanned serials not
                    // in stock go to the create list.
                    foreach (var sn in allSNInStock)
                    {
                        if (!currInvItemInfo.ListOfSerialNumbers.Contains(sn))
                        {
                            listOfSNValuesToLeave.Add(sn);
                        }
                    }

                    foreach (var sn in currInvItemInfo.ListOfSerialNumbers)
                    {
                        if (!allSNInStock.Contains(sn))
                        {
                            listOfSNValuesToCreate.Add(sn);
                        }
                    }

                    // stockSum tracks the row's quantity after each adjustment added below, and
                    // the final check compares it with the counted quantity.
                    var stockSum = originalQuantity;
                    if (listOfSNValuesToLeave.Count > 0)
                    {
                        CycleCountInventoryItemInfo infoToAdd = CopyCycleCountInventoryItemInfo(currInvItemInfo);

                        //We need to decrease current stock by number of serial numbers left
                        infoToAdd.CurrentStock = -1 * (originalQuantity - currInvItemInfo.ListOfSerialNumbers.Count + listOfSNValuesToCreate.Count);
                        // Example: stock 5, four scanned of which one is new, so two are left. The
                        // adjustment is -(5 - 4 + 1) = -2 and stockSum becomes 3.
                        stockSum += infoToAdd.CurrentStock;
                        infoToAdd.LogisticUnitIdentKey = logisticUnitIdentKey;
                        infoToAdd.QualityStatusCode = QualityStatusCode;
                        infoToAdd.ItemTransactionalInfoKey = itemTransactionalInfoKey;
                        infoToAdd.ListOfSerialNumbers = listOfSNValuesToLeave;
                        listOfItemsToUpdate.Add(infoToAdd);
                    }

                    if (listOfSNValuesToCreate.Count > 0)
                    {
                        CycleCountInventoryItemInfo infoToAdd = CopyCycleCountInventoryItemInfo(currInvItemInfo);

                        //We need to decrease current stock by 
                        //Number in ILE -> including SN wich are not in ILE, but they are in IL, and we select existing SN from ILE by select.
                        infoToAdd.CurrentStock = (currInvItemInfo.ListOfSerialNumbers.Count - stockSum);
                        // Continuing the example: the adjustment is 4 - 3 = +1, bringing stockSum
                        // to 4, the number scanned.
                        stockSum += infoToAdd.CurrentStock;
                        infoToAdd.LogisticUnitIdentKey = logisticUnitIdentKey;
                        infoToAdd.QualityStatusCode = QualityStatusCode;
                        infoToAdd.ItemTransactionalInfoKey = itemTransactionalInfoKey;

                        //-> if we create all stock, because the negative stock counting ignores is there should be already all SN from STock(from IL or ILE)
                        if (!(currInvItemInfo.ItemInfo.ManageMethod == SboItemManageMethod.ByBatch
                            && infoToAdd.CurrentStock < 0))
                        {
                            infoToAdd.ListOfSerialNumbers = listOfSNValuesToCreate;
                        }
                        listOfItemsToUpdate.Add(infoToAdd);
                    }

                    //Because we can scan duplicit SN-> we need to remove rest of quanitity for item.
                    if (stockSum - currInvItemInfo.CurrentStock > 0)
                    {
                        CycleCountInventoryItemInfo infoToAdd = CopyCycleCountInventoryItemInfo(currInvItemInfo);
                        infoToAdd.CurrentStock = (currInvItemInfo.CurrentStock - stockSum);
                        infoToAdd.LogisticUnitIdentKey = logisticUnitIdentKey;
                        infoToAdd.QualityStatusCode = QualityStatusCode;
                        infoToAdd.ItemTransactionalInfoKey = itemTransactionalInfoKey;
                        listOfItemsToUpdate.Add(infoToAdd);
                    }
                }
            }
            else
            {
                // Without serial numbers the counted item itself becomes the update line, keyed by
                // the first matched row only.
                currInvItemInfo.LogisticUnitIdentKey = !rows[0].IsNull("LogUnitIdentKey")
                    ? Convert.ToInt32(rows[0]["LogUnitIdentKey"])
                    : (int?)null;

                currInvItemInfo.ItemTransactionalInfoKey = !rows[0].IsNull("ItemTransactionalInfoKey")
                    ? Convert.ToInt32(rows[0]["ItemTransactionalInfoKey"])
                    : (int?)null;

                // CurrentStock turns from the counted quantity into the difference to book.
                // Example: counted 7, stock 10 gives -3. The Uom2 difference becomes null if
                // either side is null.
                currInvItemInfo.CurrentStock -= stockQuantity;
                currInvItemInfo.CurrentStockUom2 = currInvItemInfo.CurrentStockUom2 - stockQuantityUom2;
                listOfItemsToUpdate.Add(currInvItemInfo);
            }
        }

        private void FillListOfItemsForDirectCycleCount_FillNewItemInfos(Collection<CycleCountInventoryItemInfo> listOfItemsToCreate, string defaultQualityStatusCodeCycleCounting,
            CycleCountInventoryItemInfo currInvItemInfo, bool countOneExactStockRecord)
        {
            // The serial list is not among the copied properties, so it is attached to the copy
            // separately.
            CycleCountInventoryItemInfo newInvItemInfo = CopyCycleCountInventoryItemInfo(currInvItemInfo);
            newInvItemInfo.ListOfSerialNumbers = currInvItemInfo.ListOfSerialNumbers;
            // In exact-record mode a quality status already on the item is kept; otherwise the
            // location status, or the default, replaces it.
            if (!countOneExactStockRecord || string.IsNullOrEmpty(newInvItemInfo.QualityStatusCode))
            {
                newInvItemInfo.QualityStatusCode = GetQualityStatusForLocation(defaultQualityStatusCodeCycleCounting, newInvItemInfo.LocationCode);
            }
            listOfItemsToCreate.Add(newInvItemInfo);
        }

        private void FillListOfItemsForDirectCycleCount_FillMissingItemInfos(string tordeniaWarehouseCode,
            Collection<CycleCountInventoryItemInfo> listOfItemsToUpdate, DataSet dsActiveStocks)
        {
            // Add left active stocks as new (missing lines)
            foreach (DataRow currentRow in dsActiveStocks.Tables[0].Rows)
            {
                CycleCountInventoryItemInfo missingItemInfo = new CycleCountInventoryItemInfo();
                missingItemInfo.ItemCode = Convert.ToString(currentRow["ProductCode"]);

                // A provider is created for each leftover row; item info is read through its
                // cached lookup by item code.
                TordeniaItemAllConnectionsProvider itemAllConnectionsProvider = new TordeniaItemAllConnectionsProvider(Connection);
                missingItemInfo.ItemInfo = itemAllConnectionsProvider.GetCachedItemInfo(missingItemInfo.ItemCode);
                //We need to fill negative number, because the missing item will be wrote off
                missingItemInfo.CurrentStock = FormattingHelper.RoundSAPDecimal(-1 * Convert.ToDouble(currentRow["Quantity"]), missingItemInfo.ItemInfo.UomDecimals);
                double? currInvItemInfoCurrentStockUom2 = Convertor.ConvertToDoubleNullable(currentRow["QuantityUom2"]);
                if (currInvItemInfoCurrentStockUom2 != null)
                {
                    missingItemInfo.CurrentStockUom2 = FormattingHelper.RoundSAPDecimal(-currInvItemInfoCurrentStockUom2.Value, missingItemInfo.ItemInfo.Uom2Decimals);
                }
                // The location comes from the row's DefaultLocationCode column rather than from
                // the selected location.
                missingItemInfo.LocationCode = Convert.ToString(currentRow["DefaultLocationCode"]);
                // Optional columns are copied only when not null, so the matching properties
                // otherwise keep their default values.
                if (!currentRow.IsNull("ProductDescription"))
                {
                    missingItemInfo.ItemDescription = Convert.ToString(currentRow["ProductDescription"]);
                }
                if (!currentRow.IsNull("BatchNumber"))
                {
                    missingItemInfo.BatchNumber = Convert.ToString(currentRow["BatchNumber"]);
                }
                if (!currentRow.IsNull("BatchNumber2"))
                {
                    missingItemInfo.SecondBatchNumber = Convert.ToString(currentRow["BatchNumber2"]);
                }
                if (!currentRow.IsNull("BestBeforeDate"))
                {
                    missingItemInfo.BestBeforeDate = Convert.ToDateTime(currentRow["BestBeforeDate"]);
                }
                if (!currentRow.IsNull("SSCC"))
                {
                    missingItemInfo.SSCC = Convert.ToString(currentRow["SSCC"]);
                }
                if (!currentRow.IsNull("LogUnitIdentKey"))
                {
                    missingItemInfo.LogisticUnitIdentKey = Convert.ToInt32(currentRow["LogUnitIdentKey"]);
                }
                if (!currentRow.IsNull("ItemTransactionalInfoKey"))
                {
                    missingItemInfo.ItemTransactionalInfoKey = Convert.ToInt32(currentRow["ItemTransactionalInfoKey"]);
                }
                if (!currentRow.IsNull("QualityStatusCode"))
                {
                    missingItemInfo.QualityStatusCode = Convert.ToString(currentRow["QualityStatusCode"]);
                }
                if (!currentRow.IsNull("InventoryUom"))
                {
                    missingItemInfo.Uom = Convert.ToString(currentRow["InventoryUom"]);
                }
                if (!currentRow.IsNull("Uom2"))
                {
                    missingItemInfo.Uom2 = Convert.ToString(currentRow["Uom2"]);
                }

                // Serial-tracked items get the serials stored for the row's logistic unit and
                // transactional info key.
                if ((missingItemInfo.ItemInfo.HasSAPSerialNumber || missingItemInfo.ItemInfo.HasSerialNumber)
                    && missingItemInfo.ItemInfo.TrackLocationSerialNumber)
                {
                    List<string> detectedSNValues = new List<string>();
                    string sqlGetSerialNumbersInStock = SboCommands.GetAllSerialNumbersInStock(missingItemInfo.ItemCode, missingItemInfo.LogisticUnitIdentKey, missingItemInfo.ItemTransactionalInfoKey, tordeniaWarehouseCode, Connection);

                    using (var recordSetGetStockSerialNumbers = SboRecordsetHelperCommon.RunQuery(s_log, sqlGetSerialNumbersInStock, Connection))
                    {
                        while (!recordSetGetStockSerialNumbers.EoF)
                        {
                            string serialNumber = recordSetGetStockSerialNumbers.GetTypedValue<string>("SerialNumber");
                            // we need additional check if such serial number wasn't already selected for other CCount line by user
                            int foundInListOfItemsToUpdate = listOfItemsToUpdate.Where(t => t.ItemCode == missingItemInfo.ItemCode)
                                                                                .SelectMany(l => l.ListOfSerialNumbers).Where(s => s == serialNumber).ToList().Count;
                            // A serial is skipped if it was already listed or if any update line
                            // of the same item already carries it, so it is not written off twice.
                            if (!detectedSNValues.Contains(serialNumber) && foundInListOfItemsToUpdate == 0)
                            {
                                detectedSNValues.Add(serialNumber);
                            }
                            recordSetGetStockSerialNumbers.MoveNext();
                        }
                    }
                    missingItemInfo.ListOfSerialNumbers = new Collection<string>(detectedSNValues);
                }
                listOfItemsToUpdate.Add(missingItemInfo);
            }
        }

        public void SetLocationsNeedsToBeCounted(List<string> locationsToBeCounted)
        {
            TordeniaOseStorageLocationGeneralProvider provider = new TordeniaOseStorageLocationGeneralProvider(Connection);

            // With no codes given, the clause checks only NeedsToBeCounted = 'Y' across all
            // locations; otherwise it is limited to the listed codes.
            string whereClause = (locationsToBeCounted == null || locationsToBeCounted.Count == 0 ? null :
                SqlCommandHelper.EscapeColumnName("Code") + " IN (" + SqlCommandHelper.FormatAndEscapeColumnValue(locationsToBeCounted, Connection.DbCultureInfo) + ") AND ")
                + SqlCommandHelper.EscapeColumnName("NeedsToBeCounted") + " = " + SqlCommandHelper.FormatAndEscapeColumnValue("Y", Connection.DbCultureInfo);
            // The flagged codes are read before and after the update so that only locations newly
            // flagged by this call are logged.
            List<string> locationCodesBefore = provider.GetBOsByWhereClause(s_log, whereClause).Select(x => x.Code).ToList();

            string sqlUpdateLocationsToBeCounted = SboCommands.SetLocationsNeedsToBeCounted(locationsToBeCounted, Connection.DbTool, Connection.InternalKeySboUser);
            // The update runs directly with the SBO user key and is not wrapped in a transaction
            // scope here.
            SboRecordsetHelperCommon.RunQueryNoReturn(s_log, sqlUpdateLocationsToBeCounted, Connection);
            List<string> locationCodesAfter = provider.GetBOsByWhereClause(s_log, whereClause).Select(x => x.Code).ToList();
            List<string> addedLocationCodes = new List<string>();
            foreach (string locationCodeAfter in locationCodesAfter)
            {
                // A code already flagged before the update is left out, so every logged location
                // changed state in this call.
                if (!locationCodesBefore.Contains(locationCodeAfter))
                {
                    addedLocationCodes.Add(locationCodeAfter);
                }
            }

            TordeniaCycleCountLogProvider logProvider = new TordeniaCycleCountLogProvider(Connection);
            // The newly flagged codes are passed to the log provider, which decides whether a log
            // entry is written.
            logProvider.AddLogForLocationsIfNeeded(addedLocationCodes, true, null);
        }

        public bool IsLostAndFoundMode()
        {
            var param = new TordeniaParameterValueProvider(Connection)
                .GetParameterValueByFilteringOnCodes("DECCC.CC-TCC", "DEFAULT");
            // A missing parameter also means lost-and-found mode. Otherwise the value must equal
            // "LostAndFound" exactly, with ordinal and case-sensitive comparison.
            return param == null || param.ParameterValue == "LostAndFound";
        }

        #endregion Methods
    }
}
