using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables;
using Fensanix.Foundation.Data.Sbo.Attributes;

namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// The lines of the TORDENIA_PILU table
    /// </summary>
    [SboCertificationDocGenColumnDescr(typeof(TordeniaDataInternalKeyLineTable.Columns))]
    #region TableDefXml
    /// <TableDefXml>
    /// <TableDefXml name="TORDENIA_PLUL" objectName="TordeniaPickingLogisticUnitLine" descr="The lines of the TORDENIA_PILU table">
    ///    <inherits>TordeniaDataInternalKeyLine</inherits>
    ///    <columnDef name="DocumentLineNum" type="INTEGER" propertyName="DocumentLineNum" descr="The sequence number of the documents line." />
    ///    <foreignKey referencedTable="TORDENIA_PILU" flags="Default">
    ///      <column from="ParentKey" to="InternalKey" />
    ///    </foreignKey>
    ///  </TableDefXml>
    /// </TableDefXml>
    #endregion
    public class TordeniaPickingLogisticUnitLineTable
    {
        public const string NAME = "TORDENIA_PLUL";
        public const string DESCR = "The lines of the TORDENIA_PILU table";

        /// <summary>
        /// Keep this in step with the XML in the doc comment. The foreign key ties ParentKey to
        /// InternalKey in TORDENIA_PILU, so every line needs an existing logistic unit record.
        /// </summary>
        public const string TableDefXml = "<TableDefXml name=\"TORDENIA_PLUL\" objectName=\"TordeniaPickingLogisticUnitLine\" descr=\"The lines of the TORDENIA_PILU table\"><inherits>TordeniaDataInternalKeyLine</inherits><columnDef name=\"DocumentLineNum\" type=\"INTEGER\" propertyName=\"DocumentLineNum\" descr=\"The sequence number of the documents line.\" /><foreignKey referencedTable=\"TORDENIA_PILU\" flags=\"Default\"><column from=\"ParentKey\" to=\"InternalKey\" /></foreignKey></TableDefXml>";


        /// <summary>
        /// The ParentKey used by the foreign key comes from the inherited line columns.
        /// </summary>
        public class Columns : TordeniaDataInternalKeyLineTable.Columns
        {
            /// <summary>
            /// This refers to a line of the document that the parent unit is linked to. It is not a
            /// line of TORDENIA_PILU itself.
            /// </summary>
            public class DocumentLineNum
            {
                public const string NAME = "DocumentLineNum";
                public const string DESCR = "The sequence number of the documents line.";
            }
        }

        /// <summary>
        /// Matches the inherits element in the XML.
        /// </summary>
        public static System.Type InheritedType = typeof(TordeniaDataInternalKeyLineTable);
    }
}
