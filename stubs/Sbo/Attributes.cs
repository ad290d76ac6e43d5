// Stand-in for the maker's framework (Fensanix.Foundation): the attributes that map business objects to tables.
using System;

namespace Fensanix.Foundation.Data.Sbo.Attributes
{
    /// <summary>The object type code of a business object.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class SboObjectTypeAttribute : Attribute
    {
        public SboObjectTypeAttribute(string objectType)
        {
            ObjectType = objectType;
        }

        public string ObjectType { get; }
    }

    /// <summary>The table a business object is stored in; TableDefType names its table definition class.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class SboTableDefinitionAttribute : Attribute
    {
        public SboTableDefinitionAttribute(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; }

        public Type TableDefType { get; set; }
    }

    /// <summary>The column a property is stored in.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class SboColumnDefinitionAttribute : Attribute
    {
        public SboColumnDefinitionAttribute(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; }

        public bool CanBeNull { get; set; } = true;
    }

    /// <summary>The provider that handles a business object.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class SboBusinessObjectAttribute : Attribute
    {
        public SboBusinessObjectAttribute(Type providerType, bool isInternal)
        {
            ProviderType = providerType;
            IsInternal = isInternal;
        }

        public Type ProviderType { get; }

        public bool IsInternal { get; }

        public int TordeniaBoStyleVersion { get; set; } = 1;
    }

    /// <summary>Names the column definitions a table definition documents besides its own.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class SboCertificationDocGenColumnDescrAttribute : Attribute
    {
        public SboCertificationDocGenColumnDescrAttribute(Type columnsType)
        {
            ColumnsType = columnsType;
        }

        public Type ColumnsType { get; }
    }
}
