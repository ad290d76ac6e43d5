/*
 * Exposes pick list service operations by turning request parameter objects into calls on the
 * Tordenia pick list provider, the pick list generator and SQL queries. The write operations
 * (close, make ready, set header or line info, pick, skip) load the pick list by DocEntry, find
 * the matching open line or lines where needed, and pass the loaded document, the chosen line (or
 * null) and the caller's identifiers to one provider call. Generation operations return the
 * DocEntry or DocEntries from the generator or the wave method. The two read operations check
 * paging first, build a filtered query through SboCommands, read the page given by Offset and
 * Limit, and map each record to a shared data object.
 */
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors;
using Fensanix.Sbo.Logex.Data.Generators.PickListGenerators;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
    /// <summary>
    /// Implements the pick list service operations. Every operation runs on a direct connection
    /// with commitAtTheEnd set to false, and each creates its own TordeniaPickListProvider per call.
    /// </summary>
    public class PickListProvider : ITordeniaPickListProvider
    {
        #region Fields

        /// <summary>
        /// Logger for the declaring type, created once per type; passed to the not-found error
        /// factory and to every paged query run.
        /// </summary>
        private static readonly ILog s_log = LogProvider.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region ITordeniaPickListProvider Implementation

        /// <inheritdoc />
        public void ClosePickList(ConnectionParams connectionParams, ClosePickListParams closePickListParams)
        {
            // Loads the pick list by DocEntry and hands it to CloseDocument; the using block
            // disposes the loaded business object once the close call returns or throws.
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
               conn =>
               {
                   TordeniaPickListProvider provider = new TordeniaPickListProvider(conn);
                   using (TordeniaPickList picklist = provider.GetBO(closePickListParams.DocEntry))
                   {
                       provider.CloseDocument(picklist);
                   }
               }, commitAtTheEnd: false);
        }

        /// <inheritdoc />
        public void CloseAllPickLists(ConnectionParams connectionParams)
        {
            // Closes every pick list in one provider call; no DocEntry or filter is taken from the
            // caller.
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
               conn =>
               {
                   TordeniaPickListProvider provider = new TordeniaPickListProvider(conn);
                   provider.CloseAllDocuments();
               }, commitAtTheEnd: false);
        }

        /// <inheritdoc />
        public GeneratePickListResult GeneratePickList(ConnectionParams connectionParams, GeneratePickListParams generatePickListParams)
        {
            GeneratePickListResult result = new GeneratePickListResult();
            // DocEntry comes from the helper's return value, which is produced inside the lambda
            // by the generator from the proposal entry, so the result object is only filled once
            // generation has finished without throwing.
            result.DocEntry = ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, 
                conn => 
                {
                    PickListProposalToPickListGenerator generator = new PickListProposalToPickListGenerator(conn);
                    return generator.GeneratePickList(generatePickListParams.PickListProposalEntry);
                }, commitAtTheEnd: false);
            return result;
        }

        /// <inheritdoc />
        public GeneratePickListWaveResult GeneratePickListWave(ConnectionParams connectionParams, GeneratePickListWaveParams generatePickListWaveParams)
        {
            GeneratePickListWaveResult result = new GeneratePickListWaveResult();
            // Same flow as GeneratePickList, but for a whole list of proposals; the DocEntries
            // returned by GeneratePickListWave become the result's collection.
            result.DocEntries = ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
                conn =>
                {
                    TordeniaPickListProvider generator = new TordeniaPickListProvider(conn);
                    return generator.GeneratePickListWave(generatePickListWaveParams.ListOfProposals);
                }, commitAtTheEnd: false);
            return result;
        }

        /// <inheritdoc />
        public void MakePickListReady(ConnectionParams connectionParams, MakePickListReadyParams makePickListReadyParams)
        {
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
                conn =>
                {
                    TordeniaPickListProvider provider = new TordeniaPickListProvider(conn);
                    // Existence is checked first, with rollback set to false, so a missing pick
                    // list raises the dedicated FensanixException (logged through s_log) rather
                    // than a plain false result from the ready call below.
                    if (provider.GetBO(makePickListReadyParams.DocEntry, rollback: false) is null)
                    {
                        throw new FensanixException(FensanixErrors.PickListNotFoundWithDocEntry(s_log, makePickListReadyParams.DocEntry));
                    }

                    // MakePicklistReadyFromDocEntry works from the DocEntry alone; a false return
                    // is turned into a generic Exception that names the DocEntry.
                    if (!provider.MakePicklistReadyFromDocEntry(makePickListReadyParams.DocEntry))
                    {
                        throw new Exception($"The Picklist with DocEntry {makePickListReadyParams.DocEntry} cannot be made ready.");
                    }
                }, commitAtTheEnd: false);
        }

        /// <inheritdoc />
        public void SetPickListHeaderInfo(ConnectionParams connectionParams, SetPickListHeaderInfoParams setPickListHeaderInfoParams)
        {
            // When both destination storage location and pick/pack remarks are null or empty there
            // is nothing to change, so the method returns without opening a connection. If only
            // one is set, both values are still passed on, the empty one included.
            if (string.IsNullOrEmpty(setPickListHeaderInfoParams.ChangePickListData.DestinationStorageLocationCode)
                && string.IsNullOrEmpty(setPickListHeaderInfoParams.ChangePickListData.PickPackRemarks))
            {
                return;
            }

            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
                conn =>
                {
                    TordeniaPickListProvider provider = new TordeniaPickListProvider(conn);

                    // The DocEntry and Version from the identification are passed alongside the
                    // loaded pick list, so the provider gets the caller's Version as well as the
                    // stored document.
                    using (TordeniaPickList picklist = provider.GetBO(setPickListHeaderInfoParams.PickListIdentification.DocEntry))
                    {
                        provider.SetPickListHeaderInfo(
                            picklist,
                            setPickListHeaderInfoParams.PickListIdentification.DocEntry,
                            setPickListHeaderInfoParams.PickListIdentification.Version,
                            setPickListHeaderInfoParams.ChangePickListData.DestinationStorageLocationCode,
                            setPickListHeaderInfoParams.ChangePickListData.PickPackRemarks);
                    }
                }, commitAtTheEnd: false);
        }

        /// <inheritdoc />
        public void PickByPickListLine(ConnectionParams connectionParams, PickByPickListLineParams pickByPickListLineParams)
        {
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
                conn =>
                {
                    TordeniaPickListProvider provider = new TordeniaPickListProvider(conn);

                    using (TordeniaPickList picklist = provider.GetBO(pickByPickListLineParams.DocEntryAndLineNum.DocEntry))
                    {
                        // Stays null when the pick list was not found or no open line has the
                        // requested LineNum; a closed line with the same number is never selected.
                        TordeniaPickListLine picklistLine = null;
                        if(picklist != null)
                        {
                            // Takes the first open line whose LineNum matches and stops searching.
                            foreach(TordeniaPickListLine line in picklist.Lines)
                            {
                                if (line.LineNum == pickByPickListLineParams.DocEntryAndLineNum.LineNum && line.LineStatus == Foundation.Data.Sbo.BusinessObjects.TordeniaDocumentLineStatus.Open)
                                {
                                    picklistLine = line;
                                    break;
                                }
                            }
                        }

                        // A null Version is passed as an empty string. The constant 1 fills the
                        // same argument that PickByItemCode fills with its count of candidate
                        // lines, because a LineNum lookup yields at most one line.
                        provider.PickByPickListLine(
                            picklist,
                            picklistLine,
                            pickByPickListLineParams.DocEntryAndLineNum.DocEntry,
                            pickByPickListLineParams.DocEntryAndLineNum.Version ?? "",
                            1,
                            pickByPickListLineParams.PickingData.QtyPicked,
                            pickByPickListLineParams.PickingData.QtyPickedUom2,
                            pickByPickListLineParams.PickingData.ListOfPickedSerialNumbers,
                            pickByPickListLineParams.PickingData.TargetLUID,
                            pickByPickListLineParams.PickingData.TargetMoveableLocation,
                            pickByPickListLineParams.PickingData.LogisticCarrierCode
                        );
                    }
                }, commitAtTheEnd: false);
        }

        /// <inheritdoc />
        public void PickByItemCode(ConnectionParams connectionParams, PickByItemCodeParams pickByItemCodeParams)
        {
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
                conn =>
                {
                    // When no logistic unit ID is given but an SSCC is, the ID is looked up from
                    // the SSCC and written back into the caller's parameter object, so the line
                    // filter below uses it as if it had been supplied.
                    if(!pickByItemCodeParams.DetailedLineIdentification.LogisticUnitID.HasValue && 
                        !string.IsNullOrEmpty(pickByItemCodeParams.DetailedLineIdentification.SSCC))
                    {
                        TordeniaLogisticUnitIDProvider lUProvider = new TordeniaLogisticUnitIDProvider(conn);
                        pickByItemCodeParams.DetailedLineIdentification.LogisticUnitID = lUProvider.GetLUIDBySSCC(pickByItemCodeParams.DetailedLineIdentification.SSCC);
                    }
                    // Runs only when no transactional info key is given and a batch number or
                    // best-before date is present; with neither, the key stays null and the filter
                    // below ignores it.
                    if(!(pickByItemCodeParams.DetailedLineIdentification.ItemTransactionalInfoKey.HasValue) &&
                        (!string.IsNullOrEmpty(pickByItemCodeParams.DetailedLineIdentification.BatchNumber) || pickByItemCodeParams.DetailedLineIdentification.BestBeforeDate.HasValue))
                    {
                        //if there is no key, but there are attributes we can use it to retrieve key
                        TordeniaItemTransactionalInfoProviderBase providerForItemTransactionalInfo = new TordeniaItemTransactionalInfoProviderBase(conn);
                        // GetValueOrDefault turns a failed lookup into 0, which counts as a value,
                        // so only lines whose transactional info key equals 0 can then match. For
                        // example, an unknown batch gives key 0 rather than leaving the key unset.
                        pickByItemCodeParams.DetailedLineIdentification.ItemTransactionalInfoKey = providerForItemTransactionalInfo.GetItemTransactionalInfoKey(
                                pickByItemCodeParams.DetailedLineIdentification.ItemCode,
                                pickByItemCodeParams.DetailedLineIdentification.BatchNumber,
                                null,
                                pickByItemCodeParams.DetailedLineIdentification.BestBeforeDate).GetValueOrDefault();
                    }

                    // A pick list provider is created only after both optional lookups above, so
                    // the line search uses the resolved IDs.
                    TordeniaPickListProvider provider = new TordeniaPickListProvider(conn);
                    using (TordeniaPickList picklist = provider.GetBO(pickByItemCodeParams.DetailedLineIdentification.DocEntry))
                    {
                        // Collects every candidate line, not just the first, so the number of
                        // matches can be passed on.
                        List<TordeniaPickListLine> lines = new List<TordeniaPickListLine>();
                        if(picklist != null)
                        {
                            foreach(TordeniaPickListLine line in picklist.Lines)
                            {
                                // A candidate must be open and have the requested item code; the
                                // storage location only narrows the match when one is given.
                                if(line.ItemCode == pickByItemCodeParams.DetailedLineIdentification.ItemCode &&
                                    line.LineStatus == Foundation.Data.Sbo.BusinessObjects.TordeniaDocumentLineStatus.Open &&
                                    (string.IsNullOrEmpty(pickByItemCodeParams.DetailedLineIdentification.StorLocCode) || line.StorageLocationCode == pickByItemCodeParams.DetailedLineIdentification.StorLocCode))
                                {
                                    // Each optional identifier narrows the match only when it has
                                    // a value. For example, with LogisticUnitID 5 and no
                                    // transactional key, only lines with LogisticUnitIdentKey 5
                                    // pass, whatever their key.
                                    if (
                                          (
                                            !pickByItemCodeParams.DetailedLineIdentification.LogisticUnitID.HasValue ||
                                            (
                                              line.LogisticUnitIdentKey == pickByItemCodeParams.DetailedLineIdentification.LogisticUnitID
                                            )
                                          )
                                        &&
                                        (
                                            !pickByItemCodeParams.DetailedLineIdentification.ItemTransactionalInfoKey.HasValue ||
                                            (
                                              line.ItemTransactionalInfoKey == pickByItemCodeParams.DetailedLineIdentification.ItemTransactionalInfoKey
                                            )
                                        )
                                    )
                                    {
                                        // The quality status code is likewise applied only when
                                        // the request supplies one.
                                        if (string.IsNullOrEmpty(pickByItemCodeParams.DetailedLineIdentification.QualityStatusCode)
                                            || line.QualityStatusCode == pickByItemCodeParams.DetailedLineIdentification.QualityStatusCode)
                                        {
                                            lines.Add(line);
                                        }
                                    }
                                }
                            }
                        }

                        // A line is passed only when exactly one candidate matched; with zero or
                        // several matches the line is null and the count says how many were found
                        // (for example null and 2). Version is always null on this path.
                        provider.PickByPickListLine(
                            picklist,
                            lines.Count == 1 ? lines[0] : null,
                            pickByItemCodeParams.DetailedLineIdentification.DocEntry,
                            null,
                            lines.Count,
                            pickByItemCodeParams.PickingData.QtyPicked,
                            pickByItemCodeParams.PickingData.QtyPickedUom2,
                            pickByItemCodeParams.PickingData.ListOfPickedSerialNumbers,
                            pickByItemCodeParams.PickingData.TargetLUID,
                            pickByItemCodeParams.PickingData.TargetMoveableLocation,
                            pickByItemCodeParams.PickingData.LogisticCarrierCode
                        );
                    }
                }, commitAtTheEnd: false);
        }

        /// <inheritdoc />
        public void SkipPickingByPickListLine(ConnectionParams connectionParams, SkipPickingByPickListLineParams skipPickingByPickListLineParams)
        {
            // Same lookup as PickByPickListLine, but records a skip with the caller's reason
            // instead of a picked quantity.
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
                conn =>
                {
                    TordeniaPickListProvider provider = new TordeniaPickListProvider(conn);

                    using (TordeniaPickList picklist = provider.GetBO(skipPickingByPickListLineParams.DocEntryAndLineNum.DocEntry))
                    {
                        // Remains null when the pick list is missing or the requested line is not
                        // open.
                        TordeniaPickListLine picklistLine = null;
                        if (picklist != null)
                        {
                            foreach (TordeniaPickListLine line in picklist.Lines)
                            {
                                if (line.LineNum == skipPickingByPickListLineParams.DocEntryAndLineNum.LineNum && line.LineStatus == Foundation.Data.Sbo.BusinessObjects.TordeniaDocumentLineStatus.Open)
                                {
                                    picklistLine = line;
                                    break;
                                }
                            }
                        }

                        // As with picking, a null Version is passed as an empty string; the reason
                        // code and free text go through unchanged.
                        provider.SkipPickingByPickListLine(
                            picklist,
                            picklistLine,
                            skipPickingByPickListLineParams.DocEntryAndLineNum.DocEntry,
                            skipPickingByPickListLineParams.DocEntryAndLineNum.Version ?? "",
                            skipPickingByPickListLineParams.ReasonInfo.ReasonCode,
                            skipPickingByPickListLineParams.ReasonInfo.ReasonFreeText
                        );
                    }
                }, commitAtTheEnd: false);
        }

        /// <inheritdoc />
        public void SetPickListLineInfo(ConnectionParams connectionParams, SetPickListLineInfoParams setPickListLineInfoParams)
        {
            // Finds the open line by LineNum in the same way as picking and skipping, then updates
            // only its SentToWAS flag.
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
                conn =>
                {
                    TordeniaPickListProvider provider = new TordeniaPickListProvider(conn);

                    using (TordeniaPickList picklist = provider.GetBO(setPickListLineInfoParams.DocEntryAndLineNum.DocEntry))
                    {
                        // Null when the pick list or an open line with this LineNum is not found;
                        // the provider still receives the DocEntry and LineNum to work with.
                        TordeniaPickListLine picklistLine = null;
                        if (picklist != null)
                        {
                            foreach (TordeniaPickListLine line in picklist.Lines)
                            {
                                if (line.LineNum == setPickListLineInfoParams.DocEntryAndLineNum.LineNum && line.LineStatus == Foundation.Data.Sbo.BusinessObjects.TordeniaDocumentLineStatus.Open)
                                {
                                    picklistLine = line;
                                    break;
                                }
                            }
                        }

                        // Unlike the pick and skip paths, LineNum is passed explicitly and Version
                        // is passed as is, so it may be null.
                        provider.SetPickListLineInfo(
                            picklist,
                            picklistLine,
                            setPickListLineInfoParams.DocEntryAndLineNum.DocEntry,
                            setPickListLineInfoParams.DocEntryAndLineNum.LineNum,
                            setPickListLineInfoParams.DocEntryAndLineNum.Version,
                            setPickListLineInfoParams.ChangePickListLineInfo.SentToWAS
                        );
                    }
                }, commitAtTheEnd: false);
        }

        /// <inheritdoc />
        public GetPickListHeaderInfoResult GetPickListHeaderInfo(ConnectionParams connectionParams, GetPickListHeaderInfoParams getPickListHeaderInfoParams)
        {
            // Paging is checked before any connection is opened, so bad Offset or Limit values
            // fail without touching the database.
            getPickListHeaderInfoParams.ValidatePagingParameters();
            return ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, 
                conn =>
                {
                    GetPickListHeaderInfoResult result = new GetPickListHeaderInfoResult();
                    result.PickLists = new Collection<PickListObject>();

                    // Optional filters are mapped to the Tordenia enums by numeric cast, so the
                    // shared and Tordenia enums must keep the same underlying values; a null
                    // filter stays null in the query.
                    var query = SboCommands.GetPickListHeaderInfo(
                        getPickListHeaderInfoParams.PickListFilter.DocEntry,
                        getPickListHeaderInfoParams.PickListFilter.DocStatus.HasValue ? (Foundation.Data.Sbo.BusinessObjects.TordeniaDocumentStatus)getPickListHeaderInfoParams.PickListFilter.DocStatus.Value : (Foundation.Data.Sbo.BusinessObjects.TordeniaDocumentStatus?)null,
                        getPickListHeaderInfoParams.PickListFilter.CardCode,
                        getPickListHeaderInfoParams.PickListFilter.Priority,
                        getPickListHeaderInfoParams.PickListFilter.DestStorLocCode,
                        getPickListHeaderInfoParams.PickListFilter.PickListStatus.HasValue ? (TordeniaPickListStatus)getPickListHeaderInfoParams.PickListFilter.PickListStatus : (TordeniaPickListStatus?)null,
                        getPickListHeaderInfoParams.PickListFilter.WaveKey,
                        getPickListHeaderInfoParams.PickListFilter.PickListType, 
                        conn.DbTool);
                    // Only the page selected by Offset and Limit is read; the recordset is
                    // disposed when mapping ends.
                    using (Foundation.Data.Sbo.BusinessObjects.ISboRecordset pickListRs = Foundation.Data.Sbo.Utilities.SboRecordsetHelper.RunQuery(s_log, query, getPickListHeaderInfoParams.Offset, getPickListHeaderInfoParams.Limit, conn))
                    {
                        // A null recordset is handled like an empty one, giving an empty PickLists
                        // collection rather than an error.
                        while (!(pickListRs is null) && !pickListRs.EoF)
                        {
                            // Each record becomes one PickListObject, in the order the query
                            // returns them.
                            PickListObject pickList = new PickListObject();
                            pickList.DocEntry = pickListRs.GetTypedValue<int>("DocEntry");
                            pickList.Version = pickListRs.GetTypedValue<string>("Version");
                            pickList.WaveKey = pickListRs.GetTypedValue<int>("WaveKey");
                            pickList.PickListType = pickListRs.GetTypedValue<string>("PickListType");
                            pickList.Priority = pickListRs.GetTypedValue<int>("Priority");
                            // Status columns hold stored codes as strings; the convertors turn
                            // them into Tordenia enum values, which are then cast to the shared
                            // enums by their numeric values.
                            pickList.DocStatus = (Shared.Enums.DocumentStatus)Foundation.Data.Sbo.BusinessObjects.Convertors.TordeniaDocumentStatusConvertor.Me.ConvertColumnToBOProperty(pickListRs.GetTypedValue<string>("DocStatus"));
                            pickList.PickListStatus = (Shared.Enums.PickListStatus)TordeniaPickListStatusConvertor.Me.ConvertColumnToBOProperty(pickListRs.GetTypedValue<string>("PickListStatus"));
                            pickList.CardCode = pickListRs.GetTypedValue<string>("CardCode");
                            pickList.ShipToCode = pickListRs.GetTypedValue<string>("ShipToCode");
                            pickList.DestStorLocCode = pickListRs.GetTypedValue<string>("DestStorLocCode");
                            pickList.PickPackRemarks = pickListRs.GetTypedValue<string>("PickPackRemarks");

                            // MoveNext is called after each add; without it the loop would never
                            // reach EoF.
                            result.PickLists.Add(pickList);
                            pickListRs.MoveNext();
                        }
                    }
                    return result;
                }, commitAtTheEnd: false);
        }

        /// <inheritdoc />
        public GetPickListLineInfoResult GetPickListLineInfo(ConnectionParams connectionParams, GetPickListLineInfoParams getPickListLineInfoParams)
        {
            // Paging is checked first, then DocEntry: the line query needs one pick list, so 0 or
            // a negative value is rejected before a connection is opened.
            getPickListLineInfoParams.ValidatePagingParameters();
            if(getPickListLineInfoParams.PickListLineFilter.DocEntry <= 0)
            {
                throw new Exception("The DocEntry is mandatory and must be a positive integer.");
            }
            return ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
                conn =>
                {
                    GetPickListLineInfoResult result = new GetPickListLineInfoResult();
                    result.PickListLines = new Collection<PickListLineObject>();
                    // All other line filters are optional; the two status filters are cast to
                    // Tordenia enums by numeric value, with null passed through unchanged.
                    var query = SboCommands.GetPickListLineInfo(
                        getPickListLineInfoParams.PickListLineFilter.DocEntry,
                        getPickListLineInfoParams.PickListLineFilter.LineNum,
                        getPickListLineInfoParams.PickListLineFilter.LineStatus.HasValue ? (Foundation.Data.Sbo.BusinessObjects.TordeniaDocumentLineStatus)getPickListLineInfoParams.PickListLineFilter.LineStatus : (Foundation.Data.Sbo.BusinessObjects.TordeniaDocumentLineStatus?)null,
                        getPickListLineInfoParams.PickListLineFilter.ItemCode,
                        getPickListLineInfoParams.PickListLineFilter.StorLocCode,
                        getPickListLineInfoParams.PickListLineFilter.LogUnitIdentKey,
                        getPickListLineInfoParams.PickListLineFilter.SSCC,
                        getPickListLineInfoParams.PickListLineFilter.QualityStatusCode,
                        getPickListLineInfoParams.PickListLineFilter.PickListLineStatus.HasValue ? (TordeniaPickListStatus)getPickListLineInfoParams.PickListLineFilter.PickListLineStatus : (TordeniaPickListStatus?)null,
                        getPickListLineInfoParams.PickListLineFilter.ItemTransactionalInfoKey,
                        getPickListLineInfoParams.PickListLineFilter.BatchNumber,
                        conn.DbTool);
                    // Reads only the requested page of lines and disposes the recordset
                    // afterwards.
                    using (Foundation.Data.Sbo.BusinessObjects.ISboRecordset pickListLineRs = Foundation.Data.Sbo.Utilities.SboRecordsetHelper.RunQuery(s_log, query, getPickListLineInfoParams.Offset, getPickListLineInfoParams.Limit, conn))
                    {
                        // A null recordset gives an empty PickListLines collection.
                        while (!(pickListLineRs is null) && !pickListLineRs.EoF)
                        {
                            PickListLineObject pickListLine = new PickListLineObject();
                            pickListLine.DocEntry = pickListLineRs.GetTypedValue<int>("DocEntry");
                            pickListLine.LineNum = pickListLineRs.GetTypedValue<int>("LineNum");
                            pickListLine.Version = pickListLineRs.GetTypedValue<string>("Version");
                            pickListLine.LineStatus = (Shared.Enums.DocumentLineStatus)Foundation.Data.Sbo.BusinessObjects.Convertors.TordeniaDocumentLineStatusConvertor.Me.ConvertColumnToBOProperty(pickListLineRs.GetTypedValue<string>("LineStatus"));
                            pickListLine.PickListLineStatus = (Shared.Enums.PickListStatus)TordeniaPickListStatusConvertor.Me.ConvertColumnToBOProperty(pickListLineRs.GetTypedValue<string>("PickListLineStatus"));
                            pickListLine.ItemCode = pickListLineRs.GetTypedValue<string>("ItemCode");
                            pickListLine.StorLocCode = pickListLineRs.GetTypedValue<string>("StorLocCode");
                            pickListLine.QualityStatusCode = pickListLineRs.GetTypedValue<string>("QualityStatusCode");
                            // Logistic unit key, transactional info key and best-before date are
                            // read as nullable, since a line need not carry them.
                            pickListLine.LogUnitIdentKey = pickListLineRs.GetTypedValue<int?>("LogUnitIdentKey");
                            pickListLine.SSCC = pickListLineRs.GetTypedValue<string>("SSCC");
                            pickListLine.ItemTransactionalInfoKey = pickListLineRs.GetTypedValue<int?>("ItemTransactionalInfoKey");
                            pickListLine.BatchNumber = pickListLineRs.GetTypedValue<string>("BatchNumber");
                            pickListLine.BestBeforeDate = pickListLineRs.GetTypedValue<DateTime?>("BestBeforeDate");
                            // Primary unit quantities are read as non-nullable doubles, while the
                            // second unit quantities below are nullable.
                            pickListLine.Quantity = pickListLineRs.GetTypedValue<double>("Quantity");
                            pickListLine.OpenQty = pickListLineRs.GetTypedValue<double>("OpenQty");
                            pickListLine.QtyPicked = pickListLineRs.GetTypedValue<double>("QtyPicked");
                            pickListLine.QtyPacked = pickListLineRs.GetTypedValue<double>("QtyPacked");
                            pickListLine.Uom = pickListLineRs.GetTypedValue<string>("Uom");
                            pickListLine.QuantityPerUom = pickListLineRs.GetTypedValue<double>("QuantityPerUom");
                            // Second unit quantities are nullable, because a line need not have a
                            // second unit of measure.
                            pickListLine.QuantityUom2 = pickListLineRs.GetTypedValue<double?>("QuantityUom2");
                            pickListLine.OpenQtyUom2 = pickListLineRs.GetTypedValue<double?>("OpenQtyUom2");
                            pickListLine.QtyPickedUom2 = pickListLineRs.GetTypedValue<double?>("QtyPickedUom2");
                            pickListLine.QtyPackedUom2 = pickListLineRs.GetTypedValue<double?>("QtyPackedUom2");
                            pickListLine.Uom2 = pickListLineRs.GetTypedValue<string>("Uom2");
                            // Only the exact string "Y" maps to true; any other value, null
                            // included, gives false.
                            pickListLine.SentToWAS = pickListLineRs.GetTypedValue<string>("SentToWAS") == "Y";
                            result.PickListLines.Add(pickListLine);
                            pickListLineRs.MoveNext();
                        }
                    }
                    return result;
                }, commitAtTheEnd: false);
        }

        #endregion
    }
}
