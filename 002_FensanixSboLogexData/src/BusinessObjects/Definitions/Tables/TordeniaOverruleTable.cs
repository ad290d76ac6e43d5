/*
 * Defines the overrule table TORDENIA_OVER as constants: its name, its description, and a
 * TableDefXml string that mirrors the XML in the doc comment. The table inherits its key columns
 * from TordeniaDataInternalKeyColumnsV2 and adds four of its own. BaseType, BaseEntry and an
 * optional BaseLine point at a document, and OverruleType records the kind of overrule. Columns
 * derives from the inherited Columns class, so callers reach both the inherited and the new column
 * names through one type.
 */
using Fensanix.Foundation.Data.Sbo.Attributes;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables;

namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// Overrule table
    /// </summary>
    [SboCertificationDocGenColumnDescr(typeof(TordeniaDataInternalKeyColumnsV2Table.Columns))]
    #region TableDefXml
    /// <TableDefXml>
    /// <TableDefXml name="TORDENIA_OVER" objectName="TordeniaOverrule" descr="Overrule table">
    ///    <inherits>TordeniaDataInternalKeyColumnsV2</inherits>
    ///    <columnDef name="BaseType" type="NVARCHAR" length="20" propertyName="BaseType" descr="Code for the type of document" />
    ///    <columnDef name="BaseEntry" type="INTEGER" propertyName="BaseEntry" descr="DocEntry of the document" />
    ///    <columnDef name="BaseLine" type="INTEGER" nullable="true" propertyName="BaseLine" descr="LineNum for the line in the base document" />
    ///    <columnDef name="OverruleType" type="NVARCHAR" length="50" propertyName="OverruleType" descr="The overrule type." />
    ///  </TableDefXml>
    /// </TableDefXml>
    #endregion
    public class TordeniaOverruleTable
    {
        public const string NAME = "TORDENIA_OVER";
        public const string DESCR = "Overrule table";

        /// <summary>
        /// Keep this in step with the doc comment XML and the constants below. BaseLine is the only
        /// added column marked nullable, so a row can refer to a whole document with no line.
        /// </summary>
        public const string TableDefXml = "<TableDefXml name=\"TORDENIA_OVER\" objectName=\"TordeniaOverrule\" descr=\"Overrule table\"><inherits>TordeniaDataInternalKeyColumnsV2</inherits><columnDef name=\"BaseType\" type=\"NVARCHAR\" length=\"20\" propertyName=\"BaseType\" descr=\"Code for the type of document\" /><columnDef name=\"BaseEntry\" type=\"INTEGER\" propertyName=\"BaseEntry\" descr=\"DocEntry of the document\" /><columnDef name=\"BaseLine\" type=\"INTEGER\" nullable=\"true\" propertyName=\"BaseLine\" descr=\"LineNum for the line in the base document\" /><columnDef name=\"OverruleType\" type=\"NVARCHAR\" length=\"50\" propertyName=\"OverruleType\" descr=\"The overrule type.\" /></TableDefXml>";


        public class Columns : TordeniaDataInternalKeyColumnsV2Table.Columns
        {
            public class BaseType
            {
                public const string NAME = "BaseType";
                public const string DESCR = "Code for the type of document";
                /// <summary>
                /// Matches length="20" in TableDefXml, so change both together.
                /// </summary>
                public const int LENGTH = 20;
            }

            public class BaseEntry
            {
                public const string NAME = "BaseEntry";
                public const string DESCR = "DocEntry of the document";
            }

            /// <summary>
            /// This INTEGER column has no LENGTH constant because the XML gives it no length.
            /// </summary>
            public class BaseLine
            {
                public const string NAME = "BaseLine";
                public const string DESCR = "LineNum for the line in the base document";
            }

            public class OverruleType
            {
                public const string NAME = "OverruleType";
                public const string DESCR = "The overrule type.";
                /// <summary>
                /// Matches length="50" in TableDefXml.
                /// </summary>
                public const int LENGTH = 50;
            }
        }

        /// <summary>
        /// Names the same table as the inherits element in the XML, so keep the two in step.
        /// </summary>
        public static System.Type InheritedType = typeof(TordeniaDataInternalKeyColumnsV2Table);
    }
}
