// Stand-in for the maker's framework (Fensanix.Foundation): object type comparisons.
using System;
using System.Globalization;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;

namespace Fensanix.Foundation.Data.Sbo.Utilities
{
    public static class SboHelperBase
    {
        public static string ConvertObjectTypeToString(SboObjectType objectType)
        {
            return ((int)objectType).ToString(CultureInfo.InvariantCulture);
        }

        public static bool IsSameObjectType(SboObjectType objectType, string other)
        {
            return IsSameObjectType(ConvertObjectTypeToString(objectType), other);
        }

        /// <summary>Object type codes compare ignoring case and surrounding blanks; null equals only null.</summary>
        public static bool IsSameObjectType(string objectType, string other)
        {
            if (objectType == null || other == null)
            {
                return objectType == null && other == null;
            }
            return string.Equals(objectType.Trim(), other.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
