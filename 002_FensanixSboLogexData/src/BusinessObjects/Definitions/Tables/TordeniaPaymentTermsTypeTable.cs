/*
 * Adds one user field, AutoGenPicklist, to the payment terms table definition. The field is
 * described by its type, size, subtype and default rather than by a TableDefXml.
 */
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables;

namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// Auto. Generate Pick List
    /// </summary>
    public class TordeniaPaymentTermsTypeTable : SboPaymentTermsTypeTable
    {
        public class Columns : SboPaymentTermsTypeTable.Columns
        {
            public class AutoGenPicklist
            {
                public const string NAME = "U_TORDENIA_AUTOGEN_PL";
                public const string DESCR = "Auto. generate pick list";
                public const SboFieldType TYPE = SboFieldType.db_Alpha;
                public const int SIZE = 1;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
                /// <summary>
                /// The default "N" fits within the SIZE of 1 set for this db_Alpha field.
                /// </summary>
                public const string DEFAULT_VALUE = "N";
            }
        }

    }
}
