/*
 * Maps a record of TORDENIA_SNLD that joins one serial number, by its key, to a document line
 * given by type, entry and line, together with the state of that link.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Links a serial number to the document line it is reserved or used for.
    /// </summary>
    [SboObjectType("TORDENIA_SNLD")]
    [SboTableDefinition("TORDENIA_SNLD")]
    public class TordeniaSerialNumberLinkToDocument : TordeniaDataInternalKey
    {
        /// <summary>
        /// A plain int, so every link names a serial key, while the base document fields below are
        /// nullable and may be missing.
        /// </summary>
        [SboColumnDefinition(nameof(SerialKey))]
        public int SerialKey { get; set; }

        [SboColumnDefinition(nameof(BaseType))]
        public string BaseType { get; set; }

        [SboColumnDefinition(nameof(BaseEntry))]
        public int? BaseEntry { get; set; }

        [SboColumnDefinition(nameof(BaseLine))]
        public int? BaseLine { get; set; }

        /// <summary>
        /// Stored through the TordeniaSerialNumberLinkStatus enum rather than a raw code.
        /// </summary>
        [SboColumnDefinition(nameof(LinkStatus))]
        public TordeniaSerialNumberLinkStatus LinkStatus { get; set; }
    }
}
