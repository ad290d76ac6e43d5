/*
 * Two production manager type codes whose values are abbreviations, not copies of the constant
 * names.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions
{
    public class TordeniaProductionManagerTypeCodes
    {
        public const string SINGLE_PROD_LINE_CONSUME_LOCKED = "SPL_CONS_LOCK";

        public const string MULTI_PROD_LINE_CONSUME_INPUT = "MPL_CONS_INPUT";
    }
}
