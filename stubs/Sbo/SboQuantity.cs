// Stand-in for the maker's framework (Fensanix.Foundation): quantity comparisons at the number of decimals the quantity is kept with.
using System;

namespace Fensanix.Foundation.Data.Sbo
{
    public static class SboQuantity
    {
        /// <summary>
        /// True when the quantity, rounded to the decimals, is zero or less (e.g. 0.0004 with 3
        /// decimals). Without decimals, the 6 the ERP keeps quantities with.
        /// </summary>
        public static bool IsZeroOrLess(double quantity, int decimals = 6)
        {
            return Math.Round(quantity, decimals, MidpointRounding.AwayFromZero) <= 0;
        }

        public static bool IsGreaterThanZero(double quantity, int decimals)
        {
            return !IsZeroOrLess(quantity, decimals);
        }
    }
}
