// Stand-in for the maker's framework (Fensanix.Foundation): the base table definitions that the add-on's tables inherit.
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables
{
    using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;

    /// <summary>Tables keyed by an integer InternalKey.</summary>
    public class TordeniaDataInternalKeyColumnsV2Table
    {
        public class Columns
        {
            public class InternalKey
            {
                public const string NAME = "InternalKey";
                public const string DESCR = "Internal key";
            }
        }
    }

    /// <summary>Line tables of an InternalKey table: ParentKey refers to the header's InternalKey.</summary>
    public class TordeniaDataInternalKeyLineTable
    {
        public class Columns : TordeniaDataInternalKeyColumnsV2Table.Columns
        {
            public class ParentKey
            {
                public const string NAME = "ParentKey";
                public const string DESCR = "Internal key of the header";
            }

            public class LineNum
            {
                public const string NAME = "LineNum";
                public const string DESCR = "Line number";
            }
        }
    }

    /// <summary>Master data tables keyed by Code.</summary>
    public class TordeniaUserTableMasterDataV1Table
    {
        public class Columns : SboUserTableMasterDataColumns
        {
        }
    }

    /// <summary>The ERP's user tables ("@" tables) of the master data kind.</summary>
    public class SboUserTableMasterDataColumns
    {
        public class Code
        {
            public const string NAME = "Code";
            public const string DESCR = "Code";
        }

        public class Name
        {
            public const string NAME = "Name";
            public const string DESCR = "Name";
        }
    }

    /// <summary>The ERP's payment terms table.</summary>
    public class SboPaymentTermsTypeTable
    {
        public const string NAME = "OCTG";
        public const string DESCR = "Payment terms";

        public class Columns
        {
            public class GroupNum
            {
                public const string NAME = "GroupNum";
                public const string DESCR = "Payment terms code";
            }
        }
    }
}
