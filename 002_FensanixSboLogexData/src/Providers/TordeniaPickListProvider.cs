using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Transactions;
using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers.Generics;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    public partial class TordeniaPickListProvider : TordeniaDocumentProvider<TordeniaPickList, TordeniaPickListLine>
    {
        public void LockPickList(int docEntry)
        {
            // A lock held by another user blocks locking only when LockedBy is set and greater
            // than zero, so null and 0 both count as unlocked. Re-locking a list the current user
            // already holds is allowed and just writes the same user again.
            if (s_log.IsDebugEnabled)
                s_log.DebugFormat("Trying to lock pick list with docEntry '{0}' by user '{1}'", docEntry, Connection.InternalKeySboUser);

            using (var pickList = GetBO(docEntry))
            {
                if (pickList != null)
                {
                    if (pickList.LockedBy != null && pickList.LockedBy.Value > 0 && pickList.LockedBy.Value != Connection.InternalKeySboUser)
                        throw new FensanixException(FensanixErrors.PickListAlreadyLocked(s_log, pickList.LockedBy.Value, docEntry));
                    else if (pickList.DocStatus == TordeniaDocumentStatus.Closed)
                        throw new FensanixException(FensanixErrors.CannotLockClosedPickList(s_log, docEntry));
                    else
                    {
                        // The lock is only the LockedBy field on the pick list document. It
                        // becomes visible to others once UpdateBO stores it.
                        pickList.LockedBy = Connection.InternalKeySboUser;
                        UpdateBO(pickList);
                        if (s_log.IsDebugEnabled)
                            s_log.DebugFormat("The pick list with docEntry '{0}' is locked by user '{1}'", docEntry, Connection.InternalKeySboUser);
                    }
                }
                else
                    throw new FensanixException(FensanixErrors.PickListNotFound(s_log, docEntry));
            }
        }

        /// <summary>
        /// Undoes picking for the given items, grouped by pick list. Each pick list is saved once
        /// after all of its lines are adjusted. Serial numbers are then detached from their
        /// logistic units, and finally the goods are moved to destinationLocation as one ad hoc
        /// move. The documents from that move are returned.
        /// </summary>
        public Collection<DocumentRef> UndoPicking(System.Collections.Generic.List<MoveItemInfo> listOfItemsToMove, string destinationLocation)
        {
            var itemProvider = new TordeniaItemAllConnectionsProvider(Connection);

            using (var scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                // Distinct keeps each pick list from being loaded and saved more than once when
                // several items share it.
                foreach (var pickListDocEntry in listOfItemsToMove.Select(_ => _.PickListDocEntry).Distinct().ToList())
                {
                    using (var pickList = GetBO(pickListDocEntry))
                    {
                        if (pickList != null)
                        {
                            foreach (var moveInfo in listOfItemsToMove.Where(_ => _.PickListDocEntry == pickListDocEntry))
                            {
                                // A move entry matches a line only when item, logistic unit, sequence
                                // and OnlyForLogisticUnitIdentKey all agree. Entries with no matching
                                // line are skipped silently.
                                var pickListLine = pickList.Lines.FirstOrDefault(_ => _.ItemCode == moveInfo.ItemCode && _.LogisticUnitIdentKey == moveInfo.LogisticUnitIdentKey
                                                                                      && _.Sequence == moveInfo.PickListSequence && _.OnlyForLogisticUnitIdentKey == moveInfo.OnlyForLogisticUnitIdentKey);
                                if (pickListLine != null)
                                {
                                    // Only packed or partially packed lines can be undone. Any other
                                    // status aborts the whole call before this pick list is saved.
                                    if (pickListLine.PickListLineStatus != TordeniaPickListStatus.PartiallyPacked && pickListLine.PickListLineStatus != TordeniaPickListStatus.Packed)
                                        throw new FensanixException(FensanixErrors.UndoPickingIncorrectPickListLineStatus(s_log, pickListDocEntry, pickListLine.LineNum ?? -1));

                                    var itemInfo = itemProvider.GetCachedItemInfo(pickListLine.ItemCode);

                                    // Piece and UoM2 quantities are reduced together on total, open
                                    // and picked. Example: Quantity 10, picked 10, moving 4 leaves 6
                                    // on each.
                                    pickListLine.Quantity -= moveInfo.Quantity;
                                    pickListLine.OpenQuantity -= moveInfo.Quantity;
                                    pickListLine.QuantityPicked -= moveInfo.Quantity;
                                    pickListLine.QuantityUom2 = pickListLine.QuantityUom2 - moveInfo.QuantityUom2;
                                    pickListLine.QuantityPickedUom2 = pickListLine.QuantityPickedUom2 - moveInfo.QuantityUom2;
                                    pickListLine.OpenQuantityUom2 = pickListLine.OpenQuantityUom2 - moveInfo.QuantityUom2;
                                    // Packed quantities are reduced only for fully packed lines.
                                    // Partially packed lines keep their packed figures.
                                    if (pickListLine.PickListLineStatus == TordeniaPickListStatus.Packed)
                                    {
                                        pickListLine.QuantityPacked -= moveInfo.Quantity;
                                        pickListLine.QuantityPackedUom2 = pickListLine.QuantityPackedUom2 - moveInfo.QuantityUom2;
                                    }

                                    // If the whole line was moved back, the line itself is closed, and
                                    // the reason is stored on it.
                                    if (pickListLine.Quantity == 0)
                                    {
                                        pickListLine.ReasonCodeNotFullPicking = moveInfo.Reason?.ReasonCode;
                                        pickListLine.ReasonFreeTextNotFullPicking = moveInfo.Reason?.ReasonFreeText;

                                        CloseLine(pickListLine);
                                        ReduceQuantityOnProposal(pickListLine);
                                    }
                                    else
                                    {
                                        // For a partial undo, the reduced amount becomes the line's
                                        // new original quantity. The moved amount is split off into a
                                        // new line that is closed straight away. In the example above,
                                        // the line keeps 6 and a closed line of 4 carries the reason.
                                        pickListLine.OriginalQuantity = pickListLine.Quantity;
                                        // Locking details and move links are adjusted before the split
                                        // line is added, while pickListLine already holds the reduced
                                        // quantity.
                                        UpdateLinkedTablesAfterUndoPicking(pickListLine, moveInfo.Quantity, moveInfo.QuantityUom2, itemInfo, moveInfo.SourceLogisticUnitIdentKey);
                                        var newPickListLine = AddPickListLineBasedOnExisting(pickList, pickListLine, pickListLine.LogisticUnitIdentKey, null, moveInfo.Quantity, pickListLine.Sequence, TordeniaPickListStatus.NotReady, pickListLine.Uom, pickListLine.QuantityPerUom, itemProvider.GetCachedItemInfo(moveInfo.ItemCode), moveInfo.QuantityUom2);
                                        newPickListLine.ReasonCodeNotFullPicking = moveInfo.Reason?.ReasonCode;
                                        newPickListLine.ReasonFreeTextNotFullPicking = moveInfo.Reason?.ReasonFreeText;
                                        pickList.Lines.Add(newPickListLine);
                                        CloseLine(newPickListLine);
                                        ReduceQuantityOnProposal(newPickListLine);
                                    }
                                }
                            }
                            UpdateBO(pickList);
                        }
                    }
                }
                // Serials from all entries are gathered so they are removed from their logistic units
                // in a single call.
                var serialsFromMoveInfoList = new Collection<string>();
                foreach (MoveItemInfoExtended moveInfo in listOfItemsToMove)
                {
                    if (moveInfo.ListOfSerialNumbers != null)
                    {
                        foreach (var serialNumber in moveInfo.ListOfSerialNumbers)
                        {
                            serialsFromMoveInfoList.Add(serialNumber);
                        }
                    }
                }

                if (serialsFromMoveInfoList.Count > 0)
                {
                    var serialNumberLinkProvider = new TordeniaSerialNumberLinkToDocumentProvider(Connection);
                    serialNumberLinkProvider.RemoveSerialsFromLuid(serialsFromMoveInfoList);
                }

                // The physical move comes last, after pick list lines, locking and serial links have
                // been updated.
                var moveProvider = new TordeniaMoveProviderBase(Connection);
                var documents = moveProvider.MakeAdHocMove(listOfItemsToMove, null, destinationLocation, false);
                scope.Complete();
                return documents;
            }
        }

        /// <summary>
        /// Updates the linked tables (TordeniaInventoryLockingDetail and potential TordeniaLinkPickListLastMove) after undo picking.
        /// </summary>
        /// <param name="line">Pick list line being updated.</param>
        /// <param name="quantityToReduce">Piece quantity to reduce.</param>
        /// <param name="quantityUom2ToReduce">Weight quantity to reduce.</param>
        /// <param name="itemInfo">Specific data about the item.</param>
        /// <param name="luid">LUID .</param>
        private void UpdateLinkedTablesAfterUndoPicking(TordeniaPickListLine line, double quantityToReduce, double? quantityUom2ToReduce, TordeniaItemInfo itemInfo, int? luid)
        {
            // Inventory locking is brought in line with the reduced line quantity first. Move
            // links are reduced afterwards.
            UpdateInventoryLocking(line, luid);

            var linkProvider = new TordeniaLinkPickListLastMoveProvider(Connection);

            using (var recordset = linkProvider.GetBOByPickList(line.DocEntry.GetValueOrDefault(), line.LineNum))
            {
                // Get from the end of the list - each move was getting closer to the original package,
                // so the reduction will start from the closest move and go farther every step until the quantity is 0
                recordset.MoveLast();
                while (!recordset.BoF) // do until the beginning of the recordset is reached
                {
                    using (var link = linkProvider.GetBO(recordset.GetTypedValue<int>("InternalKey")))
                    {
                        // Each link gives up at most its own quantity. Example: reducing 5 over
                        // links holding 3 (last) and 4: the last link drops to 0, then the
                        // previous link drops to 2, and the loop stops.
                        var quantityReduction = Math.Min(quantityToReduce, link.Quantity);
                        // Links that already hold zero pieces are deleted, and their weight still
                        // counts against the weight left to reduce.
                        if (link.Quantity > 0)
                        {
                            link.Quantity -= quantityReduction;
                            if (quantityUom2ToReduce != null)
                            {
                                // While pieces remain to be reduced, the weight follows from the
                                // pieces via the item data. Otherwise the remaining UoM2 amount is
                                // taken off directly.
                                if (quantityToReduce > 0)
                                {
                                    var weightReduction = TordeniaItemAllConnectionsProvider.CalculateWeightFromPieces(quantityReduction, itemInfo);
                                    link.QuantityUom2 -= weightReduction;
                                    quantityUom2ToReduce -= weightReduction;
                                }
                                else
                                    link.QuantityUom2 -= quantityUom2ToReduce;
                            }
                            linkProvider.UpdateBO(link);
                            quantityToReduce -= quantityReduction;
                        }
                        else
                        {
                            quantityUom2ToReduce -= link.QuantityUom2;
                            linkProvider.DeleteBO(link);
                        }

                        // Stops as soon as the piece quantity is used up, so earlier links stay
                        // untouched.
                        if (quantityToReduce <= 0)
                            return;
                        recordset.MovePrevious();
                    }
                }
            }
        }

        /// <summary>
        /// Method that updates quantity of InventoryLockingDetail records according to reduction on Pick List Line.
        /// </summary>
        /// <param name="line">Pick list line being updated.</param>
        /// <param name="luid">LUID</param>
        private void UpdateInventoryLocking(TordeniaPickListLine line, int? luid)
        {
            Validate.IsNotNull(line, "PickListLine");

            var itemProvider = new TordeniaItemAllConnectionsProvider(Connection);
            var itemInfo = itemProvider.GetCachedItemInfo(line.ItemCode);

            // All locking detail changes for the line are done in one transaction scope. Nothing
            // is kept unless Complete is reached.
            using (var scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                var invLockingDetProvider = new TordeniaInventoryLockingDetailProvider(Connection);
                var invLockingDets = invLockingDetProvider.GetInventoryLockingDetailsByBase(SboAttributeHelper.GetObjectType(typeof(TordeniaPickList)), (int)line.DocEntry, line.LineNum, true);

                var sumQuantity = 0.0;
                foreach (var lockingDetail in invLockingDets)
                {
                    sumQuantity += lockingDetail.Quantity;
                }

                // The target locked amount is the line quantity in base units, rounded for the
                // item. Example: Quantity 4 with QuantityPerUom 6 gives 24. Existing details
                // summing to 30 give -6.
                var remainingQuantity = itemProvider.RoundQuantity(line.ItemCode, line.Quantity * line.QuantityPerUom) - sumQuantity;
                // Only the locking detail for the given logistic unit is adjusted. Details for
                // other units keep their quantity.
                var invLockingDet = invLockingDets.FirstOrDefault(c => c.LogisticUnitIdentKey == luid);
                if (remainingQuantity > 0)
                {
                    invLockingDet.Quantity += remainingQuantity;
                    if (invLockingDet.QuantityUom2 != null)
                    {
                        invLockingDet.QuantityUom2 += TordeniaItemAllConnectionsProvider.CalculateWeightFromPieces(remainingQuantity, itemInfo);
                    }
                    invLockingDetProvider.UpdateBO(invLockingDet);
                }
                else if (remainingQuantity < 0)
                {
                    // A reduction never takes a detail below zero. A detail left at zero or less
                    // is deleted instead of updated.
                    var quantityReduction = Math.Min(Math.Abs(remainingQuantity), invLockingDet.Quantity);
                    invLockingDet.Quantity -= quantityReduction;

                    if (invLockingDet.QuantityUom2 != null)
                    {
                        invLockingDet.QuantityUom2 -= TordeniaItemAllConnectionsProvider.CalculateWeightFromPieces(quantityReduction, itemInfo);
                    }

                    remainingQuantity += quantityReduction;

                    if (invLockingDet.Quantity > 0)
                    {
                        invLockingDetProvider.UpdateBO(invLockingDet);
                    }
                    else
                    {
                        invLockingDetProvider.DeleteBO(invLockingDet);
                    }
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// Unlock pick list.
        /// </summary>
        /// <param name="docEntry">Pick list docEntry.</param>
        public void UnlockPickList(int docEntry)
        {
            if (s_log.IsDebugEnabled)
                s_log.DebugFormat("Trying to unlock pick list with docEntry '{0}'.", docEntry);

            using (var pickList = GetBO(docEntry))
            {
                if (pickList != null)
                {
                    // Only a null LockedBy counts as not locked here. The pick list may be
                    // unlocked by any user, not just the one holding the lock.
                    if (pickList.LockedBy == null)
                    {
                        s_log.WarnFormat("Trying to unlock pick list with docEntry '{0}', but the pick list is not locked.", docEntry);
                        return;
                    }

                    if (s_log.IsDebugEnabled)
                        s_log.DebugFormat("Unlocking pick list with docEntry '{0}'. It was locked by '{1}'", docEntry, pickList.LockedBy);

                    pickList.LockedBy = null;
                    UpdateBO(pickList);
                }
                else
                    throw new FensanixException(FensanixErrors.PickListNotFound(s_log, docEntry));
            }
        }

        /// <summary>
        /// Returns the first other line from the same base document line whose status is NotReady,
        /// Ready or Picked. Returns null when there is none.
        /// </summary>
        private static TordeniaPickListLine GetPickListLineToAddMinimumWeightTo(TordeniaPickList pickList, TordeniaPickListLine currentLine)
        {
            TordeniaPickListLine tordeniaPickListLineToAddMinimumWeightTo = null;

            foreach (var line in pickList.Lines)
            {
                if (line.BaseType == currentLine.BaseType && line.BaseEntry == currentLine.BaseEntry && line.BaseLine == currentLine.BaseLine && line.LineNum != currentLine.LineNum)
                {
                    if (line.PickListLineStatus == TordeniaPickListStatus.NotReady || line.PickListLineStatus == TordeniaPickListStatus.Ready || line.PickListLineStatus == TordeniaPickListStatus.Picked)
                    {
                        tordeniaPickListLineToAddMinimumWeightTo = line;
                        break;
                    }
                }
            }

            return tordeniaPickListLineToAddMinimumWeightTo;
        }

        /// <summary>
        /// Adds a new pick list line with status not ready to <paramref name="pickList"/>, based on an existing line.
        /// </summary>
        /// <param name="pickList">
        /// The pick list.
        /// </param>
        /// <param name="existingLine">
        /// The existing line to copy.
        /// </param>
        /// <param name="itemInfo">
        /// The specific information about the item.
        /// </param>
        /// <param name="quantity">
        /// The quantity.
        /// </param>
        /// <param name="updateStatus">
        /// The update Status.
        /// </param>
        /// <param name="quantityUom2">
        /// The quantity in UoM alternative.
        /// </param>
        public TordeniaPickListLine AddPickListLineNotReadyBasedOnExisting(TordeniaPickList pickList, TordeniaPickListLine existingLine, double quantity, string uom, double quantityPerUom, TordeniaItemInfo itemInfo, double? quantityUom2, bool updateStatus)
        {
            TordeniaPickListLine newLine;
            using (var transactionScope = TordeniaDbConnection.GetNewTransactionScope())
            {
                // Only NotReady lines may serve as the base. Any other status throws before
                // anything is added.
                if (existingLine.PickListLineStatus != TordeniaPickListStatus.NotReady)
                    throw new FensanixException(FensanixErrors.CanOnlyAddPickListLineBaseOnNotReadyPickListLine(s_log, (int)existingLine.DocEntry, (int)existingLine.LineNum));

                // The new line gets int.MaxValue as its sequence and keeps the logistic unit of
                // the existing line, but no storage location.
                newLine = AddPickListLineBasedOnExisting(pickList, existingLine, existingLine.LogisticUnitIdentKey, null, quantity, int.MaxValue, TordeniaPickListStatus.NotReady, uom, quantityPerUom, itemInfo, quantityUom2);
                // The pick list status is recalculated inside the same transaction, so the new
                // line and the status change are kept or dropped together.
                if (updateStatus)
                    UpdatePickListStatus((int)existingLine.DocEntry);

                transactionScope.Complete();
            }

            return newLine;
        }

        /// <summary>
        /// Adds a new pick list line with status ready to <paramref name="pickList"/>, based on an existing line.
        /// </summary>
        /// <param name="pickList">
        /// The pick list.
        /// </param>
        /// <param name="existingLine">
        /// The existing line to copy.
        /// </param>
        /// <param name="itemInfo">
        /// The specific information about the item.
        /// </param>
        /// <param name="logUnitIdentKey">
        /// The log unit ident key.
        /// </param>
        /// <param name="storageLocationCode">
        /// The storage location code
        /// </param>
        /// <param name="quantity">
        /// The quantity.
        /// </param>
        /// <param name="sequence">
        /// The sequence.
        /// </param>
        /// <param name="quantityUom2">
        /// The quantity in UoM alternative.
        /// </param>
        public TordeniaPickListLine AddPickListLineReadyBasedOnExisting(TordeniaPickList pickList,
            TordeniaPickListLine existingLine, int? logUnitIdentKey, string storageLocationCode, double quantity,
            int sequence, TordeniaItemInfo itemInfo, double? quantityUom2)
        {
            // Ready lines must name a storage location, so null is rejected before a line is
            // built.
            Validate.IsNotNull(storageLocationCode, "StorageLocationCode");
            return AddPickListLineBasedOnExisting(pickList, existingLine, logUnitIdentKey, storageLocationCode, quantity, sequence, TordeniaPickListStatus.Ready, existingLine.Uom, existingLine.QuantityPerUom, itemInfo, quantityUom2);
        }

        /// <summary>
        /// Adds a new pick list line with status ready to <paramref name="pickList"/>, based on an existing line.
        /// </summary>
        /// <param name="pickList">
        /// The pick list.
        /// </param>
        /// <param name="existingLine">
        /// The existing line to copy.
        /// </param>
        /// <param name="itemInfo">
        /// The specific information about the item.
        /// </param>
        /// <param name="logUnitIdentKey">
        /// The log unit ident key.
        /// </param>
        /// <param name="storageLocationCode">
        /// The storage location code.
        /// </param>
        /// <param name="quantity">
        /// The quantity.
        /// </param>
        /// <param name="sequence">
        /// The sequence.
        /// </param>
        /// <param name="uom">
        /// The UoM.
        /// </param>
        /// <param name="quantityPerUom">
        /// The quantity per UoM.
        /// </param>
        /// <param name="quantityUom2">
        /// The quantity in UoM alternative.
        /// </param>
        public TordeniaPickListLine AddPickListLineReadyBasedOnExisting(TordeniaPickList pickList, TordeniaPickListLine existingLine,
            int? logUnitIdentKey, string storageLocationCode, double quantity, int sequence, string uom, double quantityPerUom, TordeniaItemInfo itemInfo, double? quantityUom2, int? itemTransactionalInfoKey)
        {
            // Same as the shorter overload, but uom, quantity per UoM and the transactional info
            // key come from the caller instead of the existing line.
            Validate.IsNotNull(storageLocationCode, "StorageLocationCode");
            return AddPickListLineBasedOnExisting(pickList, existingLine, logUnitIdentKey, storageLocationCode, quantity, sequence, TordeniaPickListStatus.Ready, uom, quantityPerUom, itemInfo, quantityUom2, itemTransactionalInfoKey);
        }

        /// <summary>
        /// Adds a new pick list line to <paramref name="pickList"/>, based on an existing line.
        /// </summary>
        /// <param name="pickList">
        /// The pick list.
        /// </param>
        /// <param name="existingLine">
        /// The existing line to copy.
        /// </param>
        /// <param name="itemInfo">
        /// The specific information about the item.
        /// </param>
        /// <param name="logUnitIdentKey">
        /// The log unit ident key.
        /// </param>
        /// <param name="storageLocationCode">
        /// The storage location code.
        /// </param>
        /// <param name="quantity">
        /// The quantity.
        /// </param>
        /// <param name="sequence">
        /// The sequence.
        /// </param>
        /// <param name="status">
        /// The status.
        /// </param>
        /// <param name="uom">
        /// The UoM.
        /// </param>
        /// <param name="quantityPerUom">
        /// The quantity per UoM.
        /// </param>
        public TordeniaPickListLine AddPickListLineBasedOnExisting(TordeniaPickList pickList, TordeniaPickListLine existingLine,
            int? logUnitIdentKey, string storageLocationCode, double quantity, int sequence, TordeniaPickListStatus status, string uom, double quantityPerUom, TordeniaItemInfo itemInfo, double? quantityUom2)
        {
            // Passes no item transactional info key.
            return AddPickListLineBasedOnExisting(pickList, existingLine, logUnitIdentKey, storageLocationCode, quantity, sequence, status, uom, quantityPerUom, itemInfo, quantityUom2, null);
        }
    }
}
