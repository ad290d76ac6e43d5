/*
 * Maps one TORDENIA_INML row, a line of an interface monitor document, onto properties.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using System;
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// One processing attempt of an interface file.
    /// </summary>
    [SboTableDefinition("TORDENIA_INML")]
    public class TordeniaInterfaceMonitorLine : TordeniaDocumentLine
    {
        /// <summary>
        /// Each line carries its own timestamp, so the attempts can be told apart by time.
        /// </summary>
        [SboColumnDefinition(nameof(CreateDateTime))]
        public DateTime CreateDateTime { get; set; }

        /// <summary>
        /// The kind of attempt is stored as an enum next to its free-text Message.
        /// </summary>
        [SboColumnDefinition(nameof(ProcessType))]
        public TordeniaInterfaceMonitorProcessType ProcessType { get; set; }

        [SboColumnDefinition(nameof(Message))]
        public string Message { get; set; }
    }
}
