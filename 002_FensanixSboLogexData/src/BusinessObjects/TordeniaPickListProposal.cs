/*
 * Maps the TORDENIA_PLPH header onto properties. As a TordeniaDocument, it carries
 * TordeniaPickListProposalLine rows, along with the customer and ship-to data, the due date, the
 * destination, an optional route line link and stock statuses.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using System;
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A pick list proposal: the stock proposed for the lines of a base document.
    /// </summary>
    [SboObjectType("TORDENIA_PLPH")]
    [SboTableDefinition("TORDENIA_PLPH")]
    public class TordeniaPickListProposal : TordeniaDocument<TordeniaPickListProposalLine>
    {
        /// <summary>
        /// An enum that the data layer converts to its stored code.
        /// </summary>
        [SboColumnDefinition(nameof(PickObjType))]
        public TordeniaPickObjectType PickObjType { get; set; }

        [SboColumnDefinition(nameof(CardCode))]
        public string CardCode { get; set; }

        [SboColumnDefinition(nameof(CardName))]
        public string CardName { get; set; }

        [SboColumnDefinition(nameof(ShipToCode))]
        public string ShipToCode { get; set; }

        [SboColumnDefinition(nameof(ShipToAddress))]
        public string ShipToAddress { get; set; }

        [SboColumnDefinition(nameof(DueDate))]
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// The property is DestinationStorageLocation, without a Code suffix, and its column is
        /// DestStorLocCode.
        /// </summary>
        [SboColumnDefinition("DestStorLocCode")]
        public string DestinationStorageLocation { get; set; }

        /// <summary>
        /// RouteLineDocEntry and RouteLineLineNum together point at one route line; both are null
        /// when there is none.
        /// </summary>
        [SboColumnDefinition(nameof(RouteLineDocEntry))]
        public int? RouteLineDocEntry { get; set; }

        [SboColumnDefinition(nameof(RouteLineLineNum))]
        public int? RouteLineLineNum { get; set; }

        [SboColumnDefinition(nameof(PickPackRemarks))]
        public string PickPackRemarks { get; set; }

        /// <summary>
        /// Both stock statuses use TordeniaPickListProposalStockStatus, and each line stores the
        /// same pair for itself.
        /// </summary>
        [SboColumnDefinition(nameof(FullStockStatus))]
        public TordeniaPickListProposalStockStatus FullStockStatus { get; set; }

        [SboColumnDefinition(nameof(NotExpiredStockStatus))]
        public TordeniaPickListProposalStockStatus NotExpiredStockStatus { get; set; }

        /// <summary>
        /// MoveToWarehouse and MoveToLocationCode are two separate strings.
        /// </summary>
        [SboColumnDefinition(nameof(MoveToWarehouse))]
        public string MoveToWarehouse { get; set; }

        [SboColumnDefinition(nameof(MoveToLocationCode))]
        public string MoveToLocationCode { get; set; }
    }
}
