// Stand-in for the maker's framework (Fensanix.Foundation): where a variable-measure GTIN holds its value.
namespace Fensanix.Foundation.GS1
{
    public class VariableGTINConfiguration
    {
        public string Prefix { get; set; }

        public int StartIndexVariablePart { get; set; }

        public int LengthVariablePart { get; set; }

        public int NumberOfDecimals { get; set; }

        public string ValuePurpose { get; set; }
    }
}
