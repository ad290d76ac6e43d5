/*
 * Maps the TORDENIA_MOHE header onto properties. As a TordeniaDocument, it carries
 * TordeniaMoveOrderLine rows.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using System;
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A move order: moves to be done, e.g. a put away or a replenishment.
    /// </summary>
    [SboObjectType("TORDENIA_MOHE")]
    [SboTableDefinition("TORDENIA_MOHE")]
    public class TordeniaMoveOrder : TordeniaDocument<TordeniaMoveOrderLine>
    {
        /// <summary>
        /// MoveOrderType, MoveOrderStatus and MoveLogUnitIn1Time are enums that the data layer
        /// converts to their stored codes.
        /// </summary>
        [SboColumnDefinition(nameof(MoveOrderType))]
        public TordeniaMoveOrderType MoveOrderType { get; set; }

        [SboColumnDefinition(nameof(MoveOrderStatus))]
        public TordeniaMoveOrderStatus MoveOrderStatus { get; set; }

        [SboColumnDefinition(nameof(MoveLogUnitIn1Time))]
        public TordeniaMoveInOneTime MoveLogUnitIn1Time { get; set; }

        [SboColumnDefinition(nameof(Priority))]
        public int Priority { get; set; }

        /// <summary>
        /// Nullable, so an order need not have a due date.
        /// </summary>
        [SboColumnDefinition(nameof(DueDate))]
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// The header names a source warehouse and a target warehouse, each as a code.
        /// </summary>
        [SboColumnDefinition(nameof(FromTordeniaWhsCode))]
        public string FromTordeniaWhsCode { get; set; }

        [SboColumnDefinition(nameof(ToTordeniaWhsCode))]
        public string ToTordeniaWhsCode { get; set; }
    }
}
