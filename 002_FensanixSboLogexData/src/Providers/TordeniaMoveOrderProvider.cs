using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Transactions;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Shared.Enums;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the move orders (TORDENIA_MOHE / TORDENIA_MOLI): the stock to be moved, which
    /// the moves based on their lines consume.
    /// </summary>
    public class TordeniaMoveOrderProvider : TordeniaDocumentProvider<TordeniaMoveOrder, TordeniaMoveOrderLine>
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TordeniaMoveOrderProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// A new move order in memory; it is saved by AddBO once its lines are added.
        /// </summary>
        public TordeniaMoveOrder CreateMoveOrder(string fromTordeniaWhsCode, string toTordeniaWhsCode, int priority, string remarks, DateTime dueDate, MoveInOneTime moveLogUnitIn1Time)
        {
            TordeniaMoveOrder moveOrder = GetNewBO();
            moveOrder.FromTordeniaWhsCode = fromTordeniaWhsCode;
            moveOrder.ToTordeniaWhsCode = toTordeniaWhsCode;
            moveOrder.Priority = priority;
            moveOrder.Remarks = remarks;
            moveOrder.DueDate = dueDate;
            moveOrder.MoveLogUnitIn1Time = (TordeniaMoveInOneTime)moveLogUnitIn1Time;
            moveOrder.MoveOrderStatus = TordeniaMoveOrderStatus.NothingMoved;
            return moveOrder;
        }

        /// <summary>
        /// Adds the quantity to the line of the order in memory that moves the same stock (item,
        /// transactional info, quality status, source and destination), or adds a line for it.
        /// </summary>
        public TordeniaMoveOrderLine AddOrUpdateMoveOrderLineInMemory(TordeniaMoveOrder moveOrder, string itemCode, TordeniaItemInfo itemInfo, string qualityStatusCode,
            string sourceStorageLocationCode, string destinationStorageLocationCode, double quantity, int? itemTransactionalInfoKey,
            int? sourceLogisticUnitIdentKey, int? destinationLogisticUnitIdentKey, MoveOrderStockLevel stockLevel, string uom, string uom2)
        {
            TordeniaMoveOrderLine line = moveOrder.Lines.FirstOrDefault(l => l.ItemCode == itemCode
                && l.ItemTransactionalInfoKey == itemTransactionalInfoKey
                && l.QualityStatusCode == qualityStatusCode
                && l.SourceStorageLocationCode == sourceStorageLocationCode
                && l.DestinationStorageLocationCode == destinationStorageLocationCode
                && l.SourceLogisticUnitIdentKey == sourceLogisticUnitIdentKey
                && l.DestinationLogisticUnitIdentKey == destinationLogisticUnitIdentKey);

            if (line != null)
            {
                ChangeQuantity(line.Quantity + quantity, line);
                return line;
            }

            line = GetNewAddedLine(moveOrder);
            line.ItemCode = itemCode;
            line.ItemDescription = itemInfo.Description;
            line.QualityStatusCode = qualityStatusCode;
            line.SourceStorageLocationCode = sourceStorageLocationCode;
            line.DestinationStorageLocationCode = destinationStorageLocationCode;
            line.ItemTransactionalInfoKey = itemTransactionalInfoKey;
            line.SourceLogisticUnitIdentKey = sourceLogisticUnitIdentKey;
            line.DestinationLogisticUnitIdentKey = destinationLogisticUnitIdentKey;
            line.StockLevel = (TordeniaMoveOrderStockLevel)stockLevel;
            line.Uom = uom ?? itemInfo.InventoryUom;
            line.Uom2 = uom2;
            line.QuantityPerUom = 1;
            line.Quantity = quantity;
            line.OpenQuantity = quantity;
            return line;
        }

        /// <summary>
        /// Sets the quantity of a line; what was already moved of a stored line stays moved, and a
        /// line not stored yet is open for all of it.
        /// </summary>
        public void ChangeQuantity(double quantity, TordeniaMoveOrderLine line)
        {
            double moved = line.LineNum.HasValue ? line.Quantity - line.OpenQuantity : 0;
            line.Quantity = quantity;
            line.OpenQuantity = Math.Max(quantity - moved, 0);
        }

        /// <summary>
        /// A line added to the order is open for its whole quantity.
        /// </summary>
        protected override void AddLine(SboBusinessObject bo, TordeniaBusinessObjectLine line)
        {
            var moveOrderLine = (TordeniaMoveOrderLine)line;
            moveOrderLine.OpenQuantity = moveOrderLine.Quantity;
            moveOrderLine.OpenQuantityUom2 = moveOrderLine.QuantityUom2;
            base.AddLine(bo, line);
        }

        /// <summary>
        /// The part of a move order line that a move line based on it moved is no longer open; a
        /// line with nothing left open is closed.
        /// </summary>
        public void ConsumeMoveOrderLineByMoveLine(TordeniaMoveLine moveLine)
        {
            if (!SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_MOHE, moveLine.BaseType) || moveLine.BaseEntry == null || moveLine.BaseLine == null)
            {
                return;
            }

            using (TordeniaMoveOrderLine line = GetDocLineOfBO(moveLine.BaseEntry.Value, moveLine.BaseLine.Value, true))
            {
                if (line == null)
                {
                    return;
                }

                // The move line counts in its own unit; the order line in its unit.
                line.OpenQuantity = Math.Max(line.OpenQuantity - moveLine.Quantity * moveLine.QuantityPerUom / line.QuantityPerUom, 0);
                if (line.OpenQuantityUom2.HasValue && moveLine.QuantityUom2.HasValue)
                {
                    line.OpenQuantityUom2 = Math.Max(line.OpenQuantityUom2.Value - moveLine.QuantityUom2.Value, 0);
                }

                if (line.OpenQuantity <= 0)
                {
                    CloseLine(line);
                }

                UpdateLineOfBO(line);
            }
        }

        /// <summary>
        /// Closes the move order when nothing but logistic carriers is left open on it.
        /// </summary>
        public void CloseMoveOrderIfPossible(int docEntry)
        {
            TordeniaItemAllConnectionsProvider itemProvider = new TordeniaItemAllConnectionsProvider(Connection);
            using (TordeniaMoveOrder moveOrder = GetBO(docEntry))
            {
                if (moveOrder != null && moveOrder.DocStatus == TordeniaDocumentStatus.Open
                    && moveOrder.Lines.All(l => l.LineStatus != TordeniaDocumentLineStatus.Open || itemProvider.GetCachedItemInfo(l.ItemCode).IsLogisticCarrier))
                {
                    CloseDocument(moveOrder);
                }
            }
        }

        /// <summary>
        /// Closes the open replenishment orders of the locations from which nothing was moved yet.
        /// </summary>
        public void CloseAllOpenReplenismentOrders(List<string> locationCodes)
        {
            CloseMoveOrders(SboCommands.GetQueryGetAllOpenNotMovedReplenishOrders(locationCodes, Connection.DbCultureInfo));
        }

        /// <summary>
        /// Closes the open replenishment orders that can no longer be carried out.
        /// </summary>
        public void CloseVoidReplenismentOrders()
        {
            CloseMoveOrders(SboCommands.GetQueryGetVoidReplenishOrders(Connection.DbTool).ToString());
        }

        private void CloseMoveOrders(string docEntryQuery)
        {
            List<int> docEntries = new List<int>();
            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, docEntryQuery, Connection))
            {
                while (!rs.EoF)
                {
                    int docEntry = rs.GetTypedValue<int>("DocEntry");
                    if (!docEntries.Contains(docEntry))
                    {
                        docEntries.Add(docEntry);
                    }

                    rs.MoveNext();
                }
            }

            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                foreach (int docEntry in docEntries)
                {
                    using (TordeniaMoveOrder moveOrder = GetBO(docEntry))
                    {
                        CloseDocument(moveOrder);
                    }
                }

                scope.Complete();
            }
        }
    }
}
