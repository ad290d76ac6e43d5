/*
 * Describes one item quantity to move as a flat set of values: source and destination each carry
 * their own warehouse, location, logistic unit and quality status, next to the base document
 * reference and pick list data.
 */
namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// One item quantity to move: what, from where, to where, and the document it is based on.
    /// </summary>
    public class MoveItemInfo
    {
        public string ItemCode { get; set; }
        public string ItemDescription { get; set; }
        public int? ItemTransactionalInfoKey { get; set; }
        public double Quantity { get; set; }
        public double QuantityPerUom { get; set; }
        public double? QuantityUom2 { get; set; }
        public string Uom { get; set; }
        public string Uom2 { get; set; }
        public string SourceTordeniaWhsCode { get; set; }
        public string SourceLocationCode { get; set; }
        public int? SourceLogisticUnitIdentKey { get; set; }
        public string SourceQualityStatusCode { get; set; }
        public string DestinationTordeniaWhsCode { get; set; }
        public string DestinationLocationCode { get; set; }
        public int? DestinationLogisticUnitIdentKey { get; set; }
        public string DestinationQualityStatusCode { get; set; }
        /// <summary>
        /// A separate flag from DestinationLogisticUnitIdentKey; it reads false unless set.
        /// </summary>
        public bool ClearDestinationLUID { get; set; }
        public int? MasterLUID { get; set; }
        public bool IsLogisticCarrier { get; set; }
        public string BaseType { get; set; }
        public int? BaseEntry { get; set; }
        public int? BaseLine { get; set; }
        public string BoxCode { get; set; }
        public string Compartment { get; set; }
        public string Information1 { get; set; }
        public ReasonInfo Reason { get; set; }
        public Collection<string> ListOfSerialNumbers { get; set; }
        /// <summary>
        /// PickListDocEntry is a plain int and reads 0 when no pick list is set, whereas
        /// PickListSequence is nullable.
        /// </summary>
        public int PickListDocEntry { get; set; }
        public int? PickListSequence { get; set; }
        /// <summary>
        /// LogisticUnitIdentKey and OnlyForLogisticUnitIdentKey stand beside the source and
        /// destination keys, and both are nullable.
        /// </summary>
        public int? LogisticUnitIdentKey { get; set; }
        public int? OnlyForLogisticUnitIdentKey { get; set; }
    }
}
