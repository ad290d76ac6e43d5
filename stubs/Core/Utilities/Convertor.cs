// Stand-in for the maker's framework (Fensanix.Foundation): conversion of database values; the nullable forms give null for null or DBNull.
using System;
using System.Globalization;

namespace Fensanix.Foundation.Utilities
{
    public static class Convertor
    {
        public static int ConvertToInt32(object value)
        {
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static int? ConvertToInt32Nullable(object value)
        {
            return IsNull(value) ? (int?)null : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static double? ConvertToDoubleNullable(object value)
        {
            return IsNull(value) ? (double?)null : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public static string ConvertToStringOrNull(object value)
        {
            return IsNull(value) ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }
    }
}
