/*
 * Maps a TORDENIA_OSWH warehouse record onto properties, marked as a warehouse by the TordeniaOse
 * attribute.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;
    using Attributes;

    /// <summary>
    /// A warehouse of the add-on, the ERP warehouse it belongs to and its special locations.
    /// </summary>
    [TordeniaOse(IsWarehouse = true)]
    [SboObjectType("TORDENIA_OSWH")]
    [SboTableDefinition("TORDENIA_OSWH")]
    public class TordeniaOseWarehouse : TordeniaUserTableMasterData
    {
        /// <summary>
        /// The warehouse code in the ERP, kept separate from this record's own code.
        /// </summary>
        [SboColumnDefinition(nameof(SboWhsCode))]
        public string SboWhsCode { get; set; }

        /// <summary>
        /// The lost-and-found, logistic-carrier and returnable-item locations are each stored as a
        /// storage location code.
        /// </summary>
        [SboColumnDefinition(nameof(StorageLocationCodeLostAndFound))]
        public string StorageLocationCodeLostAndFound { get; set; }

        [SboColumnDefinition(nameof(StorageLocationCodeLogisticCarriers))]
        public string StorageLocationCodeLogisticCarriers { get; set; }

        [SboColumnDefinition(nameof(StorageLocationCodeReturnableItems))]
        public string StorageLocationCodeReturnableItems { get; set; }

        /// <summary>
        /// A flag stored per warehouse.
        /// </summary>
        [SboColumnDefinition(nameof(UseLocationSuggestions))]
        public bool UseLocationSuggestions { get; set; }
    }
}
