// Stand-in for the maker's framework (Fensanix.Foundation): conversion of database values to Int32.
using System;
using System.Globalization;

namespace Fensanix.Foundation.Convertors
{
    public static class SystemInt32Convertor
    {
        /// <summary>nullValue for null or DBNull, errorValue when the value is no integer.</summary>
        public static int ObjectToInt(object value, int nullValue, int errorValue)
        {
            if (value == null || value is DBNull)
            {
                return nullValue;
            }
            try
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return errorValue;
            }
        }
    }
}
