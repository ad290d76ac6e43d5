/*
 * Maps a TORDENIA_OSPL production line record onto properties on a TordeniaUserTableMasterData
 * base.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A production line and its input, output and rest locations.
    /// </summary>
    [SboObjectType("TORDENIA_OSPL")]
    [SboTableDefinition("TORDENIA_OSPL")]
    public class TordeniaOseProductionLine : TordeniaUserTableMasterData
    {
        /// <summary>
        /// Each of the three locations is held as a code string, so a location is named rather than
        /// embedded.
        /// </summary>
        [SboColumnDefinition(nameof(InputLocationCode))]
        public string InputLocationCode { get; set; }

        [SboColumnDefinition(nameof(OutputLocationCode))]
        public string OutputLocationCode { get; set; }

        [SboColumnDefinition(nameof(RestLocationCode))]
        public string RestLocationCode { get; set; }
    }
}
