/*
 * Creates move orders of type PutAwayProduction from the inventory detail rows of a production
 * receipt, all inside one transaction scope. GeneratePutAwayOrdersUsingProductionReceipt reads the
 * rows twice. The first pass decides whether any put away is needed at all. The second pass
 * handles each row that has a logistic unit key: it starts a new move order, or extends an
 * existing order with nothing moved yet that already holds that key. A map kept for the whole run
 * gives each logistic unit at most one carrier line. AreAllSourceLogisticUnitsEqualAndFilledIn
 * decides, for a reused order, whether its lines may still move as one unit.
 */
using System;
using System.Diagnostics.Contracts;
using System.Reflection;

using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Data.Sbo.Providers;

namespace Fensanix.Sbo.Logex.Data.Generators.PutAwayProductionGenerators
{
    /// <summary>
    ///     Class for generation of put away orders on items from production receipt.
    /// </summary>
    public class PutAwayProductionGenerator : SboProvider, IPutAwayProductionGenerator
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        ///<summary>
        ///</summary>
        public PutAwayProductionGenerator()
        {}

        ///<summary>
        /// Constructor with connection
        ///</summary>
        ///<param name="conn"></param>
        public PutAwayProductionGenerator(ISboConnection conn)
        {
            // The as-cast leaves Connection null when conn is an ISboConnection of another type;
            // it does not throw.
            this.Connection = conn as TordeniaDbConnection;
        }

        ///<summary>
        /// grouping of extended parameters.
        ///</summary>
        public static class Grouping
        {
            /// <summary>
            /// general documentation about extended parameters.
            /// </summary>
            public const string General = "General";
        }

        /// <summary>
        /// Returns CanBeInOneTime when every line after the first has a source logistic unit key
        /// equal to the first line's key, and CannotBeMovedInOneTime at the first line that does
        /// not. The first key is never null-checked, but a later line passes only if it has a
        /// value, so a null first key fails as soon as there is a second line. An order with zero
        /// or one line always gets CanBeInOneTime. Example: keys 7, 7, 7 give CanBeInOneTime; keys
        /// 7, 8 or 7, null stop at the second line.
        /// </summary>
        private static TordeniaMoveInOneTime AreAllSourceLogisticUnitsEqualAndFilledIn(TordeniaMoveOrder moveOrder)
        {
            int? firstSourceLogisticUnitIdentKey = null;

            for (var i = 0; i < moveOrder.Lines.Count; i++)
            {
                var line = moveOrder.Lines[i];

                if (i == 0)
                {
                    firstSourceLogisticUnitIdentKey = line.SourceLogisticUnitIdentKey;
                }
                else
                {
                    if (line.SourceLogisticUnitIdentKey.HasValue &&
                        line.SourceLogisticUnitIdentKey.Equals(firstSourceLogisticUnitIdentKey))
                    {
                        continue;
                    }

                    return TordeniaMoveInOneTime.CannotBeMovedInOneTime;
                }
            }

            return TordeniaMoveInOneTime.CanBeInOneTime;
        }

        #region IPutAwayProductionGenerator members

