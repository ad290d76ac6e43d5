/*
 * Maps a TORDENIA_OSWA automated warehouse system record onto properties on a
 * TordeniaUserTableMasterData base.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// An automated system of a warehouse.
    /// </summary>
    [SboObjectType("TORDENIA_OSWA")]
    [SboTableDefinition("TORDENIA_OSWA")]
    public class TordeniaOseWarehouseAutomation : TordeniaUserTableMasterData
    {
        /// <summary>
        /// The system has separate input codes with and without a box code, plus an output code.
        /// </summary>
        [SboColumnDefinition(nameof(InputCode))]
        public string InputCode { get; set; }

        [SboColumnDefinition(nameof(InputWithBoxCode))]
        public string InputWithBoxCode { get; set; }

        [SboColumnDefinition(nameof(OutputCode))]
        public string OutputCode { get; set; }
    }
}
