/*
 * Defines the request and result shapes for move orders: creating one from header data and lines,
 * and reading headers and lines one page at a time. The filter classes mirror the result objects
 * field for field, but every value-type field is nullable, so a fresh filter filters nothing and
 * each value set narrows the query. The result objects use non-nullable types wherever a value is
 * always present, keeping nullable ones for keys and second-unit quantities. No class here creates
 * its lists, so those stay null until assigned.
 */
using System;
using System.Collections.Generic;
using Fensanix.Sbo.Logex.Shared.Enums;

namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    /// <summary>
    /// Creates a move order from FromTordeniaWhsCode to ToTordeniaWhsCode with the given lines.
    /// </summary>
    public class CreateMoveOrderParams
    {
        public string FromTordeniaWhsCode { get; set; }

        public string ToTordeniaWhsCode { get; set; }

        public string Remarks { get; set; }

        /// <summary>
        /// This is a plain DateTime, so leaving it unset sends DateTime.MinValue rather than no
        /// date.
        /// </summary>
        public DateTime DueDate { get; set; }

        public MoveInOneTime MoveLogUnitIn1Time { get; set; }

        /// <summary>
        /// The class does not create this list, so a caller that never assigns it passes null.
        /// </summary>
        public List<MoveOrderLine> Lines { get; set; }
    }

    /// <summary>
    /// A line of a move order to create. Batch number, second batch number or best-before date
    /// identify the item's transactional info; the serial numbers must match the quantity.
    /// </summary>
    public class MoveOrderLine
    {
        public string ItemCode { get; set; }

        public string BatchNumber { get; set; }

        public string BatchNumber2 { get; set; }

        public DateTime? BestBeforeDate { get; set; }

        /// <summary>
        /// This is null unless assigned, and for a Quantity of 3 it would hold three serial
        /// numbers.
        /// </summary>
        public List<string> ListOfSerialNumbers { get; set; }

        public string QualityStatusCode { get; set; }

        public string SourceStorageLocationCode { get; set; }

        public string DestinationStorageLocationCode { get; set; }

        public double Quantity { get; set; }

        /// <summary>
        /// Both logistic unit keys are int?, so a line may leave either one unset.
        /// </summary>
        public int? SourceLogisticUnitIdentKey { get; set; }

        public int? DestinationLogisticUnitIdentKey { get; set; }

        public MoveOrderStockLevel StockLevel { get; set; }

        public string Uom { get; set; }

        public string Uom2 { get; set; }
    }

    public class CreateMoveOrderResult
    {
        public int DocEntry { get; set; }
    }

    /// <summary>
    /// One page of move order headers; a filter value left null does not filter.
    /// </summary>
    public class GetMoveOrderHeadersParams : PagingParams
    {
        /// <summary>
        /// It starts as an empty filter, so callers can set single fields without creating one, and
        /// it is null only if a caller assigns null.
        /// </summary>
        public MoveOrderFilter MoveOrderFilter { get; set; } = new MoveOrderFilter();
    }

    public class MoveOrderFilter
    {
        public int? DocEntry { get; set; }

        public MoveOrderStatus? MoveOrderStatus { get; set; }

        public DateTime? DueDate { get; set; }

        public int? Priority { get; set; }

        public MoveOrderType? MoveOrderType { get; set; }

        public MoveInOneTime? MoveLogUnitIn1Time { get; set; }

        public int? LockedBy { get; set; }

        public string FromTordeniaWhsCode { get; set; }

        public string ToTordeniaWhsCode { get; set; }

        public string Remarks { get; set; }

        public DocumentStatus? DocStatus { get; set; }

        /// <summary>
        /// This nullable bool has three states: null adds no filter, false asks for orders that are
        /// not canceled, and true asks for canceled ones.
        /// </summary>
        public bool? Canceled { get; set; }

        public int? UserSign { get; set; }
    }

    public class GetMoveOrderHeadersResult
    {
        public List<MoveOrderObject> MoveOrders { get; set; }
    }

    public class MoveOrderObject
    {
        public int DocEntry { get; set; }

        /// <summary>
        /// Version appears only on the result objects, and neither filter has a field for it.
        /// </summary>
        public string Version { get; set; }

        public MoveOrderStatus MoveOrderStatus { get; set; }

        public DateTime DueDate { get; set; }

        public int Priority { get; set; }

        public MoveOrderType MoveOrderType { get; set; }

        public MoveInOneTime MoveLogUnitIn1Time { get; set; }

        /// <summary>
        /// LockedBy stays int? in the result as well, so an order with no lock holder carries null
        /// here.
        /// </summary>
        public int? LockedBy { get; set; }

        public string FromTordeniaWhsCode { get; set; }

        public string ToTordeniaWhsCode { get; set; }

        public string Remarks { get; set; }

        public DocumentStatus DocStatus { get; set; }

        public bool Canceled { get; set; }

        public int UserSign { get; set; }
    }

    /// <summary>
    /// One page of move order lines; a filter value left null does not filter.
    /// </summary>
    public class GetMoveOrderLinesParams : PagingParams
    {
        /// <summary>
        /// It starts as an empty filter like the header filter, so an untouched filter matches
        /// every line.
        /// </summary>
        public MoveOrderLineFilter MoveOrderLineFilter { get; set; } = new MoveOrderLineFilter();
    }

    public class MoveOrderLineFilter
    {
        public int? DocEntry { get; set; }

        public int? LineNum { get; set; }

        public int? BaseEntry { get; set; }

        public int? BaseLine { get; set; }

        public string BaseType { get; set; }

        public int? DestinationLogisticUnitIdentKey { get; set; }

        public string DestinationStorageLocationCode { get; set; }

        public string ItemCode { get; set; }

        public string ItemDescription { get; set; }

        public int? ItemTransactionalInfoKey { get; set; }

        public DocumentLineStatus? LineStatus { get; set; }

        /// <summary>
        /// This uses the MoveOrderStatus enum shared with the header, while LineStatus uses
        /// DocumentLineStatus.
        /// </summary>
        public MoveOrderStatus? MoveOrderLineStatus { get; set; }

        public double? OpenQuantity { get; set; }

        public double? OpenQuantityUom2 { get; set; }

        public string QualityStatusCode { get; set; }

        public double? Quantity { get; set; }

        public double? QuantityPerUom { get; set; }

        public double? QuantityUom2 { get; set; }

        public int? SourceLogisticUnitIdentKey { get; set; }

        public int? SourceMasterLogisticUnitIdentKey { get; set; }

        public string SourceStorageLocationCode { get; set; }

        public MoveOrderStockLevel? StockLevel { get; set; }

        public string Uom { get; set; }

        public string Uom2 { get; set; }

        public string WaBoxCode { get; set; }
    }

    public class GetMoveOrderLinesResult
    {
        public List<MoveOrderLineObject> MoveOrderLines { get; set; }
    }

    public class MoveOrderLineObject
    {
        public int DocEntry { get; set; }

        public int LineNum { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// BaseEntry, BaseLine, BaseType, SourceMasterLogisticUnitIdentKey, ItemDescription and
        /// WaBoxCode appear here and in the line filter but not in MoveOrderLine, so a line being
        /// created cannot set them.
        /// </summary>
        public int? BaseEntry { get; set; }

        public int? BaseLine { get; set; }

        public string BaseType { get; set; }

        public int? DestinationLogisticUnitIdentKey { get; set; }

        public string DestinationStorageLocationCode { get; set; }

        public string ItemCode { get; set; }

        public string ItemDescription { get; set; }

        public int? ItemTransactionalInfoKey { get; set; }

        public DocumentLineStatus LineStatus { get; set; }

        public MoveOrderStatus MoveOrderLineStatus { get; set; }

        public double OpenQuantity { get; set; }

        /// <summary>
        /// Only the second-unit quantities are nullable in a line object, which matches the
        /// nullable QuantityUom2 below.
        /// </summary>
        public double? OpenQuantityUom2 { get; set; }

        public string QualityStatusCode { get; set; }

        public double Quantity { get; set; }

        public double QuantityPerUom { get; set; }

        public double? QuantityUom2 { get; set; }

        public int? SourceLogisticUnitIdentKey { get; set; }

        public int? SourceMasterLogisticUnitIdentKey { get; set; }

        public string SourceStorageLocationCode { get; set; }

        public MoveOrderStockLevel StockLevel { get; set; }

        public string Uom { get; set; }

        public string Uom2 { get; set; }

        public string WaBoxCode { get; set; }
    }
}
