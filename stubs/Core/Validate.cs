// Stand-in for the maker's framework (Fensanix.Foundation): argument checks.
using System;

namespace Fensanix.Foundation
{
    public static class Validate
    {
        public static void IsNotNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void IsNotNullOrEmpty(string value, string name)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("The value may not be null or empty.", name);
            }
        }

        public static void IsGreater<T>(T value, string name, T limit) where T : IComparable<T>
        {
            if (value.CompareTo(limit) <= 0)
            {
                throw new ArgumentOutOfRangeException(name, value, "The value must be greater than " + limit + ".");
            }
        }
    }
}
