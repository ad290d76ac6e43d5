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
            return existingLine;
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
                        UpdateLine(line);
                        UpdatePickListStatus(line.DocEntry.Value);
                    }
                }
                scope.Complete();
            }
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
