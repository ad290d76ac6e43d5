/*
 * Data objects for the pick list calls, grouped as request and result pairs: generating pick lists
 * from proposals one at a time or as a wave, making one ready, changing header or line fields,
 * picking or skipping lines, and reading headers and lines a page at a time. The Version returned
 * on PickListObject and PickListLineObject is the value a caller puts back in
 * PickListIdentification or DocEntryAndLineNum when it changes or picks that pick list. The two
 * query parameter classes inherit Offset, Limit and ValidatePagingParameters from PagingParams, so
 * a negative Offset or a Limit of 0 throws there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fensanix.Sbo.Logex.Shared.Enums;

namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    /// <summary>
    /// Generates a pick list from the pick list proposal PickListProposalEntry.
    /// </summary>
    public class GeneratePickListParams
    {
        public int PickListProposalEntry { get; set; }
    }

    public class GeneratePickListResult
    {
        /// <summary>
        /// Nullable, so the result can carry no pick list entry; callers must check for a value
        /// before using it.
        /// </summary>
        public int? DocEntry { get; set; }
    }

    /// <summary>
    /// Generates one wave of pick lists from the given pick list proposals.
    /// </summary>
    public class GeneratePickListWaveParams
    {
        public List<int> ListOfProposals { get; set; }
    }

    public class GeneratePickListWaveResult
    {
        /// <summary>
        /// Entries of the pick lists generated for the wave given in
        /// GeneratePickListWaveParams.ListOfProposals.
        /// </summary>
        public Collection<int> DocEntries { get; set; }
    }

    public class MakePickListReadyParams
    {
        /// <summary>
        /// Unlike the other change parameters, this one carries only the entry and no Version.
        /// </summary>
        public int DocEntry { get; set; }
    }

    /// <summary>
    /// A pick list and the version the caller has read.
    /// </summary>
    public class PickListIdentification
    {
        public int DocEntry { get; set; }

        public string Version { get; set; }
    }

    /// <summary>
    /// A pick list line and the version the caller has read.
    /// </summary>
    public class DocEntryAndLineNum : PickListIdentification
    {
        /// <summary>
        /// DocEntry and Version come from PickListIdentification, so a line identification can also
        /// be passed wherever a pick list identification is expected.
        /// </summary>
        public int LineNum { get; set; }
    }

    /// <summary>
    /// The header fields a SetPickListHeaderInfoParams call can change.
    /// </summary>
    public class ChangePickListData
    {
        public string DestinationStorageLocationCode { get; set; }

        public string PickPackRemarks { get; set; }
    }

    public class SetPickListHeaderInfoParams
    {
        public PickListIdentification PickListIdentification { get; set; }

        public ChangePickListData ChangePickListData { get; set; }
    }

    public class ChangePickListLineInfo
    {
        /// <summary>
        /// The only line field this change sets; PickListLineObject.SentToWAS reads it back.
        /// </summary>
        public bool SentToWAS { get; set; }
    }

    public class SetPickListLineInfoParams
    {
        public DocEntryAndLineNum DocEntryAndLineNum { get; set; }

        public ChangePickListLineInfo ChangePickListLineInfo { get; set; }
    }

    /// <summary>
    /// What was picked: quantities, serial numbers, and where it was put.
    /// </summary>
    public class PickingData
    {
        /// <summary>
        /// Quantity in the line's unit, as QtyPicked on PickListLineObject; QtyPickedUom2 is the
        /// optional quantity in the second unit, as Uom2 there.
        /// </summary>
        public double QtyPicked { get; set; }

        public double? QtyPickedUom2 { get; set; }

        public Collection<string> ListOfPickedSerialNumbers { get; set; }

        /// <summary>
        /// Optional logistic unit the picked stock is put on; TargetMoveableLocation names the
        /// location it is put on instead or as well.
        /// </summary>
        public int? TargetLUID { get; set; }

        public string TargetMoveableLocation { get; set; }

        public string LogisticCarrierCode { get; set; }
    }

    public class PickByPickListLineParams
    {
        /// <summary>
        /// Picks one exact line, named by entry, line number and version, where
        /// PickByItemCodeParams finds the line from item details.
        /// </summary>
        public DocEntryAndLineNum DocEntryAndLineNum { get; set; }

        public PickingData PickingData { get; set; }
    }

    /// <summary>
    /// Finds the open line of the pick list DocEntry to pick by its item and, where given, its
    /// location, logistic unit (or SSCC), transactional info (or batch number and best-before date)
    /// and quality status.
    /// </summary>
    public class DetailedLineIdentification
    {
        public int DocEntry { get; set; }

        public string ItemCode { get; set; }

        public string StorLocCode { get; set; }

        public int? LogisticUnitID { get; set; }

        public string SSCC { get; set; }

        public int? ItemTransactionalInfoKey { get; set; }

        public string BatchNumber { get; set; }

        public DateTime? BestBeforeDate { get; set; }

        public string QualityStatusCode { get; set; }
    }

    public class PickByItemCodeParams
    {
        public DetailedLineIdentification DetailedLineIdentification { get; set; }

        public PickingData PickingData { get; set; }
    }

    public class SkipPickingByPickListLineParams
    {
        public DocEntryAndLineNum DocEntryAndLineNum { get; set; }

        public ReasonInfoObject ReasonInfo { get; set; }
    }

    /// <summary>
    /// One page of pick list headers; a filter value left null does not filter.
    /// </summary>
    public class GetPickListHeaderInfoParams : PagingParams
    {
        /// <summary>
        /// Set to an empty filter so a new params object is never null here and, with every value
        /// null, filters nothing.
        /// </summary>
        public PickListFilter PickListFilter { get; set; } = new PickListFilter();
    }

    public class PickListFilter
    {
        public int? DocEntry { get; set; }

        /// <summary>
        /// Nullable here as a filter, while PickListObject always carries a DocStatus and
        /// PickListStatus.
        /// </summary>
        public DocumentStatus? DocStatus { get; set; }

        public string CardCode { get; set; }

        public int? Priority { get; set; }

        public string DestStorLocCode { get; set; }

        public PickListStatus? PickListStatus { get; set; }

        public int? WaveKey { get; set; }

        public string PickListType { get; set; }
    }

    public class GetPickListHeaderInfoResult
    {
        public Collection<PickListObject> PickLists { get; set; }
    }

    /// <summary>
    /// One header row of GetPickListHeaderInfoResult.PickLists.
    /// </summary>
    public class PickListObject
    {
        public int DocEntry { get; set; }

        public string Version { get; set; }

        public int WaveKey { get; set; }

        public string PickListType { get; set; }

        public int Priority { get; set; }

        public DocumentStatus DocStatus { get; set; }

        public PickListStatus PickListStatus { get; set; }

        public string CardCode { get; set; }

        public string ShipToCode { get; set; }

        public string DestStorLocCode { get; set; }

        public string PickPackRemarks { get; set; }
    }

    /// <summary>
    /// One page of the lines of the pick list DocEntry; any other filter value left null does not
    /// filter.
    /// </summary>
    public class GetPickListLineInfoParams : PagingParams
    {
        /// <summary>
        /// Set to a new filter, which leaves DocEntry at 0 until the caller sets it.
        /// </summary>
        public PickListLineFilter PickListLineFilter { get; set; } = new PickListLineFilter();
    }

    public class PickListLineFilter
    {
        /// <summary>
        /// Not nullable, unlike the other filter values, so it always filters; left unset it asks
        /// for pick list 0.
        /// </summary>
        public int DocEntry { get; set; }

        public int? LineNum { get; set; }

        public DocumentLineStatus? LineStatus { get; set; }

        public string ItemCode { get; set; }

        public string StorLocCode { get; set; }

        public int? LogUnitIdentKey { get; set; }

        public string SSCC { get; set; }

        public string QualityStatusCode { get; set; }

        /// <summary>
        /// Filters on the same PickListStatus enum used for headers, matched against
        /// PickListLineObject.PickListLineStatus.
        /// </summary>
        public PickListStatus? PickListLineStatus { get; set; }

        public int? ItemTransactionalInfoKey { get; set; }

        public string BatchNumber { get; set; }
    }

    public class GetPickListLineInfoResult
    {
        public Collection<PickListLineObject> PickListLines { get; set; }
    }

    /// <summary>
    /// One row of GetPickListLineInfoResult.PickListLines; the Uom2 quantities stay null where no
    /// second unit value is present.
    /// </summary>
    public class PickListLineObject
    {
        public int DocEntry { get; set; }

        public int LineNum { get; set; }

        public string Version { get; set; }

        public DocumentLineStatus LineStatus { get; set; }

        public PickListStatus PickListLineStatus { get; set; }

        public string ItemCode { get; set; }

        public string StorLocCode { get; set; }

        public string QualityStatusCode { get; set; }

        public int? LogUnitIdentKey { get; set; }

        public string SSCC { get; set; }

        public int? ItemTransactionalInfoKey { get; set; }

        public string BatchNumber { get; set; }

        public DateTime? BestBeforeDate { get; set; }

        public double Quantity { get; set; }

        public double OpenQty { get; set; }

        public double QtyPicked { get; set; }

        public double QtyPacked { get; set; }

        public string Uom { get; set; }

        public double QuantityPerUom { get; set; }

        public double? QuantityUom2 { get; set; }

        public double? OpenQtyUom2 { get; set; }

        public double? QtyPickedUom2 { get; set; }

        public double? QtyPackedUom2 { get; set; }

        public string Uom2 { get; set; }

        public bool SentToWAS { get; set; }
    }
}
