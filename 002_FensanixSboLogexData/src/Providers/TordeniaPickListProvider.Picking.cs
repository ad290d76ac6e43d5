using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Generators.PickListController;
using Fensanix.Sbo.Logex.Data.Generators.PickListGenerators;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    public partial class TordeniaPickListProvider
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static Type s_pickListControllerType;

        public TordeniaPickListProvider(TordeniaDbConnection conn) : base(conn)
        {
        }

        /// <summary>
        /// Stores a new line copied from <paramref name="existingLine"/> with the given location, logistic unit,
        /// quantity, sequence, status and unit. The line is not added to <paramref name="pickList"/>'s lines: the
        /// callers do that. Without a transactional info key the existing line's key is kept; without a second
        /// quantity it follows from the pieces.
        /// </summary>
        public TordeniaPickListLine AddPickListLineBasedOnExisting(TordeniaPickList pickList, TordeniaPickListLine existingLine,
            int? logUnitIdentKey, string storageLocationCode, double quantity, int sequence, TordeniaPickListStatus status, string uom, double quantityPerUom, TordeniaItemInfo itemInfo, double? quantityUom2, int? itemTransactionalInfoKey)
        {
            TordeniaPickListLine newLine = GetNewLine(pickList, false);
            newLine.BaseType = existingLine.BaseType;
            newLine.BaseEntry = existingLine.BaseEntry;
            newLine.BaseLine = existingLine.BaseLine;
            newLine.ItemCode = existingLine.ItemCode;
            newLine.ItemDescription = existingLine.ItemDescription;
            newLine.ItemTransactionalInfoKey = itemTransactionalInfoKey ?? existingLine.ItemTransactionalInfoKey;
            newLine.QualityStatusCode = existingLine.QualityStatusCode;
            newLine.OnlyForLogisticUnitIdentKey = existingLine.OnlyForLogisticUnitIdentKey;
            newLine.Uom2 = existingLine.Uom2;
            newLine.PickListLineStatus = status;
            newLine.LogisticUnitIdentKey = logUnitIdentKey;
            newLine.StorageLocationCode = storageLocationCode;
            newLine.Sequence = sequence;
            newLine.Uom = uom;
            newLine.QuantityPerUom = quantityPerUom;
            SetQuantity(newLine, quantity, quantityUom2, itemInfo);

            AddLine(pickList, newLine);
            pickList.Lines.Remove(newLine);
            if (status == TordeniaPickListStatus.Ready)
                AddInventoryLocking(newLine);
            return newLine;
        }

        /// <summary>
        /// Makes <paramref name="existingLine"/> (a line of <paramref name="pickList"/>) ready on the given location
        /// and logistic unit for the given quantity, and stores it. The copy holds the line's values from before.
        /// </summary>
        public TordeniaPickListLine UpdateExistingPickListLineReady(TordeniaPickList pickList, TordeniaPickListLine existingLine, TordeniaPickListLine existingLineCopy,
            int? logUnitIdentKey, string storageLocationCode, double quantity, int sequence, TordeniaItemInfo itemInfo, double? quantityUom2)
        {
            Validate.IsNotNull(storageLocationCode, "StorageLocationCode");
            existingLine.PickListLineStatus = TordeniaPickListStatus.Ready;
            existingLine.LogisticUnitIdentKey = logUnitIdentKey;
            existingLine.StorageLocationCode = storageLocationCode;
            existingLine.Sequence = sequence;
            existingLine.Uom = existingLineCopy.Uom;
            existingLine.QuantityPerUom = existingLineCopy.QuantityPerUom;
            SetQuantity(existingLine, quantity, quantityUom2, itemInfo);
            UpdateLine(existingLine);
            AddInventoryLocking(existingLine);
            return existingLine;
        }

        /// <summary>
        /// A ready line locks the stock it was given (location, logistic unit, batch and quality status) for its
        /// quantity in the inventory unit; moves based on the line take the locking along, and closing the line
        /// releases it.
        /// </summary>
        private void AddInventoryLocking(TordeniaPickListLine line)
        {
            var lockingProvider = new TordeniaInventoryLockingDetailProvider(Connection);
            using (TordeniaInventoryLockingDetail locking = lockingProvider.GetNewBO())
            {
                locking.BaseType = SboAttributeHelper.GetObjectType(typeof(TordeniaPickList));
                locking.BaseEntry = line.DocEntry;
                locking.BaseLine = line.LineNum;
                locking.ItemCode = line.ItemCode;
                locking.ItemTransactionalInfoKey = line.ItemTransactionalInfoKey;
                locking.LogisticUnitIdentKey = line.LogisticUnitIdentKey;
                locking.StorageLocationCode = line.StorageLocationCode;
                locking.TordeniaWhsCode = new TordeniaOseProvider(Connection).GetTordeniaWarehouseInfo(line.StorageLocationCode)?.TordeniaWarehouseCode;
                locking.QualityStatusCode = line.QualityStatusCode;
                locking.Quantity = new TordeniaItemAllConnectionsProvider(Connection).RoundQuantity(line.ItemCode, line.Quantity * line.QuantityPerUom);
                locking.QuantityUom2 = line.QuantityUom2;
                locking.Uom2 = line.Uom2;
                locking.InventoryLockingLevel = TordeniaInventoryLockingLevel.ItemDetail;
                locking.InventoryLockStatusCode = "RESERVED";
                lockingProvider.AddBO(locking);
            }
        }

        /// <summary>
        /// A closed line (skipped, undone or closed with its pick list) no longer holds stock: its lockings are released.
        /// </summary>
        protected override void CloseLine(TordeniaPickListLine line)
        {
            base.CloseLine(line);
            var lockingProvider = new TordeniaInventoryLockingDetailProvider(Connection);
            foreach (TordeniaInventoryLockingDetail locking in lockingProvider.GetInventoryLockingDetailsByBase(SboAttributeHelper.GetObjectType(typeof(TordeniaPickList)), line.DocEntry.Value, line.LineNum, true))
                lockingProvider.DeleteBO(locking);
        }

        private static void SetQuantity(TordeniaPickListLine line, double quantity, double? quantityUom2, TordeniaItemInfo itemInfo)
        {
            line.Quantity = quantity;
            line.OpenQuantity = quantity;
            line.OriginalQuantity = quantity;
            line.QuantityUom2 = quantityUom2 ?? TordeniaItemAllConnectionsProvider.CalculateWeightFromPieces(quantity * line.QuantityPerUom, itemInfo);
            line.OpenQuantityUom2 = line.QuantityUom2;
        }

        /// <summary>
        /// Deletes a not ready line; with <paramref name="updateStatus"/> the pick list's status is recalculated.
        /// </summary>
        public void DeletePickListLine(TordeniaPickListLine line, bool updateStatus)
        {
            if (line.PickListLineStatus != TordeniaPickListStatus.NotReady)
                throw new FensanixException(FensanixErrors.CanOnlyDeletePickListLineThatIsNotReady(s_log, line.DocEntry.GetValueOrDefault(), line.LineNum.GetValueOrDefault()));

            using (var scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                DeleteLine(line);
                if (updateStatus)
                    UpdatePickListStatus(line.DocEntry.Value);
                scope.Complete();
            }
        }

        public void UpdatePickListStatus(int docEntry)
        {
            using (var pickList = GetBO(docEntry, true))
            {
                UpdatePickListStatus(pickList, true);
            }
        }

        /// <summary>
        /// The pick list takes the lowest status of its open lines (closed ones do not count); picked lines
        /// beside packed ones give partially packed. Without open lines the status stays. With
        /// <paramref name="updateBO"/> the pick list and its lines are stored.
        /// </summary>
        public void UpdatePickListStatus(TordeniaPickList pickList, bool updateBO)
        {
            TordeniaPickListStatus? status = null;
            bool anyPacked = false;
            foreach (var line in pickList.Lines.Where(_ => _.LineStatus == TordeniaDocumentLineStatus.Open))
            {
                switch (line.PickListLineStatus)
                {
                    case TordeniaPickListStatus.NotReady:
                    case TordeniaPickListStatus.Ready:
                    case TordeniaPickListStatus.Picked:
                        break;
                    case TordeniaPickListStatus.PartiallyPacked:
                    case TordeniaPickListStatus.Packed:
                        anyPacked = true;
                        break;
                    case TordeniaPickListStatus.Closed:
                    case TordeniaPickListStatus.ForcedClosed:
                        continue;
                    default:
                        throw new FensanixException(FensanixErrors.UnknownPickListStatus(s_log, line.PickListLineStatus));
                }

                if (status == null || line.PickListLineStatus < status.Value)
                    status = line.PickListLineStatus;
            }

            if (status == TordeniaPickListStatus.Picked && anyPacked)
                status = TordeniaPickListStatus.PartiallyPacked;
            if (status != null)
                pickList.PickListStatus = status.Value;
            if (updateBO)
                UpdateBO(pickList);
        }

        /// <summary>
        /// A move line based on a ready (or already picked) pick list line picks its quantity: the line's
        /// picked quantities grow and it becomes picked. Unit and quantity per unit must be the same on both.
        /// </summary>
        public void ConsumePickListLineByMoveLine(TordeniaMoveLine moveLine)
        {
            if (moveLine.BaseEntry == null || moveLine.BaseLine == null)
                return;

            using (var scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                using (TordeniaPickListLine line = GetDocLineOfBO(moveLine.BaseEntry.Value, moveLine.BaseLine.Value, true))
                {
                    if (line != null)
                    {
                        if (line.Uom != moveLine.Uom || line.QuantityPerUom != moveLine.QuantityPerUom)
                            throw new FensanixException(FensanixErrors.QuantityPerUomOrUomMayNotBeDifferentBetweenPicklistLineAndMoveLine(s_log, line.DocEntry, line.LineNum,
                                moveLine.DocEntry, moveLine.LineNum, line.QuantityPerUom, moveLine.QuantityPerUom, line.Uom, moveLine.Uom));
                        if (line.PickListLineStatus != TordeniaPickListStatus.Ready && line.PickListLineStatus != TordeniaPickListStatus.Picked)
                            throw new FensanixException(FensanixErrors.CannotSetPickListLineToPicked(s_log, line.DocEntry.Value, line.LineNum.Value, line.PickListLineStatus.ToString()));

                        line.QuantityPicked += moveLine.Quantity;
                        if (moveLine.QuantityUom2 != null)
                            line.QuantityPickedUom2 = line.QuantityPickedUom2.GetValueOrDefault() + moveLine.QuantityUom2;
                        line.PickListLineStatus = TordeniaPickListStatus.Picked;
                        line.Version = GetNextVersion(line.Version);
                        UpdateLine(line);
                        UpdatePickListStatus(line.DocEntry.Value);
                    }
                }
                scope.Complete();
            }
        }

        /// <summary>
        /// Picks <paramref name="qtyPicked"/> of the one open line that was asked for by moving it, based on the line, from
        /// the line's location and logistic unit to where it was put: the target logistic unit (or a new one of the
        /// logistic carrier) on the target moveable location, the target unit's location or the pick list's destination.
        /// </summary>
        public void PickByPickListLine(TordeniaPickList pickList, TordeniaPickListLine pickListLine, int docEntry, string version, int numberOfMatchingLines,
            double qtyPicked, double? qtyPickedUom2, Collection<string> listOfPickedSerialNumbers, int? targetLUID, string targetMoveableLocation, string logisticCarrierCode)
        {
            CheckLineToChange(pickList, pickListLine, docEntry, version, numberOfMatchingLines);
            if (pickListLine.PickListLineStatus != TordeniaPickListStatus.Ready)
                throw new FensanixException(FensanixErrors.PickingPickListLineAlreadyPicked(s_log, docEntry, pickListLine.LineNum, pickListLine.ItemCode, pickListLine.PickListLineStatus.ToString()));

            using (var scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                if (targetLUID == null && !string.IsNullOrEmpty(logisticCarrierCode))
                {
                    var logisticUnitProvider = new TordeniaLogisticUnitIDProvider(Connection);
                    targetLUID = logisticUnitProvider.GenerateNewLogisticUnit();
                    using (var logisticUnit = logisticUnitProvider.GetBO(targetLUID.Value))
                    {
                        logisticUnit.LogisticCarrierCode = logisticCarrierCode;
                        logisticUnitProvider.UpdateBO(logisticUnit);
                    }
                }

                string destinationLocationCode = targetMoveableLocation;
                if (string.IsNullOrEmpty(destinationLocationCode))
                    destinationLocationCode = targetLUID == null ? null : new TordeniaInventoryProvider(Connection).GetLocationOfLUID(targetLUID.Value);
                if (string.IsNullOrEmpty(destinationLocationCode))
                    destinationLocationCode = pickList.DestinationStorageLocationCode;

                var moveItemInfo = new MoveItemInfo
                {
                    ItemCode = pickListLine.ItemCode,
                    ItemDescription = pickListLine.ItemDescription,
                    ItemTransactionalInfoKey = pickListLine.ItemTransactionalInfoKey,
                    Quantity = qtyPicked,
                    QuantityUom2 = qtyPickedUom2,
                    Uom = pickListLine.Uom,
                    QuantityPerUom = pickListLine.QuantityPerUom,
                    Uom2 = pickListLine.Uom2,
                    SourceLocationCode = pickListLine.StorageLocationCode,
                    SourceLogisticUnitIdentKey = pickListLine.LogisticUnitIdentKey,
                    SourceQualityStatusCode = pickListLine.QualityStatusCode,
                    DestinationLocationCode = destinationLocationCode,
                    DestinationLogisticUnitIdentKey = targetLUID,
                    DestinationQualityStatusCode = pickListLine.QualityStatusCode,
                    BaseType = pickList.ObjType,
                    BaseEntry = docEntry,
                    BaseLine = pickListLine.LineNum,
                    ListOfSerialNumbers = listOfPickedSerialNumbers,
                    PickListDocEntry = docEntry,
                    PickListSequence = pickListLine.Sequence,
                    LogisticUnitIdentKey = pickListLine.LogisticUnitIdentKey,
                    OnlyForLogisticUnitIdentKey = pickListLine.OnlyForLogisticUnitIdentKey,
                };
                new TordeniaMoveProviderBase(Connection).MakeAdHocMove(new List<MoveItemInfo> { moveItemInfo }, null, destinationLocationCode);
                scope.Complete();
            }
        }

        /// <summary>
        /// The open line that was asked for is not picked: it is closed with the reason and its proposal line is reduced.
        /// </summary>
        public void SkipPickingByPickListLine(TordeniaPickList pickList, TordeniaPickListLine pickListLine, int docEntry, string version, string reasonCode, string reasonFreeText)
        {
            CheckLineToChange(pickList, pickListLine, docEntry, version, 1);
            using (var scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                pickListLine.ReasonCodeNotFullPicking = reasonCode;
                pickListLine.ReasonFreeTextNotFullPicking = reasonFreeText;
                pickListLine.Version = GetNextVersion(pickListLine.Version);
                CloseLine(pickListLine);
                ReduceQuantityOnProposal(pickListLine);
                UpdatePickListStatus(pickList, true);
                scope.Complete();
            }
        }

        /// <summary>
        /// Sets the destination location and the pick and pack remarks that are given (empty ones stay as they are).
        /// </summary>
        public void SetPickListHeaderInfo(TordeniaPickList pickList, int docEntry, string version, string destinationStorageLocationCode, string pickPackRemarks)
        {
            if (pickList == null)
                throw new FensanixException(FensanixErrors.PickListNotFound(s_log, docEntry));
            CheckVersion(pickList.Version, version, docEntry, null);

            if (!string.IsNullOrEmpty(destinationStorageLocationCode))
                pickList.DestinationStorageLocationCode = destinationStorageLocationCode;
            if (!string.IsNullOrEmpty(pickPackRemarks))
                pickList.PickPackRemarks = pickPackRemarks;
            pickList.Version = GetNextVersion(pickList.Version);
            UpdateBO(pickList, true, false);
        }

        /// <summary>
        /// Sets whether the open line <paramref name="lineNum"/> was sent to the warehouse automation system.
        /// </summary>
        public void SetPickListLineInfo(TordeniaPickList pickList, TordeniaPickListLine pickListLine, int docEntry, int lineNum, string version, bool sentToWAS)
        {
            if (pickList != null && pickListLine == null)
                throw new FensanixException($"Pick list {docEntry} has no open line {lineNum}.");
            CheckLineToChange(pickList, pickListLine, docEntry, version, 1);

            pickListLine.SentToWAS = sentToWAS;
            pickListLine.Version = GetNextVersion(pickListLine.Version);
            UpdateLine(pickListLine);
        }

        /// <summary>
        /// The pick list must exist and exactly one open line must have been found; a version given must be the line's.
        /// </summary>
        private static void CheckLineToChange(TordeniaPickList pickList, TordeniaPickListLine pickListLine, int docEntry, string version, int numberOfMatchingLines)
        {
            if (pickList == null)
                throw new FensanixException(FensanixErrors.PickListNotFound(s_log, docEntry));
            if (numberOfMatchingLines > 1)
                throw new FensanixException($"Pick list {docEntry} has {numberOfMatchingLines} open lines that match, so the line to change is not known.");
            if (pickListLine == null)
                throw new FensanixException($"Pick list {docEntry} has no open line that matches.");
            CheckVersion(pickListLine.Version, version, docEntry, pickListLine.LineNum);
        }

        /// <summary>
        /// A version given (null: none) must be the stored one; without a stored version that is the empty one. Each change
        /// made here or by a pick gives the next version.
        /// </summary>
        private static void CheckVersion(string storedVersion, string version, int docEntry, int? lineNum)
        {
            if (version != null && version != (storedVersion ?? ""))
                throw new FensanixException($"Pick list {docEntry}{(lineNum == null ? "" : ", line " + lineNum)} was changed since version '{version}': it is at version '{storedVersion}'.");
        }

        private static string GetNextVersion(string version)
        {
            return ((int.TryParse(version, out int number) ? number : 0) + 1).ToString();
        }

        /// <summary>
        /// The proposal line a closed pick list line came from is reduced by what that line will no longer pick.
        /// </summary>
        private void ReduceQuantityOnProposal(TordeniaPickListLine pickListLine)
        {
            if (pickListLine.BaseEntry == null || !SboHelperBase.IsSameObjectType(SboAttributeHelper.GetObjectType(typeof(TordeniaPickListProposal)), pickListLine.BaseType))
                return;

            TordeniaPickListLine closedLine = RuntimeHelper.DeepCopy(pickListLine);
            closedLine.Quantity = pickListLine.OriginalQuantity;
            new TordeniaPickListProposalProviderBase(Connection).AdjustQuantityOfProposalLinesForClosedPickLists(pickListLine.BaseEntry.Value, new Collection<TordeniaPickListLine> { closedLine });
        }

        /// <summary>
        /// A pick list for each proposal (as GeneratePickList), all with one new wave key. Proposals with nothing
        /// left give none. Returns the pick lists' DocEntries.
        /// </summary>
        public Collection<int> GeneratePickListWave(List<int> listOfProposals)
        {
            var docEntries = new Collection<int>();
            var generator = new PickListProposalToPickListGenerator(Connection);
            using (var scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                int waveKey;
                using (ISboRecordset recordset = SboRecordsetHelperCommon.RunQuery(s_log, "SELECT IFNULL(MAX(\"WaveKey\"), 0) + 1 AS \"WaveKey\" FROM \"TORDENIA_PLHE\"", Connection))
                {
                    waveKey = recordset.GetTypedValue<int>("WaveKey");
                }

                foreach (int proposal in listOfProposals)
                {
                    int? docEntry = generator.GeneratePickList(proposal);
                    if (docEntry == null)
                        continue;
                    using (var pickList = GetBO(docEntry.Value, true))
                    {
                        pickList.WaveKey = waveKey;
                        UpdateBO(pickList, true, false);
                    }
                    docEntries.Add(docEntry.Value);
                }
                scope.Complete();
            }
            return docEntries;
        }

        /// <summary>
        /// Lets the pick list controller that is set up assign stock to the not ready lines of the pick list.
        /// Returns whether any line was changed.
        /// </summary>
        public bool MakePicklistReadyFromDocEntry(int docEntry)
        {
            TordeniaPickList pickList = GetBO(docEntry, true);
            return GetPickListController().MakePicklistReady(GetPickListControllerParameters(), ref pickList, null);
        }

        private IPickListController GetPickListController()
        {
            if (s_pickListControllerType == null)
            {
                lock (s_log)
                {
                    if (s_pickListControllerType == null)
                    {
                        TordeniaProperty property = new TordeniaPropertyProvider(Connection).GetBO(TordeniaExtensionTypeCodes.IPICKLISTCONTROLLER);
                        using (TordeniaExtension extension = new TordeniaExtensionProvider(Connection).GetBO(property.ExtensionCode))
                        {
                            if (extension == null)
                                throw new FensanixException("Pick list controller - No pick list controller is set.");
                            s_pickListControllerType = TypeResolver.GetType(extension.Type, false);
                            if (s_pickListControllerType == null)
                                throw new FensanixException("Pick list controller - The pick list controller of type '" + extension.Type + "' can NOT be found.");
                        }
                    }
                }
            }

            IPickListController controller = (IPickListController)Activator.CreateInstance(s_pickListControllerType);
            controller.Connection = Connection;
            return controller;
        }

        private PickListControllerParameters GetPickListControllerParameters()
        {
            var parameters = new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary(TordeniaExtensionTypeCodes.IPICKLISTCONTROLLER, true, true, true, true);
            return new PickListControllerParameters
            {
                CanPickFullLUFromBulk = TordeniaParameterValueProvider.GetParameterValue(parameters, "PLC-CPFB", false),
                MustFirstPickFullLUFromBulk = TordeniaParameterValueProvider.GetParameterValue(parameters, "PLC-MFPFB", false),
                CanPickBulkQtyFromBulk = TordeniaParameterValueProvider.GetParameterValue(parameters, "PLC-CPBQB", false),
                OnlyPickFromItemUnderDock = TordeniaParameterValueProvider.GetParameterValue(parameters, "PLC-OPUD", false),
                CustomStockOrderBy = TordeniaParameterValueProvider.GetParameterValue<string>(parameters, "PLC-CSOB", null),
            };
        }
    }
}
