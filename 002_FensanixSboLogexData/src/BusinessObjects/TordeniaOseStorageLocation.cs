/*
 * Maps a TORDENIA_OSSL storage location record onto properties. The TordeniaOse attribute marks it
 * with IsLocation.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;
    using Attributes;

    /// <summary>
    /// A storage location.
    /// </summary>
    [TordeniaOse(IsLocation = true)]
    [SboObjectType("TORDENIA_OSSL")]
    [SboTableDefinition("TORDENIA_OSSL")]
    public class TordeniaOseStorageLocation : TordeniaUserTableMasterData
    {
        /// <summary>
        /// The property TordeniaWarehouseCode is stored in the TordeniaWhsCode column.
        /// </summary>
        [SboColumnDefinition("TordeniaWhsCode")]
        public string TordeniaWarehouseCode { get; set; }

        [SboColumnDefinition(nameof(IsActive))]
        public bool IsActive { get; set; }
    }
}
