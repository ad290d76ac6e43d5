/*
 * Defines the TORDENIA_AINL table, which takes its key columns from
 * TordeniaDataInternalKeyColumnsV2Table and adds item, quantity, unit of measure, sequence,
 * business partner and warehouse columns. The same schema appears twice, as the TableDefXml string
 * and as the nested Columns constants, and nothing here keeps the two in step. The inheritance is
 * stated three times: InheritedType, the inherits element in the XML, and Columns deriving from
 * the base Columns class.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    using System;
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects.Definitions.Tables;

    /// <summary>
    /// The document generation also lists the inherited key columns, through
    /// TordeniaDataInternalKeyColumnsV2Table.
    /// </summary>
    [SboCertificationDocGenColumnDescr(typeof(TordeniaDataInternalKeyColumnsV2Table.Columns))]
    public class TordeniaAdvanceInventoryLockingTable
    {
        public const string NAME = "TORDENIA_AINL";

        public const string DESCR = "Advance inventory locking";

        /// <summary>
        /// A static field rather than a const, because C# cannot declare a Type as const; it must
        /// name the same table as the inherits element in TableDefXml.
        /// </summary>
        public static Type InheritedType = typeof(TordeniaDataInternalKeyColumnsV2Table);

        /// <summary>
        /// Only Uom, CardCode, CardName and SboWhsCode are nullable. Quantity is DECIMAL(19,6), so
        /// it keeps 6 places after the point and up to 13 digits before it, e.g.
        /// 1234567890123.456789.
        /// </summary>
        public const string TableDefXml = @"<TableDefXml name=""TORDENIA_AINL"" objectName=""TordeniaAdvanceInventoryLocking"" descr=""Advance inventory locking""><inherits>TordeniaDataInternalKeyColumnsV2</inherits><columnDef name=""ItemCode"" type=""NVARCHAR"" length=""50"" propertyName=""ItemCode"" descr=""Reference to OITM.ItemCode"" /><columnDef name=""Quantity"" type=""DECIMAL"" precision=""19"" scale=""6"" propertyName=""Quantity"" descr=""The quantity"" /><columnDef name=""Uom"" type=""NVARCHAR"" length=""8"" nullable=""true"" propertyName=""Uom"" descr=""The uom"" /><columnDef name=""Sequence"" type=""INTEGER"" propertyName=""Sequence"" descr=""The sequence"" /><columnDef name=""CardCode"" type=""NVARCHAR"" length=""15"" nullable=""true"" propertyName=""CardCode"" descr=""The card code"" /><columnDef name=""CardName"" type=""NVARCHAR"" length=""200"" nullable=""true"" propertyName=""CardName"" descr=""The card name"" /><columnDef name=""SboWhsCode"" type=""NVARCHAR"" length=""8"" nullable=""true"" propertyName=""SboWhsCode"" descr=""Warehouse code"" /></TableDefXml>";

        /// <summary>
        /// Deriving from the base Columns class lets callers reach the inherited key column
        /// constants through this table's Columns as well.
        /// </summary>
        public class Columns : TordeniaDataInternalKeyColumnsV2Table.Columns
        {
            public class ItemCode
            {
                public const string NAME = "ItemCode";

                public const string DESCR = "Reference to OITM.ItemCode";

                public const int LENGTH = 50;
            }

            public class Quantity
            {
                /// <summary>
                /// Has no LENGTH since the column is numeric; its precision and scale exist only in
                /// TableDefXml.
                /// </summary>
                public const string NAME = "Quantity";

                public const string DESCR = "The quantity";
            }

            public class Uom
            {
                public const string NAME = "Uom";

                public const string DESCR = "The uom";

                public const int LENGTH = 8;
            }

            public class Sequence
            {
                public const string NAME = "Sequence";

                public const string DESCR = "The sequence";
            }

            public class CardCode
            {
                public const string NAME = "CardCode";

                public const string DESCR = "The card code";

                public const int LENGTH = 15;
            }

            public class CardName
            {
                public const string NAME = "CardName";

                public const string DESCR = "The card name";

                public const int LENGTH = 200;
            }


            public class SboWhsCode
            {
                public const string NAME = "SboWhsCode";

                public const string DESCR = "Warehouse code";

                public const int LENGTH = 8;
            }
        }
    }
}
