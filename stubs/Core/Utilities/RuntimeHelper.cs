// Stand-in for the maker's framework (Fensanix.Foundation): deep copies of object graphs.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Fensanix.Foundation.Utilities
{
    public static class RuntimeHelper
    {
        private static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Copies the object and everything it refers to; strings, primitives and delegates are shared.</summary>
        public static T DeepCopy<T>(T source)
        {
            return (T)Copy(source, new Dictionary<object, object>(ReferenceComparer.Instance));
        }

        private static object Copy(object source, Dictionary<object, object> copies)
        {
            if (source == null)
            {
                return null;
            }
            Type type = source.GetType();
            if (type.IsPrimitive || type.IsEnum || source is string || source is Delegate || source is Type)
            {
                return source;
            }
            if (copies.TryGetValue(source, out object existing))
            {
                return existing;
            }
            if (source is Array array)
            {
                Array arrayCopy = (Array)array.Clone();
                copies[source] = arrayCopy;
                if (!type.GetElementType().IsPrimitive)
                {
                    int[] index = new int[array.Rank];
                    for (int i = 0; i < array.Length; i++)
                    {
                        int rest = i;
                        for (int d = array.Rank - 1; d >= 0; d--)
                        {
                            int length = array.GetLength(d);
                            index[d] = array.GetLowerBound(d) + rest % length;
                            rest /= length;
                        }
                        arrayCopy.SetValue(Copy(array.GetValue(index), copies), index);
                    }
                }
                return arrayCopy;
            }
            object copy = s_memberwiseClone.Invoke(source, null);
            copies[source] = copy;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.FieldType.IsPrimitive)
                    {
                        field.SetValue(copy, Copy(field.GetValue(source), copies));
                    }
                }
            }
            return copy;
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
