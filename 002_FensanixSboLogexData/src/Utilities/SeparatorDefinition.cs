/*
 * Defines '|' as the separator for multi-value fields and splits strings on it, or objects after
 * Convert.ToString.
 */
using System;

namespace Fensanix.Sbo.Logex.Data.Utilities
{
    public static class SeparatorDefinition
    {
        public const char SEPARATORVALUE = '|';

        public static string[] Split(string str)
        {
            return str.Split(SEPARATORVALUE);
        }

        public static string[] Split(object str)
        {
            return Convert.ToString(str).Split(SEPARATORVALUE);
        }
    }
}
