/*
 * Maps the TORDENIA_PLHE header onto properties. As a TordeniaDocument, it carries
 * TordeniaPickListLine rows, together with the customer, the destination location and optional
 * links to a proposal, a route and a wave.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A pick list: the lines to pick for a customer towards a destination location.
    /// </summary>
    [SboObjectType("TORDENIA_PLHE")]
    [SboTableDefinition("TORDENIA_PLHE")]
    public class TordeniaPickList : TordeniaDocument<TordeniaPickListLine>
    {
        /// <summary>
        /// The header status uses the TordeniaPickListStatus enum, whose stored letters
        /// TordeniaPickListStatusConvertor defines.
        /// </summary>
        [SboColumnDefinition(nameof(PickListStatus))]
        public TordeniaPickListStatus PickListStatus { get; set; }

        [SboColumnDefinition(nameof(CardCode))]
        public string CardCode { get; set; }

        [SboColumnDefinition(nameof(CardName))]
        public string CardName { get; set; }

        /// <summary>
        /// The property is DestinationStorageLocationCode, but the column is DestStorLocCode.
        /// </summary>
        [SboColumnDefinition("DestStorLocCode")]
        public string DestinationStorageLocationCode { get; set; }

        /// <summary>
        /// PickListProposalEntry, RouteKey and WaveKey are all nullable, so a pick list can exist
        /// without any of them.
        /// </summary>
        [SboColumnDefinition(nameof(PickListProposalEntry))]
        public int? PickListProposalEntry { get; set; }

        [SboColumnDefinition(nameof(RouteKey))]
        public int? RouteKey { get; set; }

        [SboColumnDefinition(nameof(WaveKey))]
        public int? WaveKey { get; set; }

        /// <summary>
        /// A nullable int, empty when no value is set.
        /// </summary>
        [SboColumnDefinition(nameof(LockedBy))]
        public int? LockedBy { get; set; }

        [SboColumnDefinition(nameof(ReasonCodeNotFullShipping))]
        public string ReasonCodeNotFullShipping { get; set; }

        [SboColumnDefinition(nameof(PickPackRemarks))]
        public string PickPackRemarks { get; set; }

        /// <summary>
        /// Stored as a string on the header, and the lines have a Version column of their own.
        /// </summary>
        [SboColumnDefinition(nameof(Version))]
        public string Version { get; set; }
    }
}
