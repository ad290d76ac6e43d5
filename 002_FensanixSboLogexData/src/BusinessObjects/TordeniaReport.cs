/*
 * Reads and writes records of TORDENIA_REPO, used both as object type and as table, each with a
 * Name and a FileName column; its key comes from TordeniaDataInternalKey.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A report the add-on prints.
    /// </summary>
    [SboObjectType("TORDENIA_REPO")]
    [SboTableDefinition("TORDENIA_REPO")]
    public class TordeniaReport : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(Name))]
        public string Name { get; set; }

        [SboColumnDefinition(nameof(FileName))]
        public string FileName { get; set; }
    }
}
