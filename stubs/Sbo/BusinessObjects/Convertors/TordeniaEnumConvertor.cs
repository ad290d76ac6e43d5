// Stand-in for the maker's framework (Fensanix.Foundation): converts enum properties to and from their column codes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors
{
    /// <summary>Converts a property value to its column value and back.</summary>
    public interface ISboColumnConvertor
    {
        object ToColumn(object propertyValue);

        object ToProperty(object columnValue);
    }

    /// <summary>
    /// Maps each value of TEnum to a column code. The persistence uses the convertor of an enum
    /// property's type; a derived class lists the pairs with Map in its constructor.
    /// </summary>
    public abstract class TordeniaEnumConvertor<TConvertor, TEnum> : ISboColumnConvertor
        where TConvertor : TordeniaEnumConvertor<TConvertor, TEnum>, new()
        where TEnum : struct
    {
        private readonly Dictionary<TEnum, string> m_toColumn = new Dictionary<TEnum, string>();
        private readonly Dictionary<string, TEnum> m_toProperty = new Dictionary<string, TEnum>();

        public static TConvertor Me { get; } = new TConvertor();

        protected void Map(TEnum value, string column)
        {
            m_toColumn[value] = column;
            m_toProperty[column] = value;
        }

        /// <summary>The enum value of a column code; an unknown code throws.</summary>
        public TEnum ConvertColumnToBOProperty(string column)
        {
            TEnum value;
            if (column == null || !m_toProperty.TryGetValue(column, out value))
            {
                throw new FensanixException(FensanixErrors.UnknownColumnValue(null, typeof(TEnum).Name, column));
            }
            return value;
        }

        public string ConvertBOPropertyToColumn(TEnum value)
        {
            return m_toColumn[value];
        }

        object ISboColumnConvertor.ToColumn(object propertyValue)
        {
            return propertyValue == null ? null : ConvertBOPropertyToColumn((TEnum)propertyValue);
        }

        object ISboColumnConvertor.ToProperty(object columnValue)
        {
            return columnValue == null || columnValue is DBNull ? (object)null : ConvertColumnToBOProperty(Convert.ToString(columnValue));
        }
    }

    /// <summary>Finds the convertor of an enum type among the loaded assemblies.</summary>
    public static class SboColumnConvertors
    {
        private static readonly ConcurrentDictionary<Type, ISboColumnConvertor> s_convertors = new ConcurrentDictionary<Type, ISboColumnConvertor>();

        /// <summary>The convertor for enumType, or null when there is none (the value is then stored as its number).</summary>
        public static ISboColumnConvertor Get(Type enumType)
        {
            return s_convertors.GetOrAdd(enumType, Find);
        }

        private static ISboColumnConvertor Find(Type enumType)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in types)
                {
                    if (t.IsAbstract || t.IsGenericTypeDefinition)
                    {
                        continue;
                    }
                    for (Type b = t.BaseType; b != null; b = b.BaseType)
                    {
                        if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(TordeniaEnumConvertor<,>) && b.GetGenericArguments()[1] == enumType)
                        {
                            return (ISboColumnConvertor)Activator.CreateInstance(t);
                        }
                    }
                }
            }
            return null;
        }
    }

    public class TordeniaDocumentStatusConvertor : TordeniaEnumConvertor<TordeniaDocumentStatusConvertor, TordeniaDocumentStatus>
    {
        public TordeniaDocumentStatusConvertor()
        {
            Map(TordeniaDocumentStatus.Open, "O");
            Map(TordeniaDocumentStatus.Closed, "C");
        }
    }

    public class TordeniaDocumentLineStatusConvertor : TordeniaEnumConvertor<TordeniaDocumentLineStatusConvertor, TordeniaDocumentLineStatus>
    {
        public TordeniaDocumentLineStatusConvertor()
        {
            Map(TordeniaDocumentLineStatus.Open, "O");
            Map(TordeniaDocumentLineStatus.Closed, "C");
        }
    }
}
