/*
 * String codes for the partial ad hoc move type, each value equal to its constant's name.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions
{
    public class TordeniaPartialAdhocMoveTypeCodes
    {
        public const string STANDARD = "STANDARD";

        public const string USE_DEFAULT_VIEW = "USE_DEFAULT_VIEW";

        public const string USE_CUSTOM_VIEW = "USE_CUSTOM_VIEW";
    }
}
