/*
 * Maps the TORDENIA_INMO header onto properties. As a TordeniaDocument, it carries
 * TordeniaInterfaceMonitorLine rows, so one file record owns its list of processing attempts.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A file exchanged with an external system and how its processing went; the lines log each attempt.
    /// </summary>
    [SboObjectType("TORDENIA_INMO")]
    [SboTableDefinition("TORDENIA_INMO")]
    public class TordeniaInterfaceMonitor : TordeniaDocument<TordeniaInterfaceMonitorLine>
    {
        [SboColumnDefinition(nameof(InterfaceTypeCode))]
        public string InterfaceTypeCode { get; set; }

        /// <summary>
        /// Direction and InterfaceStatus are enums, converted to their stored codes by the data
        /// layer.
        /// </summary>
        [SboColumnDefinition(nameof(Direction))]
        public TordeniaInterfaceMonitorDirection Direction { get; set; }

        [SboColumnDefinition(nameof(InterfaceStatus))]
        public TordeniaInterfaceMonitorStatus InterfaceStatus { get; set; }

        [SboColumnDefinition(nameof(FileName))]
        public string FileName { get; set; }

        /// <summary>
        /// An int counter kept on the header.
        /// </summary>
        [SboColumnDefinition(nameof(NumberOfRetries))]
        public int NumberOfRetries { get; set; }

        /// <summary>
        /// LinkedDocEntry and LinkedDocNum are nullable, so a file can be recorded before, or
        /// without, any linked document.
        /// </summary>
        [SboColumnDefinition(nameof(LinkedDocEntry))]
        public int? LinkedDocEntry { get; set; }

        [SboColumnDefinition(nameof(LinkedDocNum))]
        public int? LinkedDocNum { get; set; }
    }
}
