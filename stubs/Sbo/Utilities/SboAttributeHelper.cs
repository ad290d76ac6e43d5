// Stand-in for the maker's framework (Fensanix.Foundation): reads the persistence attributes of business objects.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fensanix.Foundation.Data.Sbo.Attributes;

namespace Fensanix.Foundation.Data.Sbo.Utilities
{
    /// <summary>A mapped property and its column.</summary>
    public class SboColumnMapping
    {
        public SboColumnMapping(PropertyInfo property, SboColumnDefinitionAttribute definition)
        {
            Property = property;
            Definition = definition;
            ColumnName = definition.ColumnName;
            CanBeNull = definition.CanBeNull;
        }

        public PropertyInfo Property { get; }

        public SboColumnDefinitionAttribute Definition { get; }

        public string ColumnName { get; }

        public bool CanBeNull { get; }
    }

    public static class SboAttributeHelper
    {
        private static readonly ConcurrentDictionary<Type, IList<SboColumnMapping>> s_columns = new ConcurrentDictionary<Type, IList<SboColumnMapping>>();

        /// <summary>The object type code from SboObjectType, else the table name.</summary>
        public static string GetObjectType(Type boType)
        {
            var attr = (SboObjectTypeAttribute)Attribute.GetCustomAttribute(boType, typeof(SboObjectTypeAttribute));
            return attr != null ? attr.ObjectType : GetTableName(boType);
        }

        /// <summary>The table from SboTableDefinition; throws if the type has none.</summary>
        public static string GetTableName(Type boType)
        {
            var attr = (SboTableDefinitionAttribute)Attribute.GetCustomAttribute(boType, typeof(SboTableDefinitionAttribute));
            if (attr == null)
            {
                throw new FensanixException(FensanixErrors.NoTableDefinition(null, boType.FullName));
            }
            return attr.TableName;
        }

        /// <summary>The mapped properties of a type, base class columns first; a column mapped twice keeps the most derived property.</summary>
        public static IList<SboColumnMapping> GetColumns(Type boType)
        {
            return s_columns.GetOrAdd(boType, t =>
            {
                var chain = new List<Type>();
                for (Type c = t; c != null && c != typeof(object); c = c.BaseType)
                {
                    chain.Insert(0, c);
                }
                var result = new List<SboColumnMapping>();
                foreach (Type c in chain)
                {
                    foreach (PropertyInfo p in c.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        var def = p.GetCustomAttribute<SboColumnDefinitionAttribute>(false);
                        if (def == null || !p.CanRead || !p.CanWrite)
                        {
                            continue;
                        }
                        result.RemoveAll(m => string.Equals(m.ColumnName, def.ColumnName, StringComparison.OrdinalIgnoreCase));
                        result.Add(new SboColumnMapping(p, def));
                    }
                }
                return result;
            });
        }

        public static SboColumnMapping GetColumn(Type boType, string columnName)
        {
            return GetColumns(boType).FirstOrDefault(m => string.Equals(m.ColumnName, columnName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
