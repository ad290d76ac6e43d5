/*
 * Holds the schema of the BEAS_COMMON_INPUT table in two forms: the TableDefXml string, which
 * gives each column's type, size and property name, and the nested Columns classes, which repeat
 * each column's name and description and, for sized text columns, its length. Nothing in this code
 * derives one form from the other, so a column change has to be made in both.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    public class BeasCommonInputTable
    {
        public const string NAME = "BEAS_COMMON_INPUT";

        public const string DESCR = "BEAS Common Input";

        /// <summary>
        /// COUNTID is both identity and primary key, so its value is not supplied by the caller;
        /// TEXTPARAMETER is NTEXT and DATEPARAM1 is TIMESTAMP, and neither is given a length.
        /// </summary>
        public const string TableDefXml = @"<TableDefXml name=""BEAS_COMMON_INPUT"" objectName=""BeasCommonInput"" descr=""BEAS Common Input""><columnDef name=""COUNTID"" type=""INTEGER"" identity=""true"" primaryKey=""true"" propertyName=""CountId"" descr=""Unique code identifying the record"" /><columnDef name=""COMMONTYP"" type=""NVARCHAR"" length=""20"" propertyName=""CommonType"" descr=""Common Type"" /><columnDef name=""PARAMETER1"" type=""NVARCHAR"" length=""255"" propertyName=""Parameter1"" descr=""Parameter 1"" /><columnDef name=""TEXTPARAMETER"" type=""NTEXT"" propertyName=""TextParameter"" descr=""Text Parameter"" /><columnDef name=""DATEPARAM1"" type=""TIMESTAMP"" propertyName=""DateParam1"" descr=""Creation Timestamp"" /><columnDef name=""REQUESTID"" type=""NVARCHAR"" length=""50"" propertyName=""RequestId"" descr=""Request ID"" /></TableDefXml>";

        public class Columns
        {
            public class CountId
            {
                public const string NAME = "COUNTID";

                public const string DESCR = "Unique code identifying the record";
            }

            public class CommonType
            {
                public const string NAME = "COMMONTYP";

                public const string DESCR = "Common Type";

                /// <summary>
                /// Must match length="20" on COMMONTYP in TableDefXml; for example, a 25-character
                /// common type would not fit the column.
                /// </summary>
                public const int LENGTH = 20;
            }

            public class Parameter1
            {
                public const string NAME = "PARAMETER1";

                public const string DESCR = "Parameter 1";

                public const int LENGTH = 255;
            }

            /// <summary>
            /// Has no LENGTH because the XML declares this NTEXT column without one.
            /// </summary>
            public class TextParameter
            {
                public const string NAME = "TEXTPARAMETER";

                public const string DESCR = "Text Parameter";
            }

            /// <summary>
            /// DESCR is the column's descr text from TableDefXml, which differs from the column
            /// name.
            /// </summary>
            public class DateParam1
            {
                public const string NAME = "DATEPARAM1";

                public const string DESCR = "Creation Timestamp";
            }

            public class RequestId
            {
                public const string NAME = "REQUESTID";

                public const string DESCR = "Request ID";

                public const int LENGTH = 50;
            }
        }
    }
}
