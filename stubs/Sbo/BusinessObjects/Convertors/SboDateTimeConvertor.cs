// Stand-in for the maker's framework (Fensanix.Foundation): a date column value as a nullable DateTime property.
using System;
using System.Globalization;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors
{
    public class SboDateTimeConvertor
    {
        /// <summary>Null for a missing value, else the value as DateTime.</summary>
        public object ConvertColumnToBOProperty(object column)
        {
            if (column == null || column is DBNull)
            {
                return null;
            }
            return Convert.ToDateTime(column, CultureInfo.InvariantCulture);
        }
    }
}
