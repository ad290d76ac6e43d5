// Stand-in for the maker's framework (Fensanix.Foundation): number formatting as the ERP stores it.
using System;

namespace Fensanix.Foundation.Utilities
{
    public static class FormattingHelper
    {
        /// <summary>Rounds to the given number of decimals the way the ERP does, halves away from zero.</summary>
        public static double RoundSAPDecimal(double value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }
    }
}