        /// <summary>
        /// </summary>
        /// <param name="productionReceiptDocEntry"></param>
        /// <param name="priority">
        ///     priority where numbers 1 .. 5 are possible and 1 is the highest priority.
        /// </param>
        /// <param name="dueDate"></param>
        /// <param name="checkForExisting"></param>
        /// <param name="currentLocation"></param>
        public void GeneratePutAwayOrdersUsingProductionReceipt(int productionReceiptDocEntry, int priority, DateTime? dueDate, bool checkForExisting, string currentLocation)
        {
            var commandProvider = new TordeniaCommandProviderInternal(this.Connection);
            var storLocCodeWithTransactionalIkMap = new TordeniaDictionary<int, string>();
            // The query is built once, before the scope opens. The receipt's DocEntry is passed
            // with the goods receipt document type, turned into its numeric string.
            var inventoryDetailsQuery = SboCommands.GetQueryGetInventoryDetail(productionReceiptDocEntry, ((int)SboLinkDocumentType.dot_GoodsReceipt).ToString(), false, this.Connection.DbCultureInfo, this.Connection.DbTool);

            // Complete is called in only two places: the early exit and the end of the method. An
            // exception on the way, such as the missing-order throw below, leaves the scope
            // without Complete.
            using (var txScope = TordeniaDbConnection.GetNewTransactionScope())
            {
                var moveOrderProvider = new TordeniaMoveOrderProvider(this.Connection);
                var oseProvider = new TordeniaOseProvider(this.Connection);
                var itemInfoProvider = new TordeniaItemAllConnectionsProvider(this.Connection);

                // The same result set serves both passes. MoveFirst rewinds it between the scan
                // and the generation loop.
                using (var inventoryDetailsResult = commandProvider.RunQuery(inventoryDetailsQuery))
                {
                    // After this scan the flag stays true only if no row has U_TORDENIA_LOCA equal
                    // to "N". storageLocationCode then holds the location of the row that stopped
                    // the scan, or of the last row. For an empty result it stays null.
                    bool storageAsTheyAreDetected = true;
                    string storageLocationCode = null;

                    while (!inventoryDetailsResult.EoF)
                    {
                        storageLocationCode = inventoryDetailsResult.GetTypedValue<string>("StorLocCode");
                        if (inventoryDetailsResult.GetTypedValue<string>("U_TORDENIA_LOCA") == "N")
                        {
                            storageAsTheyAreDetected = false;
                            break;
                        }

                        inventoryDetailsResult.MoveNext();
                    }

                    var companyProvider = new TordeniaOseCompanyProvider(this.Connection);
                    string tordeniaWarehouseCode;
                    // The out warehouse code is not used after this call. The short-circuit means
                    // the company provider is asked only when no row was flagged "N".
                    if (storageAsTheyAreDetected && companyProvider.AreAllLogisticCarriersStoredOnOneStorageLocation(storageLocationCode, out tordeniaWarehouseCode))
                    {
                        // The scope is completed even though nothing was written, so the early
                        // exit still ends the transaction through the normal path.
                        txScope.Complete();
                        // if all logistics units are in the same place and no place for machine production, then do not generate anything. 
                        return;
                    }

                    // Rewinds for the second pass over the same rows.
                    inventoryDetailsResult.MoveFirst();
                    while (!inventoryDetailsResult.EoF)
                    {
                        // A null or empty currentLocation takes every row. Otherwise only rows
                        // whose StorLocCode matches exactly are used, but the cursor still
                        // advances past the others.
                        if (string.IsNullOrEmpty(currentLocation) || inventoryDetailsResult.GetTypedValue<string>("StorLocCode") == currentLocation)
                        {
                            // The warehouse code from this lookup becomes both the from and to
                            // warehouse of a new order. It is not applied to a reused order.
                            var tordeniaWarehouseInfo = oseProvider.GetTordeniaWarehouseInfo(inventoryDetailsResult.GetTypedValue<string>("StorLocCode"));

                            // This flag can become true only in the checkForExisting branch. It is
                            // read only for reused orders, and those can only come from that same
                            // branch.
                            bool groupArticlesWithTheSameLogisticCarrierOnCommonMoveOrder = false;

                            var logisticUnitIdentKey = inventoryDetailsResult.GetTypedValue<int?>("LogUnitIdentKey");
                            // Rows with no logistic unit key, or a key of 0, produce no line and
                            // no order.
                            if (logisticUnitIdentKey.HasValue && logisticUnitIdentKey.Value != default(int))
                            {
                                // Zero here means no existing order was found, and it sends the
                                // code down the new-order path.
                                int moveOrderDocEntry = default(int);

                                if (logisticUnitIdentKey.HasValue && logisticUnitIdentKey.Value != default(int)
                                    && checkForExisting)
                                {
                                    s_log.DebugFormat(
                                        "GeneratePutAwayProduction - Checking for existing move orders of type 'Put Away Production' that contain the logistic unit identification '{0}'",
                                        logisticUnitIdentKey.Value);

                                    // Looks for orders of type PutAwayProduction with status
                                    // NothingMoved that contain this logistic unit key.
                                    using (var existingMoveOrdersQr = commandProvider.RunQuery(SboCommands
                                        .GetMoveOrderDocEntryForLUID(logisticUnitIdentKey.Value,
                                                                     TordeniaMoveOrderType.PutAwayProduction,
                                                                     TordeniaMoveOrderStatus.NothingMoved,
                                                                     Connection.DbCultureInfo)))
                                    {
                                        s_log.DebugFormat(
                                            "GeneratePutAwayProduction - Found {0} move orders of type 'Put Away Production' for LUID '{1}'.",
                                            existingMoveOrdersQr.RecordCount, logisticUnitIdentKey);
                                        if (existingMoveOrdersQr.RecordCount > 0)
                                        {
                                            // When several orders match, only the DocEntry of the
                                            // current, first record is used.
                                            moveOrderDocEntry =
                                                Convert.ToInt32(
                                                    existingMoveOrdersQr["DocEntry"]);

                                            s_log.InfoFormat(
                                                                "GeneratePutAwayProduction- Taking the first found move order '{0}'.",
                                                                moveOrderDocEntry);
                                        }
                                    }

                                    var logisticUnitIDProvider = new TordeniaLogisticUnitIDProvider(this.Connection);
                                    // Grouping is on when the logistic unit does not hold
                                    // different items, i.e. it carries a single kind of item.
                                    groupArticlesWithTheSameLogisticCarrierOnCommonMoveOrder = !logisticUnitIDProvider.AreThereDifferentItemsOnLogisticUnit(logisticUnitIdentKey.Value);
                                }
                                else
                                {
                                    s_log.Debug("GeneratePutAwayProduction - No search needed for existing move order of type 'Put Away Production'. So creating a new move order.");
                                }

                                bool isNewMoveOrder;
                                TordeniaMoveOrder moveOrder;
                                // When checkForExisting is false, moveOrderDocEntry stays 0, so
                                // every qualifying row gets its own new order.
                                if (moveOrderDocEntry == default(int))
                                {
                                    isNewMoveOrder = true;

                                    moveOrder = moveOrderProvider.GetNewBO();
                                    moveOrder.MoveOrderType = TordeniaMoveOrderType.PutAwayProduction;
                                    moveOrder.Priority = priority;
                                    moveOrder.FromTordeniaWhsCode = tordeniaWarehouseInfo.TordeniaWarehouseCode;
                                    moveOrder.ToTordeniaWhsCode = tordeniaWarehouseInfo.TordeniaWarehouseCode;
                                    // A new order starts as MustBeMovedInOneTime. The loop below
                                    // therefore sets each of its destination keys to the source
                                    // key.
                                    moveOrder.MoveLogUnitIn1Time = TordeniaMoveInOneTime.MustBeMovedInOneTime;
                                    // A null dueDate falls back to the current local time.
                                    moveOrder.DueDate = dueDate ?? DateTime.Now;
                                }
                                else
                                {
                                    isNewMoveOrder = false;

                                    // A DocEntry returned by the query but not loadable by the
                                    // provider raises an exception, which leaves the transaction
                                    // scope uncompleted.
                                    moveOrder = moveOrderProvider.GetBO(moveOrderDocEntry);
                                    if (moveOrder == null)
                                    {
                                        throw new Foundation.FensanixException(
                                            FensanixErrors.MoveOrderNotFoundWithDocEntry(s_log, moveOrderDocEntry));
                                    }

                                    // Keeps the earlier of the two dates. An existing due date of
                                    // the 10th with a new dueDate of the 8th becomes the 8th; a
                                    // new dueDate of the 12th leaves the 10th. A null dueDate
                                    // changes nothing.
                                    if (dueDate.HasValue && moveOrder.DueDate > dueDate.Value)
                                    {
                                        moveOrder.DueDate = dueDate.Value;
                                    }

                                    // Keeps the more urgent priority, where the smaller number
                                    // wins. A new priority of 2 against a stored 4 becomes 2; a
                                    // new 5 against a stored 3 leaves 3.
                                    if (priority < moveOrder.Priority)
                                    {
                                        moveOrder.Priority = priority;
                                    }

                                    if (groupArticlesWithTheSameLogisticCarrierOnCommonMoveOrder)
                                    {
                                        // This runs before the line for the current row is added,
                                        // so it judges only the lines already on the order. When
                                        // grouping is off, the order keeps its stored mode.
                                        moveOrder.MoveLogUnitIn1Time = AreAllSourceLogisticUnitsEqualAndFilledIn(moveOrder);
                                    }
                                }

                                // The item line copies its base document reference, item, quantity
                                // and units from the current row. Its source key is the logistic
                                // unit key already checked to be non-zero.
                                var line = moveOrderProvider.GetNewAddedLine(moveOrder);
                                line.BaseType = inventoryDetailsResult.GetTypedValue<string>("TransType");
                                line.BaseEntry = inventoryDetailsResult.GetTypedValue<int?>("DocEntry");
                                line.BaseLine = inventoryDetailsResult.GetTypedValue<int?>("DocLineNum");
                                line.ItemTransactionalInfoKey =
                                    inventoryDetailsResult.GetTypedValue<int?>("ItemTransactionalInfoKey");
                                line.ItemCode = inventoryDetailsResult.GetTypedValue<string>("ItemCode");
                                line.ItemDescription = inventoryDetailsResult.GetTypedValue<string>("ItemName");
                                line.SourceLogisticUnitIdentKey = logisticUnitIdentKey;
                                line.Quantity = inventoryDetailsResult.GetTypedValue<double>("Quantity");
                                line.SourceStorageLocationCode = inventoryDetailsResult.GetTypedValue<string>("StorLocCode");
                                line.Uom = inventoryDetailsResult.GetTypedValue<string>("Uom");
                                line.QuantityPerUom = inventoryDetailsResult.GetTypedValue<double>("QuantityPerUom");
                                line.QuantityUom2 = inventoryDetailsResult.GetTypedValue<double?>("QuantityUom2");
                                line.Uom2 = inventoryDetailsResult.GetTypedValue<string>("Uom2");
                                TordeniaMoveOrderLine logisticCarrierLine = null;
                                // A carrier line is added only the first time a logistic unit key
                                // is met in this run, and only if the row has a carrier code.
                                // Because the map lives outside the loop, this holds across all
                                // orders of the run. Example: two rows for key 15 with carrier
                                // code set add one carrier line, on the first row's order.
                                if (!storLocCodeWithTransactionalIkMap.ContainsKey(
                                        inventoryDetailsResult.GetTypedValue<int>("LogUnitIdentKey")) &&
                                    !string.IsNullOrEmpty(
                                        inventoryDetailsResult.GetTypedValue<string>("LogisticCarrierCode")))
                                {
                                    storLocCodeWithTransactionalIkMap.Add(
                                        inventoryDetailsResult.GetTypedValue<int>("LogUnitIdentKey"),
                                        inventoryDetailsResult.GetTypedValue<string>("LogisticCarrierCode"));
                                    logisticCarrierLine = moveOrderProvider.GetNewAddedLine(moveOrder);

                                    // The carrier's description comes from the cached item info
                                    // for the carrier code, not from the receipt row.
                                    var itemInfo =
                                        itemInfoProvider.GetCachedItemInfo(
                                            inventoryDetailsResult.GetTypedValue<string>("LogisticCarrierCode"));
                                    logisticCarrierLine.BaseType =
                                        inventoryDetailsResult.GetTypedValue<string>("TransType");
                                    logisticCarrierLine.BaseEntry = inventoryDetailsResult.GetTypedValue<int?>("DocEntry");
                                    logisticCarrierLine.BaseLine =
                                        inventoryDetailsResult.GetTypedValue<int?>("DocLineNum");
                                    logisticCarrierLine.ItemCode =
                                        inventoryDetailsResult.GetTypedValue<string>("LogisticCarrierCode");
                                    logisticCarrierLine.ItemDescription = itemInfo.Description;
                                    logisticCarrierLine.SourceLogisticUnitIdentKey = logisticUnitIdentKey;
                                    // One carrier per logistic unit, so the quantity is fixed at 1
                                    // whatever the row quantity is.
                                    logisticCarrierLine.Quantity = 1;
                                    logisticCarrierLine.SourceStorageLocationCode =
                                        inventoryDetailsResult.GetTypedValue<string>("StorLocCode");
                                    line.Uom = inventoryDetailsResult.GetTypedValue<string>("Uom");
                                    line.QuantityPerUom =
                                        inventoryDetailsResult.GetTypedValue<double>("QuantityPerUom");
                                    line.QuantityUom2 =
                                        inventoryDetailsResult.GetTypedValue<double?>("QuantityUom2");
                                    line.Uom2 = inventoryDetailsResult.GetTypedValue<string>("Uom2");
                                }

                                // Every line of the order gets its destination key set again,
                                // including lines from earlier runs. A mode changed on a reused
                                // order therefore reaches all of them. CanBeInOneTime and
                                // MustBeMovedInOneTime copy the source key; any other mode clears
                                // it.
                                foreach (TordeniaMoveOrderLine moLine in moveOrder.Lines)
                                {
                                    if (moveOrder.MoveLogUnitIn1Time == TordeniaMoveInOneTime.CanBeInOneTime ||
                                        moveOrder.MoveLogUnitIn1Time == TordeniaMoveInOneTime.MustBeMovedInOneTime)
                                    {
                                        moLine.DestinationLogisticUnitIdentKey = moLine.SourceLogisticUnitIdentKey;
                                    }
                                    else
                                    {
                                        moLine.DestinationLogisticUnitIdentKey = null;
                                    }
                                }

                                s_log.DebugFormat(
                                    "GeneratePutAwayProduction - Adding move order of type put away production for LUID '{0}'.",
                                    logisticUnitIdentKey);
                                // The isNewMoveOrder flag chosen above picks between inserting the
                                // order and updating the reused one.
                                if (isNewMoveOrder)
                                {
                                    moveOrderProvider.AddBO(moveOrder);
                                }
                                else
                                {
                                    moveOrderProvider.UpdateBO(moveOrder, false, false);
                                }
                            }
                        }

                        // Advances on every row, including rows filtered out or skipped for a
                        // missing key, so the loop always ends at EoF.
                        inventoryDetailsResult.MoveNext();
                    }

                    // Reached only after every row has been processed without an exception.
                    txScope.Complete();
                }
            }
        }

        #endregion IPutAwayProductionGenerator members
    }
}
