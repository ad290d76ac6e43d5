/*
 * Creates replenishment move orders that bring stock into storage locations, all inside one
 * transaction scope. CreateReplenishOrders reads its options from a parameter dictionary,
 * optionally collects locked LUIDs, closes replenishment orders and gathers the quality statuses
 * allowed for replenishment. It then walks each warehouse and each location to replenish, works
 * out the quantity needed (optionally raised by pick list demand) and calls MakeReplenishOrder.
 * MakeReplenishOrder reuses a not-picked order with status "N" or builds a new one, then fills its
 * lines from inventory rows in the order the inventory query returns them. A dictionary of stock
 * already assigned is passed into and returned from every MakeReplenishOrder call, so later
 * locations do not claim the same stock twice.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Transactions;

using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Sbo.Logex.Data.ViewObjects;
using Fensanix.Foundation.Data.Sbo.Utilities;

namespace Fensanix.Sbo.Logex.Data.Generators.ReplenishmentGenerators
{

 /// <summary>
    /// The default implementation for the replenishment generator
    /// </summary>
    public class DefaultReplenishmentGenerator : SboProvider, IReplenishmentGenerator
    {

        #region Consts and Enums
        /// <summary>
        /// All grouping names used in form selection editors like dropdown, listbox, ...
        /// </summary>
        public static class Grouping
        {
            /// <summary>
            /// The group name for the General properties grid category.
            /// </summary>
            public const string General = "General";
        }

        /// <summary>
        /// The internal IDs used for querying the ReplenishmentGeneratorParameterProvider and ReplenishmentGeneratorParameterViewProvider
        /// </summary>
        public static class IDs
        {
            /// <summary>
            /// The external code of the replenishment generator
            /// </summary>
            public const string ExtCode = "DEREPGEN";
            /// <summary>
            /// The external code of the close existing first parameter
            /// </summary>
            public const string ExtParamCloseExistingFirst = ExtCode + ".RG-CEF";
            /// <summary>
            /// The external code of the group skip stock when LUID blocked parameter
            /// </summary>
            public const string ExtParamGroupSkipStockWhenLUIDBlocked = ExtCode + ".RG-SLB";
            /// <summary>
            /// The external code of the take in account pick lists parameter
            /// </summary>
            public const string ExtParamTakeInAccountPickLists = ExtCode + ".RG-TPL";
            /// <summary>
            /// The external code of the pick list due date range in days parameter
            /// </summary>
            public const string ExtParamPickListDueDateRangeInDays = ExtCode + ".RG-PLDR";
            /// <summary>
            /// The external code of the stock order by parameter
            /// </summary>
            public const string ExtParamStockOrderBy = ExtCode + ".RG-SOB";
            /// <summary>
            /// The external code of the remove sscc on execution parameter
            /// </summary>
            public const string ExtParamRemoveSsccOnExecution = ExtCode + ".RG-RSOE";
            /// <summary>
            /// The external code of the select zone parameter
            /// </summary>
            public const string ExtParamSelectZone = ExtCode + ".RG-SZ";
            /// <summary>
            /// The external code of the orders view name parameter
            /// </summary>
            public const string ExtParamOrdersViewName = ExtCode + ".RG-VN";
            /// <summary>
            /// The external code of the orders orders view order by parameter
            /// </summary>
            public const string ExtParamOrdersOrdersViewOrderBy = ExtCode + ".RG-OB";
        }
        #endregion
        #region Loggers
        /// <summary>
        /// One logger for the class, resolved from the declaring type through reflection.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        /// <summary>
        /// Creates a new <see cref="DefaultReplenishmentGenerator"/> instance.
        /// </summary>
        public DefaultReplenishmentGenerator()
        {
        }

        /// <summary>
        /// Creates a new <see cref="DefaultReplenishmentGenerator"/> instance using provided <paramref name="conn"/> instance.
        /// </summary>
        /// <param name="conn">Connection instance.</param>
        public DefaultReplenishmentGenerator(ISboConnection conn)
        {
            // The `as` cast leaves Connection null when the passed connection is not a
            // TordeniaDbConnection.
            Connection = conn as TordeniaDbConnection;
        }

        /// <summary>
        /// Creates the replenishment orders for the given location codes
        /// </summary>
        /// <param name="parameters">Parameters for the replenish orders. RG-CEF -> Closes all the open replenishment orders for the given location codes. RG-SLB -> Skip if stock is not located on blocked LUID.
        /// RG-TPL -> Take pick lists into account. RG-PLDR -> Pick list delivery date range in days. RG-SOB -> Stock order by.</param>
        /// <param name="locationCodes">The codes of the locations to replenish.</param>
        public void CreateReplenishOrders(TordeniaDictionary<string, TordeniaParameterValue> parameters, System.Collections.Generic.List<string> locationCodes)
        {
            // Parameters are read by their short codes ("RG-CEF" and so on), not by the prefixed
            // codes in IDs; the last argument is the fallback handed to the provider, so the
            // defaults are false, false, false, 5 days and "FEFO".
            bool closeExistingFirst = TordeniaParameterValueProvider.GetParameterValue<bool>(parameters, "RG-CEF", false);
            bool skipStockWhenLUIDBlocked = TordeniaParameterValueProvider.GetParameterValue<bool>(parameters, "RG-SLB", false);
            bool takeInAccountPickLists = TordeniaParameterValueProvider.GetParameterValue<bool>(parameters, "RG-TPL", false);
            int rangeInDays = TordeniaParameterValueProvider.GetParameterValue<int>(parameters, "RG-PLDR", 5);
            string orderBy = TordeniaParameterValueProvider.GetParameterValue<string>(parameters, "RG-SOB", "FEFO");

            // Every query, close and write below runs in this one scope, and nothing is kept
            // unless trans.Complete is reached.
            using (TransactionScope trans = TordeniaDbConnection.GetNewTransactionScope())
            {
                // The connection must be enlisted explicitly in the ambient transaction so that
                // its commands take part in the scope.
                Connection.EnlistTransaction(System.Transactions.Transaction.Current);

                // Stays null when LUID skipping is off; MakeReplenishOrder checks for null before
                // Contains, so null means no LUID filtering at all.
                Collection<int> listOfLockedLUID = null;
                // Maps an inventory key (item, quality status, transactional key, LUID, location)
                // to the quantity already put on replenish lines during this run; it lives across
                // all warehouses and locations.
                TordeniaDictionary<string, double> listOfUsedStock = new TordeniaDictionary<string, double>();
                var moveOrderProvider = new TordeniaMoveOrderProvider(Connection);

                string query;

                if (skipStockWhenLUIDBlocked)
                {
                    listOfLockedLUID = new Collection<int>();
                    // Loads every locked LUID once up front, reading the LogUnitIdentKey column of
                    // each row.
                    query = SboCommands.GetQueryGetAllLockedLUID();
                    using (var resLockedLuids = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
                    {
                        while (!resLockedLuids.EoF)
                        {
                            listOfLockedLUID.Add(resLockedLuids.GetTypedValue<int>("LogUnitIdentKey"));
                            resLockedLuids.MoveNext();
                        }
                    }
                }

                if (closeExistingFirst)
                {
                    // Closes only the open replenishment orders for the requested location codes.
                    moveOrderProvider.CloseAllOpenReplenismentOrders(locationCodes);
                }

                // Runs on every call, whatever the close-existing option says.
                moveOrderProvider.CloseVoidReplenismentOrders();
                var qualityStatusProvider = new TordeniaQualityStatusProvider(Connection);
                Collection<string> qualityStatusCodes = new Collection<string>();
                // Collects the codes of quality statuses allowed for replenishment; inventory with
                // other statuses is not offered to MakeReplenishOrder.
                using (TordeniaGetAllQualityStatusesView qualityStatusesView = qualityStatusProvider.GetQualityStatusesAllowedForReplenish())
                {
                    while (!qualityStatusesView.EoF)
                    {
                        qualityStatusCodes.Add(qualityStatusesView.Code);
                        qualityStatusesView.MoveNext();
                    }
                    
                }
                if (qualityStatusCodes.Count == 0)
                {
                    s_log.WarnFormat("There are no quality statuses that are allowed for replenishment. So no replenishment is done.");
                    // Returning here leaves the scope without trans.Complete, so the close
                    // operations above are rolled back with it.
                    return;
                }
                var whProvider = new TordeniaOseWarehouseProvider(Connection);
                //loop over all warehouses
                using (TordeniaGetAllOseWarehousesView whView =
                    whProvider.GetAllOseWarehousesNotCancelled(false, true))
                {
                    // Processes warehouses one at a time; each warehouse's locations are queried
                    // separately.
                    while (!whView.EoF)
                    {
                        string pWhCode = whView.Code;
                        // Recreated for each warehouse so that pick list demand from one warehouse
                        // never feeds locations in another.
                        TordeniaDictionary<string, double> listOfPickedQuansByItemNoLocation = new TordeniaDictionary<string, double>();
                        if (takeInAccountPickLists)
                        {
                            // Pick list quantities are limited to rangeInDays and to the current
                            // warehouse.
                            query = SboCommands.GetAllPickListQuantitiesByItemNoLocation(rangeInDays,
                                Connection.DbCultureInfo, Connection.DbTool, pWhCode);

                            using (var resultsPickedQuantities = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
                            {
                                while (!resultsPickedQuantities.EoF)
                                {
                                    string itemCode = resultsPickedQuantities.GetTypedValue<string>("ItemCode");
                                    double quantity = resultsPickedQuantities.GetTypedValue<double>("Quantity");

                                    // Several rows for the same item code are summed; for example,
                                    // rows of 3 and 4 for one item give 7.
                                    if (!listOfPickedQuansByItemNoLocation.ContainsKey(itemCode))
                                    {
                                        listOfPickedQuansByItemNoLocation.Add(itemCode, 0);
                                    }
                                    listOfPickedQuansByItemNoLocation[itemCode] += quantity;
                                    resultsPickedQuantities.MoveNext();
                                }
                            }
                        }
                        // Only the requested location codes that belong to the current warehouse
                        // come back.
                        query = SboCommands.GetQueryGetLocationsToReplenish(locationCodes, Connection.DbTool, pWhCode);
                        using (var res = SboRecordsetHelperCommon.RunQuery<TordeniaLocationsToReplenishView>(s_log, query, Connection))
                        {
                            while (!res.EoF)
                            {
                                try
                                {
                                    // Without pick lists the view's own replenish quantity is used
                                    // unchanged.
                                    double quantityNeeded = res.QtyToReplenish;

                                    if (takeInAccountPickLists)
                                    {
                                        // Takes the pick list quantity but caps it at the free
                                        // room, Max minus on-order minus on-location; for example
                                        // Max 50, on order 5, on location 20 gives room 25, and a
                                        // pick list quantity of 10 gives 10.
                                        quantityNeeded = Math.Min(res.QtyToReplenishPickList,
                                            res.MaxNumberOfItems - res.QtyOnRepOrder - res.QtyOnStorLoc);
                                        // Remaining picked demand for the item tops up the
                                        // quantity, up to the free room; it is pooled per item
                                        // code, so the first location of an item drains it.
                                        if (listOfPickedQuansByItemNoLocation.ContainsKey(res.ItemCode) &&
                                            listOfPickedQuansByItemNoLocation[res.ItemCode] > 0.0 &&

                                            quantityNeeded < res.MaxNumberOfItems - res.QtyOnRepOrder - res.QtyOnStorLoc)
                                        {
                                            // Continuing the example, leftover room is 25 - 10 =
                                            // 15, and with 8 picked it becomes min(15, 8) = 8, so
                                            // 18 is needed and the item's picked pool drops to 0.
                                            double leftover = res.MaxNumberOfItems - res.QtyOnRepOrder -
                                                              res.QtyOnStorLoc - quantityNeeded;

                                            leftover = Math.Min(leftover, listOfPickedQuansByItemNoLocation[res.ItemCode]);

                                            quantityNeeded += leftover;
                                            listOfPickedQuansByItemNoLocation[res.ItemCode] -= leftover;
                                        }
                                    }
                                    // Negative quantities are skipped; zero still goes through,
                                    // and MakeReplenishOrder treats zero as one piece.
                                    if (quantityNeeded >= 0)
                                    {
                                        // The returned dictionary carries the stock assignments on
                                        // to the next location.
                                        listOfUsedStock = MakeReplenishOrder(quantityNeeded,
                                            res.ItemCode,
                                            res.StorLocCode,
                                            res.ReplenishQty,
                                            qualityStatusCodes,
                                            listOfLockedLUID,
                                            listOfUsedStock,
                                            orderBy,
                                            res.MaxNumberOfItems);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    // A failure for one location is logged and the loop moves on;
                                    // the other locations still commit when the scope completes.
                                    s_log.Error(string.Format("Could not create replenish move-order for {0} on {1}", res.ItemCode, res.StorLocCode), ex);
                                }
                                finally
                                {
                                    // Advancing in finally keeps the loop from repeating the same
                                    // row after an exception.
                                    res.MoveNext();
                                }
                            }
                        }
                        // Moves to the next warehouse only after all its locations are done.
                        whView.MoveNext();
                    }
                }
                // Commits everything done since the scope was opened.
                trans.Complete();
            }
        }

        /// <summary>
        /// Adds to or creates one replenish move order for an item and destination location, taking
        /// stock row by row until the rounded quantity is covered. It updates listOfUsedStock in
        /// place and returns it, so the caller can pass it on to the next location.
        /// </summary>
        private TordeniaDictionary<string, double> MakeReplenishOrder(
             double quantity,
             string itemCode,
             string destinationLocation,
             double replenishQuantity,
             Collection<string> qualityStatusCodes,
             Collection<int> listOfLockedLUID,
             TordeniaDictionary<string, double> listOfUsedStock,
             string orderBy,
             double maxQuantity)
        {
            // Each call creates its own providers on the shared connection.
            var invProvider = new TordeniaInventoryProvider(Connection);
            var moveOrderProvider = new TordeniaMoveOrderProvider(Connection);
            var oseGeneralProvider = new TordeniaOseGeneralProvider(Connection);
            var priorityProvider = new TordeniaPriorityProvider(Connection);

            TordeniaMoveOrder replenishOrder = null;

            // The pack size is raised to at least 1, so the rounding below never divides by zero;
            // for example 0.5 becomes 1.
            if (replenishQuantity < 1)
            {
                replenishQuantity = 1;
            }
            try
            {
                // Reads the replenish orders for this item and destination that are not yet
                // picked.
                using (var openMoveOrders = GetNotPickedReplenishOrders(itemCode, destinationLocation))
                {
                    int? pickableOrder = null;
                    while (!openMoveOrders.EoF)
                    {
                        // Only status "N" rows qualify; since the variable is overwritten, the
                        // last such row in the result wins.
                        if (openMoveOrders.GetTypedValue<string>("MoveOrderStatus").Equals("N"))
                        {
                            pickableOrder = openMoveOrders.GetTypedValue<int?>("DocEntry");
                        }
                        openMoveOrders.MoveNext();
                    }

                    // Rounds the need up to whole pack multiples and caps it at the location
                    // maximum; for example need 7, pack 5, max 50 gives ceil(1.4) * 5 = 10.
                    double amountEngaged = Math.Min(maxQuantity, (Math.Ceiling(quantity / replenishQuantity) * replenishQuantity));

                    // A zero need still asks for one piece rounded up to a pack, for example
                    // ceil(1/5) * 5 = 5, capped by the maximum.
                    if (quantity == 0.0)
                    {
                        amountEngaged = Math.Min(maxQuantity, (Math.Ceiling(1 / replenishQuantity) * replenishQuantity));
                    }

                    // The destination's warehouse is used for both ends of a new order, so
                    // replenishment stays within that warehouse.
                    string toWhsCode = oseGeneralProvider.GetWarehouseOfElement(destinationLocation);
                    bool isReplOrderExisting = false;
                    if (pickableOrder != null)
                    {
                        // An existing order is reused, so new lines are appended to it and its
                        // current lines may be resized.
                        replenishOrder = moveOrderProvider.GetBO((int)pickableOrder);
                        isReplOrderExisting = true;
                    }
                    else
                    {
                        // A new order starts as not moved, of replenish type, due now and with the
                        // default priority.
                        replenishOrder = moveOrderProvider.GetNewBO();
                        replenishOrder.DueDate = DateTime.Now;
                        replenishOrder.MoveOrderStatus = TordeniaMoveOrderStatus.NothingMoved;
                        replenishOrder.MoveOrderType = TordeniaMoveOrderType.Replenish;
                        replenishOrder.Priority = priorityProvider.GetDefaultPriority().Sequence;
                        replenishOrder.ToTordeniaWhsCode = toWhsCode;
                        replenishOrder.FromTordeniaWhsCode = toWhsCode;
                    }
                    // Inventory comes back in the order named by orderBy ("FEFO" by default), and
                    // lines are filled in that order.
                    using (var invRes = invProvider.GetInventoryForFEFOForReplenishment(destinationLocation, toWhsCode, itemCode, qualityStatusCodes, orderBy))
                    {
                        while (!invRes.EoF)
                        {
                            // Stock on a locked LUID is passed over only when the locked list was
                            // built.
                            if ((invRes.LUID != null) && listOfLockedLUID != null && (listOfLockedLUID.Contains((int)invRes.LUID)))
                            {
                                invRes.MoveNext();
                                continue;
                            }

                            // Null transactional keys and LUIDs are written as NO_ITRI and
                            // NO_LUID, so such rows still get distinct keys; for example
                            // "A|Q1|NO_ITRI|17|L1".
                            string itemLocInvKey = string.Format("{0}|{1}|{2}|{3}|{4}", invRes.ItemCode, invRes.QualityStatusCode, invRes.ItemTransactionalKey == null ? "NO_ITRI" : invRes.ItemTransactionalKey.ToString(), invRes.LUID == null ? "NO_LUID" : invRes.LUID.ToString(), invRes.StorLocCode);

                            double totalquantity = invRes.Quantity;

                            if (!listOfUsedStock.ContainsKey(itemLocInvKey))
                            {
                                listOfUsedStock.Add(itemLocInvKey, 0);
                            }

                            // Available stock is the row quantity minus what earlier locations or
                            // lines in this run have already taken from it.
                            totalquantity = totalquantity - listOfUsedStock[itemLocInvKey];
                            if (totalquantity > 0)
                            {
                                //First calculate quantity, the qty to move is minimum 1 piece or minimum 1 pallet
                                //move order is filled starting with the most expired items
                                TordeniaMoveOrderLine newRomovasLine = GetMoveOrderLine(replenishOrder,
                                    invRes.ItemTransactionalKey,
                                    invRes.LUID,
                                    invRes.QualityStatusCode,
                                    invRes.StorLocCode,
                                    itemCode);
                                // No matching not-moved line exists, so a new one is added for
                                // this source stock.
                                if (newRomovasLine == null)
                                {
                                    newRomovasLine = moveOrderProvider.GetNewAddedLine(replenishOrder);
                                    newRomovasLine.ItemTransactionalInfoKey = invRes.ItemTransactionalKey;
                                    newRomovasLine.DestinationStorageLocationCode = destinationLocation;
                                    newRomovasLine.ItemCode = invRes.ItemCode;
                                    newRomovasLine.ItemDescription = invRes.ItemName;
                                    newRomovasLine.QualityStatusCode = invRes.QualityStatusCode;

                                    // The line takes whichever is smaller, the remaining need or
                                    // the available stock.
                                    newRomovasLine.Quantity = Math.Min(amountEngaged, totalquantity);
                                    newRomovasLine.SourceLogisticUnitIdentKey = invRes.LUID;
                                    newRomovasLine.SourceStorageLocationCode = invRes.StorLocCode;
                                    newRomovasLine.Uom = invRes.Uom;
                                    // Quantity per unit of measure is fixed at 1.
                                    newRomovasLine.QuantityPerUom = 1;

                                    //if this line pallets quantity exactly the hole LUID we know this is a mono pallet
                                    if (invRes.LUID != null &&
                                        invProvider.IsFullMonoPallet((int)invRes.LUID, newRomovasLine.ItemCode,
                                        newRomovasLine.Quantity))
                                    {
                                        //set the destination SSCC to the existing SSCC
                                        newRomovasLine.DestinationLogisticUnitIdentKey = invRes.LUID;
                                    }

                                    // The remaining need and the used-stock total both shift by
                                    // the line's quantity.
                                    amountEngaged = amountEngaged - newRomovasLine.Quantity;
                                    listOfUsedStock[itemLocInvKey] = listOfUsedStock[itemLocInvKey] + newRomovasLine.Quantity;
                                }
                                else
                                {
                                    // The existing line wants at least what is available, so it is
                                    // cut down to the available stock.
                                    if (newRomovasLine.Quantity >= totalquantity)
                                    {
                                        double difference = newRomovasLine.Quantity - totalquantity;
                                        if (difference != 0)
                                        {
                                            moveOrderProvider.ChangeQuantity(totalquantity,
                                                            newRomovasLine);
                                            amountEngaged += difference;
                                            listOfUsedStock[itemLocInvKey] = listOfUsedStock[itemLocInvKey] - difference;
                                        }
                                    }
                                    else
                                    {
                                        //If the quantity in the old line is less than the quantity of the new line, the quantity of the new line is set to the maximum quantity of the PIL (available quantity)
                                        double oldQuantity = newRomovasLine.Quantity;
                                        // The line grows by at most the remaining need and at most
                                        // to the available stock; for example old 4, available 10,
                                        // need 5 gives min(10, 9) = 9, and the need drops to 0.
                                        moveOrderProvider.ChangeQuantity(Math.Min(totalquantity,
                                            amountEngaged + oldQuantity),
                                                            newRomovasLine);
                                        amountEngaged -= (newRomovasLine.Quantity - oldQuantity);
                                        listOfUsedStock[itemLocInvKey] = listOfUsedStock[itemLocInvKey] + newRomovasLine.Quantity - oldQuantity;
                                    }

                                    //this line pallets quantity exactly the hole LUID we know this is a mono pallet
                                    if (invRes.LUID != null &&
                                        invProvider.IsFullMonoPallet((int)invRes.LUID, newRomovasLine.ItemCode,
                                        newRomovasLine.Quantity))
                                    {
                                        //set the destination SSCC to the existing SSCC
                                        newRomovasLine.DestinationLogisticUnitIdentKey = invRes.LUID;
                                        // This continue skips the need check below, so the loop
                                        // goes on to the next inventory row even when the need is
                                        // covered.
                                        invRes.MoveNext();
                                        continue;
                                    }

                                    // A line that is no longer a full pallet loses any destination
                                    // LUID set earlier.
                                    newRomovasLine.DestinationLogisticUnitIdentKey = null;

                                }
                            }

                            // Stops reading inventory once the rounded need is covered.
                            if (amountEngaged <= 0)
                            {
                                break;
                            }
                            invRes.MoveNext();
                        }
                    }

                    // remove lines with 0 quantity
                    for (int i = replenishOrder.Lines.Count - 1; i >= 0; i--)
                    {
                        // Walking backwards keeps RemoveAt from shifting entries not yet checked;
                        // lines cut to zero or less are dropped, including lines of a reused
                        // order.
                        if (replenishOrder.Lines[i].Quantity <= 0)
                        {
                            replenishOrder.Lines.RemoveAt(i);
                        }
                    }

                    //If its not empty update otherwise do nothing
                    if (replenishOrder.Lines.Count > 0)
                    {
                        // A reused order is updated and a new one is added; an order with no lines
                        // left is not written.
                        if (isReplOrderExisting)
                        {
                            moveOrderProvider.UpdateBO(replenishOrder, false, false);
                        }
                        else
                        {
                            moveOrderProvider.AddBO(replenishOrder);
                        }
                    }
                    if (amountEngaged > 0)
                    {
                        // Whatever need is left after all inventory rows is logged as the missing
                        // quantity.
                        s_log.WarnFormat("There is not enough stock available to replenish the location with code '{0}' for item with code '{1}'. There are '{2}' items missing.", destinationLocation, itemCode, amountEngaged);
                    }
                }
            }
            finally
            {
                // The order object is disposed even when building or saving it throws.
                if (replenishOrder != null)
                {
                    replenishOrder.Dispose();
                }
            }
            // Returns the same dictionary instance that was passed in, with this call's changes.
            return listOfUsedStock;
        }

        /// <summary>
        /// Finds the first line on the order with the same transactional key, source LUID, quality
        /// status, source location and item code that is still not moved, or returns null. The
        /// strings are compared ordinally, so case matters, and two null keys count as equal.
        /// </summary>
        private static TordeniaMoveOrderLine GetMoveOrderLine(TordeniaMoveOrder replenishOrder, int? itemTransactionalInfoKey, int? luid, string qualityStatusCode, string sourceStorLocCode, string itemCode)
        {
            TordeniaMoveOrderLine newMoveOrderLine = null;
            bool foundLine = false;

            foreach (TordeniaMoveOrderLine moveOrderLine in replenishOrder.Lines)
            {
                if (moveOrderLine.ItemTransactionalInfoKey == itemTransactionalInfoKey && moveOrderLine.SourceLogisticUnitIdentKey == luid
                    && String.CompareOrdinal(moveOrderLine.QualityStatusCode, qualityStatusCode) == 0
                    && String.CompareOrdinal(moveOrderLine.SourceStorageLocationCode, sourceStorLocCode) == 0
                    && String.CompareOrdinal(moveOrderLine.ItemCode, itemCode) == 0
                    && moveOrderLine.MoveOrderLineStatus == TordeniaMoveOrderStatus.NothingMoved)
                {
                    newMoveOrderLine = moveOrderLine;
                    foundLine = true;
                    break;
                }
            }

            if (!foundLine)
            {
                return null;
            }
            return newMoveOrderLine;
        }

        /// <summary>
        /// Runs the not-picked replenish order query for one item and destination; the caller
        /// disposes the returned recordset.
        /// </summary>
        private ISboRecordset GetNotPickedReplenishOrders(string itemCode, string destinationCode)
        {
            string query = SboCommands.GetQueryGetNotPickedReplenishOrders(itemCode, destinationCode, Connection.DbCultureInfo);
            return SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null);
        }
    }
}
