/*
 * Maps one row of BEAS_COMMON_INPUT onto properties through column attributes, with
 * BeasCommonInputTable named as its table definition type. Each property is read and written under
 * the column name in its attribute.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.BeasIntegration
{
    using System;
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;
    using Definitions.Tables;

    /// <summary>
    /// A request row the production system reads from its common input table.
    /// </summary>
    [SboTableDefinition("BEAS_COMMON_INPUT", TableDefType = typeof(BeasCommonInputTable))]
    public class BeasCommonInput : SboBusinessObject
    {
        [SboColumnDefinition("COUNTID")]
        public int CountId { get; set; }

        [SboColumnDefinition("COMMONTYP")]
        public string CommonType { get; set; }

        [SboColumnDefinition("PARAMETER1")]
        public string Parameter1 { get; set; }

        [SboColumnDefinition("TEXTPARAMETER")]
        public string TextParameter { get; set; }

        /// <summary>
        /// The property name differs from its column: CreateDateTime is stored in DATEPARAM1.
        /// </summary>
        [SboColumnDefinition("DATEPARAM1")]
        public DateTime CreateDateTime { get; set; }

        /// <summary>
        /// RequestId is a string column, not a numeric key like CountId.
        /// </summary>
        [SboColumnDefinition("REQUESTID")]
        public string RequestId { get; set; }
    }
}
