namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// Deliver data for the picklists
    /// </summary>
    #region TableDefXml

    /// <TableDefXml>
    /// <TableDefXml name="TORDENIA_PLDD" objectName="TordeniaPickListDeliveryData" descr="Deliver data for the picklists" archivable="true">
    ///  <columnDef name="InternalKey" type="INTEGER" identity="true" primaryKey="true" propertyName="InternalKey" descr="Unique key identifying the record" />
    ///  <columnDef name="DocEntry" type="INTEGER" propertyName="DocEntry" descr="The doc entry of the pick list" />
    ///  <columnDef name="Name" type="NVARCHAR" length="20" propertyName="Name" descr="Name of the object" />
    ///  <columnDef name="Value" type="NVARCHAR" length="254" nullable="true" propertyName="Value" descr="The value of the delivery data"/>
    ///  <columnDef name="ConvertorCode" type="NVARCHAR" length="8" propertyName="ConvertorCode" descr="Code of the convertor used to convert the value to text and vice versa" />
    ///  <foreignKey referencedTable="TORDENIA_PLHE" flags="Default">
    ///    <column from="DocEntry" to="DocEntry" />
    ///  </foreignKey>
    /// </TableDefXml>
    /// </TableDefXml>
    #endregion
    public class TordeniaPickListDeliveryDataTable
    {
        /// <summary>
        /// Unlike the other TORDENIA_ tables here, this one inherits nothing. Every column, including
        /// the identity primary key, is declared in its own XML.
        /// </summary>
        public const string NAME = "TORDENIA_PLDD";
        public const string DESCR = "Deliver data for the picklists";
        /// <summary>
        /// The table is marked archivable in the XML. This is the name of the table its rows are
        /// archived to.
        /// </summary>
        public const string ARCHIVE_NAME = "TORDENIA_AR_PLDD";

        /// <summary>
        /// Keep this in step with the doc comment and with the constants below. The foreign key
        /// requires DocEntry to exist in TORDENIA_PLHE.
        /// </summary>
        public const string TableDefXml = "<TableDefXml name=\"TORDENIA_PLDD\" objectName=\"TordeniaPickListDeliveryData\" descr=\"Deliver data for the picklists\" archivable=\"true\"><columnDef name=\"InternalKey\" type=\"INTEGER\" identity=\"true\" primaryKey=\"true\" propertyName=\"InternalKey\" descr=\"Unique key identifying the record\" /><columnDef name=\"DocEntry\" type=\"INTEGER\" propertyName=\"DocEntry\" descr=\"The doc entry of the pick list\" /><columnDef name=\"Name\" type=\"NVARCHAR\" length=\"20\" propertyName=\"Name\" descr=\"Name of the object\" /><columnDef name=\"Value\" type=\"NVARCHAR\" length=\"254\" nullable=\"true\" propertyName=\"Value\" descr=\"The value of the delivery data\" /><columnDef name=\"ConvertorCode\" type=\"NVARCHAR\" length=\"8\" propertyName=\"ConvertorCode\" descr=\"Code of the convertor used to convert the value to text and vice versa\" /><foreignKey referencedTable=\"TORDENIA_PLHE\" flags=\"Default\"><column from=\"DocEntry\" to=\"DocEntry\" /></foreignKey></TableDefXml>";

        public class Columns
        {
            public class InternalKey
            {
                public const string NAME = "InternalKey";
                public const string DESCR = "Unique key identifying the record";
            }

            public class DocEntry
            {
                public const string NAME = "DocEntry";
                public const string DESCR = "The doc entry of the pick list";
            }

            /// <summary>
            /// Rows work as name and value pairs per pick list. Each Name is limited to 20
            /// characters.
            /// </summary>
            public class Name
            {
                public const string NAME = "Name";
                public const string DESCR = "Name of the object";
                public const int LENGTH = 20;
            }

            /// <summary>
            /// Stored as text of at most 254 characters and nullable. ConvertorCode names the
            /// convertor that turns this text back into a typed value, so Value is not meant to be
            /// read on its own.
            /// </summary>
            public class Value
            {
                public const string NAME = "Value";
                public const string DESCR = "The value of the delivery data";
                public const int LENGTH = 254;
            }

            public class ConvertorCode
            {
                public const string NAME = "ConvertorCode";
                public const string DESCR = "Code of the convertor used to convert the value to text and vice versa";
                /// <summary>
                /// Must equal the length of 8 in the XML. This column is not nullable, so every row
                /// needs a convertor code even when Value is null.
                /// </summary>
                public const int LENGTH = 8;
            }
        }
    }
}
