// Stand-in for the maker's framework (Fensanix.Foundation): the GS1 settings the data layer hands over.
using Fensanix.Foundation.Collections;

namespace Fensanix.Foundation.GS1
{
    public static class GS1Helper
    {
        /// <summary>The variable-measure GTIN configurations, keyed by prefix.</summary>
        public static TordeniaDictionary<string, VariableGTINConfiguration> ListOfVariableGTINConfigurations { get; set; }
    }
}
