using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables;
using Fensanix.Foundation.Data.Sbo.Attributes;

namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// Details about the logistic unit that needs to be created for a pick list
    /// </summary>
    [SboCertificationDocGenColumnDescr(typeof(TordeniaDataInternalKeyColumnsV2Table.Columns))]
    #region TableDefXml
    /// <TableDefXml>
    /// <TableDefXml name="TORDENIA_PILU" objectName="TordeniaPickingLogisticUnit" descr="Details about the logistic unit that needs to be created for a pick list">
    ///    <inherits>TordeniaDataInternalKeyColumnsV2</inherits>
    ///    <columnDef name="ObjectType" type="NVARCHAR" length="32" propertyName="ObjectType" descr="The object type. Can be linked to Proposal, Picklist, Wave" />
    ///    <columnDef name="DocEntry" type="INTEGER" propertyName="DocEntry" descr="The doc entry where this Logistic unit is linked to. Can be linked to Proposal, Picklist, Wave" />    
    ///    <columnDef name="LogisticCarrierCode" type="NVARCHAR" length="50" nullable="true" propertyName="LogisticCarrierCode" descr="The logistic carrier code. Refers to OITM.ItemCode." />
    ///    <columnDef name="PackageWeight" type="DECIMAL" precision="19" scale="6" nullable="true" propertyName="PackageWeight" descr="The package weight" />
    ///    <columnDef name="WeightUom" type="NVARCHAR" length="20" nullable="true" propertyName="WeightUom" descr="The weight uom" />
    ///    <columnDef name="DestinationLUID" type="INTEGER" nullable="true" propertyName="DestinationLUID" descr="The destination LUID" />
    ///    <columnDef name="HasBeenPrepared" type="NVARCHAR" length="1" default="N" propertyName="HasBeenPrepared" descr="Has the LUID been prepared? Y/N" />
    ///    <columnDef name="GroupingNumber" type="NVARCHAR" length="10" nullable="true" propertyName="GroupingNumber" descr="Can be used as reference for other systems" />
    ///    <columnDef name="MovableLocationCode" type="NVARCHAR" length="20" nullable="true" propertyName="MovableLocationCode" descr="The movable location assigned to this unit" />
    ///  </TableDefXml>
    ///  </TableDefXml>
    #endregion
    public class TordeniaPickingLogisticUnitTable
    {
        public const string NAME = "TORDENIA_PILU";
        public const string DESCR = "Details about the logistic unit that needs to be created for a pick list";

        /// <summary>
        /// Keep this in step with the doc comment. Every column except ObjectType, DocEntry and
        /// HasBeenPrepared is nullable, so a unit can be recorded before its carrier, weight,
        /// destination or location is known.
        /// </summary>
        public const string TableDefXml = "<TableDefXml name=\"TORDENIA_PILU\" objectName=\"TordeniaPickingLogisticUnit\" descr=\"Details about the logistic unit that needs to be created for a pick list\"><inherits>TordeniaDataInternalKeyColumnsV2</inherits><columnDef name=\"ObjectType\" type=\"NVARCHAR\" length=\"32\" propertyName=\"ObjectType\" descr=\"The object type. Can be linked to Proposal, Picklist, Wave\" /><columnDef name=\"DocEntry\" type=\"INTEGER\" propertyName=\"DocEntry\" descr=\"The doc entry where this Logistic unit is linked to. Can be linked to Proposal, Picklist, Wave\" /><columnDef name=\"LogisticCarrierCode\" type=\"NVARCHAR\" length=\"50\" nullable=\"true\" propertyName=\"LogisticCarrierCode\" descr=\"The logistic carrier code. Refers to OITM.ItemCode.\" /><columnDef name=\"PackageWeight\" type=\"DECIMAL\" precision=\"19\" scale=\"6\" nullable=\"true\" propertyName=\"PackageWeight\" descr=\"The package weight\" /><columnDef name=\"WeightUom\" type=\"NVARCHAR\" length=\"20\" nullable=\"true\" propertyName=\"WeightUom\" descr=\"The weight uom\" /><columnDef name=\"DestinationLUID\" type=\"INTEGER\" nullable=\"true\" propertyName=\"DestinationLUID\" descr=\"The destination LUID\" /><columnDef name=\"HasBeenPrepared\" type=\"NVARCHAR\" length=\"1\" default=\"N\" propertyName=\"HasBeenPrepared\" descr=\"Has the LUID been prepared? Y/N\" /><columnDef name=\"GroupingNumber\" type=\"NVARCHAR\" length=\"10\" nullable=\"true\" propertyName=\"GroupingNumber\" descr=\"Can be used as reference for other systems\" /><columnDef name=\"MovableLocationCode\" type=\"NVARCHAR\" length=\"20\" nullable=\"true\" propertyName=\"MovableLocationCode\" descr=\"The movable location assigned to this unit\" /></TableDefXml>";


        public class Columns : TordeniaDataInternalKeyColumnsV2Table.Columns
        {
            /// <summary>
            /// ObjectType and DocEntry together identify the parent object. DocEntry alone is not
            /// unique, because it can belong to a proposal, a pick list or a wave.
            /// </summary>
            public class ObjectType
            {
                public const string NAME = "ObjectType";
                public const string DESCR = "The object type. Can be linked to Proposal, Picklist, Wave";
                /// <summary>
                /// Must equal the length of 32 in the XML.
                /// </summary>
                public const int LENGTH = 32;
            }

            public class DocEntry
            {
                public const string NAME = "DocEntry";
                public const string DESCR = "The doc entry where this Logistic unit is linked to. Can be linked to Proposal, Picklist, Wave";
            }

            /// <summary>
            /// The XML description says this holds an item code. The length of 50 must match the
            /// XML.
            /// </summary>
            public class LogisticCarrierCode
            {
                public const string NAME = "LogisticCarrierCode";
                public const string DESCR = "The logistic carrier code. Refers to OITM.ItemCode.";
                public const int LENGTH = 50;
            }

            /// <summary>
            /// No LENGTH constant here, because the XML declares DECIMAL with precision 19 and
            /// scale 6. That allows up to 13 digits before the decimal point and 6 after it.
            /// </summary>
            public class PackageWeight
            {
                public const string NAME = "PackageWeight";
                public const string DESCR = "The package weight";
            }


            /// <summary>
            /// Only meaningful together with PackageWeight, and both are nullable.
            /// </summary>
            public class WeightUom
            {
                public const string NAME = "WeightUom";
                public const string DESCR = "The weight uom";
                public const int LENGTH = 20;
            }

            /// <summary>
            /// An integer and nullable. It stays null until a destination unit is known.
            /// </summary>
            public class DestinationLUID
            {
                public const string NAME = "DestinationLUID";
                public const string DESCR = "The destination LUID";
            }

            /// <summary>
            /// A one-character Y/N flag. DEFAULT_VALUE must equal the default of "N" in the XML, so
            /// new rows start as not prepared.
            /// </summary>
            public class HasBeenPrepared
            {
                public const string NAME = "HasBeenPrepared";
                public const string DESCR = "Has the LUID been prepared? Y/N";
                public const int LENGTH = 1;
                public const string DEFAULT_VALUE = "N";
            }

            public class GroupingNumber
            {
                public const string NAME = "GroupingNumber";
                public const string DESCR = "Can be used as reference for other systems";
                /// <summary>
                /// Limited to 10 characters, so longer references from other systems will not fit.
                /// </summary>
                public const int LENGTH = 10;
            }

            public class MovableLocationCode
            {
                public const string NAME = "MovableLocationCode";
                public const string DESCR = "The movable location assigned to this unit";
                /// <summary>
                /// Must equal the length of 20 in the XML.
                /// </summary>
                public const int LENGTH = 20;
            }
        }

        /// <summary>
        /// Matches the inherits element in the XML.
        /// </summary>
        public static System.Type InheritedType = typeof(TordeniaDataInternalKeyColumnsV2Table);
    }
}
