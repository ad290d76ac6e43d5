/*
 * Makes put away move orders that carry whole logistic units to their destination. The inventory
 * detail that a document booked is read row by row, and each logistic unit gets one move order,
 * either new or an existing one where nothing has moved yet. Each detail row becomes a move order
 * line, and a unit's logistic carrier gets one extra line. All orders are saved together in one
 * transaction scope at the end.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Providers;

namespace Fensanix.Sbo.Logex.Data.Generators.PutAwayGenerator
{
    /// <summary>
    /// The put away order generation that the put away generators share.
    /// </summary>
    public static class PutAwayGeneratorBase
    {
        /// <summary>
        /// Logger for this class, named after the declaring type.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Creates one put away move order per logistic unit that the document booked (on currentLocation, or
        /// anywhere when it is empty), the whole unit being its destination. With checkForExisting a put away
        /// order of the unit where nothing is moved yet gets the lines instead. moveFullLogisticUnits: the unit
        /// must be moved in one time; otherwise it can be.
        /// </summary>
        public static void GenerateMoveOrderForWholeLogisticUnit(TordeniaDbConnection connection, int docEntry, SboLinkDocumentType documentType, int priority,
            DateTime? dueDate, bool checkForExisting, string currentLocation, bool moveFullLogisticUnits)
        {
            var commandProvider = new TordeniaCommandProviderInternal(connection);
            var moveOrderProvider = new TordeniaMoveOrderProvider(connection);
            var oseProvider = new TordeniaOseProvider(connection);
            var itemInfoProvider = new TordeniaItemAllConnectionsProvider(connection);
            // Move orders of this call, keyed by logistic unit key, so the rows of one unit share
            // an order.
            var moveOrders = new Dictionary<int, TordeniaMoveOrder>();

            // Reading, creating and saving share this scope; if anything throws before Complete,
            // no order is committed.
            using (var txScope = TordeniaDbConnection.GetNewTransactionScope())
            {
                using (var details = commandProvider.RunQuery(SboCommands.GetQueryGetInventoryDetail(docEntry, ((int)documentType).ToString(), false, connection.DbCultureInfo, connection.DbTool)))
                {
                    while (!details.EoF)
                    {
                        string storLocCode = details.GetTypedValue<string>("StorLocCode");
                        int? luid = details.GetTypedValue<int?>("LogUnitIdentKey");
                        // A row counts only when it lies on the current location (or no location
                        // is given) and carries a nonzero unit key; rows without a unit are
                        // skipped.
                        if ((string.IsNullOrEmpty(currentLocation) || storLocCode == currentLocation) && luid.HasValue && luid.Value != default(int))
                        {
                            TordeniaMoveOrder moveOrder;
                            // True for the first row of a unit in this call; only then is an order
                            // looked up or created, and the carrier line added.
                            bool isNewUnit = !moveOrders.TryGetValue(luid.Value, out moveOrder);
                            if (isNewUnit)
                            {
                                moveOrder = GetExistingMoveOrder(commandProvider, moveOrderProvider, connection, luid.Value, checkForExisting);
                                if (moveOrder == null)
                                {
                                    // The order stays within the warehouse of the row's storage
                                    // location, which is both its source and its target.
                                    string tordeniaWarehouseCode = oseProvider.GetTordeniaWarehouseInfo(storLocCode).TordeniaWarehouseCode;
                                    moveOrder = moveOrderProvider.GetNewBO();
                                    moveOrder.MoveOrderType = TordeniaMoveOrderType.PutAway;
                                    moveOrder.Priority = priority;
                                    moveOrder.FromTordeniaWhsCode = tordeniaWarehouseCode;
                                    moveOrder.ToTordeniaWhsCode = tordeniaWarehouseCode;
                                    // Without a due date, a new order is due now.
                                    moveOrder.DueDate = dueDate ?? DateTime.Now;
                                }
                                else
                                {
                                    // On an existing order the earlier due date and the smaller
                                    // priority number are kept: an order due on day 10 asked for
                                    // day 8 becomes day 8, and priorities 5 and 3 give 3.
                                    if (dueDate.HasValue && moveOrder.DueDate > dueDate.Value)
                                    {
                                        moveOrder.DueDate = dueDate.Value;
                                    }
                                    moveOrder.Priority = Math.Min(priority, moveOrder.Priority);
                                }
                                // Set on existing orders too, so this call's choice replaces the
                                // one the order had.
                                moveOrder.MoveLogUnitIn1Time = moveFullLogisticUnits ? TordeniaMoveInOneTime.MustBeMovedInOneTime : TordeniaMoveInOneTime.CanBeInOneTime;
                                moveOrders.Add(luid.Value, moveOrder);
                            }

                            // One line per detail row, with the row's item, quantity and units.
                            var line = AddLine(moveOrderProvider, moveOrder, details, details.GetTypedValue<string>("ItemCode"), details.GetTypedValue<string>("ItemName"), details.GetTypedValue<double>("Quantity"));
                            line.ItemTransactionalInfoKey = details.GetTypedValue<int?>("ItemTransactionalInfoKey");
                            line.Uom = details.GetTypedValue<string>("Uom");
                            line.QuantityPerUom = details.GetTypedValue<double>("QuantityPerUom");
                            line.QuantityUom2 = details.GetTypedValue<double?>("QuantityUom2");
                            line.Uom2 = details.GetTypedValue<string>("Uom2");

                            // The logistic carrier moves with its unit: one line for the unit.
                            string carrierCode = details.GetTypedValue<string>("LogisticCarrierCode");
                            // The carrier line is added only with the first row of a unit in this
                            // call, with quantity 1 and the description from the cached item info.
                            if (isNewUnit && !string.IsNullOrEmpty(carrierCode))
                            {
                                AddLine(moveOrderProvider, moveOrder, details, carrierCode, itemInfoProvider.GetCachedItemInfo(carrierCode).Description, 1);
                            }
                        }
                        details.MoveNext();
                    }
                }

                foreach (TordeniaMoveOrder moveOrder in moveOrders.Values)
                {
                    s_log.DebugFormat("GenerateMoveOrderForWholeLogisticUnit - Saving the put away move order with {0} lines.", moveOrder.Lines.Count);
                    // Orders built here have no DocEntry and are added; loaded ones already have
                    // one and are updated.
                    if (!moveOrder.DocEntry.HasValue)
                    {
                        moveOrderProvider.AddBO(moveOrder);
                    }
                    else
                    {
                        moveOrderProvider.UpdateBO(moveOrder, false, false);
                    }
                }
                txScope.Complete();
            }
        }

        /// <summary>
        /// Gives null unless checkForExisting is set; otherwise the first put away order of the
        /// unit with nothing moved yet, or null when there is none.
        /// </summary>
        private static TordeniaMoveOrder GetExistingMoveOrder(TordeniaCommandProviderInternal commandProvider, TordeniaMoveOrderProvider moveOrderProvider, TordeniaDbConnection connection, int luid, bool checkForExisting)
        {
            if (!checkForExisting)
            {
                return null;
            }
            using (var existing = commandProvider.RunQuery(SboCommands.GetMoveOrderDocEntryForLUID(luid, TordeniaMoveOrderType.PutAway, TordeniaMoveOrderStatus.NothingMoved, connection.DbCultureInfo)))
            {
                return existing.RecordCount > 0 ? moveOrderProvider.GetBO(Convert.ToInt32(existing["DocEntry"])) : null;
            }
        }

        /// <summary>
        /// Each line takes its base document, source location and unit from the current detail row.
        /// Its destination unit is the source unit, which is what makes the whole unit the target.
        /// </summary>
        private static TordeniaMoveOrderLine AddLine(TordeniaMoveOrderProvider moveOrderProvider, TordeniaMoveOrder moveOrder, ISboRecordset details, string itemCode, string itemDescription, double quantity)
        {
            var line = moveOrderProvider.GetNewAddedLine(moveOrder);
            line.BaseType = details.GetTypedValue<string>("TransType");
            line.BaseEntry = details.GetTypedValue<int?>("DocEntry");
            line.BaseLine = details.GetTypedValue<int?>("DocLineNum");
            line.ItemCode = itemCode;
            line.ItemDescription = itemDescription;
            line.Quantity = quantity;
            line.SourceStorageLocationCode = details.GetTypedValue<string>("StorLocCode");
            line.SourceLogisticUnitIdentKey = details.GetTypedValue<int?>("LogUnitIdentKey");
            line.DestinationLogisticUnitIdentKey = line.SourceLogisticUnitIdentKey;
            return line;
        }
    }
}
