// Stand-in for the maker's framework (Fensanix.Foundation): what the persistence knows of a business object type.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fensanix.Foundation.Data.Sbo.Attributes;
using Fensanix.Foundation.Data.Sbo.Utilities;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    /// <summary>A public property of a business object; ColumnDefinition is null when it maps to no column.</summary>
    public class BusinessObjectPropertyInfo
    {
        public BusinessObjectPropertyInfo(PropertyInfo propertyInfo, SboColumnDefinitionAttribute columnDefinition)
        {
            PropertyInfo = propertyInfo;
            ColumnDefinition = columnDefinition;
        }

        public PropertyInfo PropertyInfo { get; }

        public SboColumnDefinitionAttribute ColumnDefinition { get; }
    }

    public class BusinessObjectInfo
    {
        public BusinessObjectInfo(Type boType)
        {
            BoType = boType;
            IList<SboColumnMapping> columns = SboAttributeHelper.GetColumns(boType);
            Properties = boType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(p => new BusinessObjectPropertyInfo(p, columns.FirstOrDefault(c => c.Property == p)?.Definition))
                .ToList();
        }

        public Type BoType { get; }

        public string TableName
        {
            get { return SboAttributeHelper.GetTableName(BoType); }
        }

        public IList<BusinessObjectPropertyInfo> Properties { get; }
    }

    /// <summary>The BusinessObjectInfo of each type, made once.</summary>
    public class BusinessObjectsInfo
    {
        private readonly ConcurrentDictionary<Type, BusinessObjectInfo> m_infos = new ConcurrentDictionary<Type, BusinessObjectInfo>();

        public static BusinessObjectsInfo Instance { get; } = new BusinessObjectsInfo();

        public BusinessObjectInfo this[Type boType]
        {
            get { return m_infos.GetOrAdd(boType, t => new BusinessObjectInfo(t)); }
        }
    }
}
