// Stand-in for the maker's framework (Fensanix.Foundation): conversion of database values to DateTime.
using System;
using System.Globalization;

namespace Fensanix.Foundation.Convertors
{
    public static class SystemDateTimeConvertor
    {
        /// <summary>Null for null, DBNull or an empty string; a value that is no date gives null when nullOnError is set, else it throws.</summary>
        public static DateTime? ObjectToDateTimeOrNull(object value, bool nullOnError)
        {
            if (value == null || value is DBNull || (value is string text && text.Trim().Length == 0))
            {
                return null;
            }
            try
            {
                return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (nullOnError && (ex is FormatException || ex is InvalidCastException))
            {
                return null;
            }
        }
    }
}
