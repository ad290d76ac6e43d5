// Stand-in for the maker's framework (Fensanix.Foundation): a parameter value of a property (the settings of its extension).
using Fensanix.Foundation.Data.Sbo.Attributes;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    /// <summary>
    /// The value (kept as text) of one parameter of a property, for the value set named by Code:
    /// "DEFAULT", the company database, a user group or a user.
    /// </summary>
    [SboObjectType("TORDENIA_PAVA")]
    [SboTableDefinition("TORDENIA_PAVA")]
    public class TordeniaParameterValue : TordeniaDataInternalKey
    {
        [SboColumnDefinition("PropertyCode")]
        public string PropertyCode { get; set; }

        [SboColumnDefinition("ParameterCode")]
        public string ParameterCode { get; set; }

        [SboColumnDefinition("Code")]
        public string Code { get; set; }

        [SboColumnDefinition("Value")]
        public string ParameterValue { get; set; }
    }
}
