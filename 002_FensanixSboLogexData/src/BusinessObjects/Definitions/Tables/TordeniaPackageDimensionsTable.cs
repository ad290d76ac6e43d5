using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables;
using Fensanix.Foundation.Data.Sbo.Attributes;

namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// Package Dimensions
    /// </summary>
    [SboCertificationDocGenColumnDescr(typeof(SboUserTableMasterDataColumns))]
    public class TordeniaPackageDimensionsTable
    {
        /// <summary>
        /// Unlike the TORDENIA_ tables in this folder, this name starts with "@", its columns carry a
        /// "U_" prefix, and there is no TableDefXml. Its columns are described by the SboFieldType
        /// and SboFieldSubType constants instead.
        /// </summary>
        public const string NAME = "@TORDENIA_PADI";
        public const string DESCR = "Package Dimensions";
        /// <summary>
        /// Name of the log table that goes with this table.
        /// </summary>
        public const string LOG_TABLE_NAME = "@APMX_PADI";
        public class Columns : SboUserTableMasterDataColumns
        {
            /// <summary>
            /// Height, Length and Width share the same float type, size of 11 and quantity subtype.
            /// Keep them the same if one of them changes.
            /// </summary>
            public static class Height
            {
                public const string NAME = "U_Height";
                public const string DESCR = "Height";
                public const SboFieldType TYPE = SboFieldType.db_Float;
                public const int SIZE = 11;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.st_Quantity;
            }

            public static class Length
            {
                public const string NAME = "U_Length";
                public const string DESCR = "Length";
                public const SboFieldType TYPE = SboFieldType.db_Float;
                public const int SIZE = 11;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.st_Quantity;
            }

            public static class Width
            {
                public const string NAME = "U_Width";
                public const string DESCR = "Width";
                public const SboFieldType TYPE = SboFieldType.db_Float;
                public const int SIZE = 11;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.st_Quantity;
            }
        }
    }
}
