using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables;
using Fensanix.Foundation.Data.Sbo.Attributes;

namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// List of known page sizes
    /// </summary>
    [SboCertificationDocGenColumnDescr(typeof(TordeniaUserTableMasterDataV1Table.Columns))]
    #region TableDefXml
    /// <TableDefXml>
    /// <TableDefXml name="TORDENIA_PGSZ" objectName="TordeniaPageSize" descr="List of known page sizes">
    ///    <inherits>TordeniaUserTableMasterDataV1</inherits>
    ///  </TableDefXml>
    /// </TableDefXml>
    #endregion
    public class TordeniaPageSizeTable
    {
        public const string NAME = "TORDENIA_PGSZ";
        public const string DESCR = "List of known page sizes";

        /// <summary>
        /// Declares no columns of its own, so a page size record has only the inherited master-data
        /// columns.
        /// </summary>
        public const string TableDefXml = "<TableDefXml name=\"TORDENIA_PGSZ\" objectName=\"TordeniaPageSize\" descr=\"List of known page sizes\"><inherits>TordeniaUserTableMasterDataV1</inherits></TableDefXml>";


        /// <summary>
        /// Left empty on purpose, so that callers can still reach the inherited columns through
        /// TordeniaPageSizeTable.Columns.
        /// </summary>
        public class Columns : TordeniaUserTableMasterDataV1Table.Columns
        {
        }

        public static System.Type InheritedType = typeof(TordeniaUserTableMasterDataV1Table);
    }
}
