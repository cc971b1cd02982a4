// Stand-in for the mapping attributes of SQLite.Net-PCL (SQLite.Net.Attributes), which NuGet does not
// serve. SQLiteConnection in this folder reads them to name tables, columns and indexes.
using System;

namespace SQLite.Net.Attributes
{
    /// <summary>Table name of a class; without it the class name is used.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    /// <summary>Column name of a property; without it the property name is used.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public ColumnAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    /// <summary>On an integer primary key: the database assigns it on Insert and the object gets it back.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NotNullAttribute : Attribute
    {
    }

    /// <summary>
    /// Index on the column. Columns that share a Name form one index, in the order of Order; without a
    /// Name the index is "table_column".
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class IndexedAttribute : Attribute
    {
        public string Name { get; set; }
        public int Order { get; set; }
        public virtual bool Unique { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class UniqueAttribute : IndexedAttribute
    {
        public override bool Unique
        {
            get { return true; }
            set { }
        }
    }

    /// <summary>
    /// Column default in CREATE TABLE and in columns added to an existing table: Value, or with
    /// usePropertyValue the property's value on a newly constructed object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultAttribute : Attribute
    {
        public DefaultAttribute(bool usePropertyValue, object value)
        {
            UsePropertyValue = usePropertyValue;
            Value = value;
        }

        public bool UsePropertyValue { get; private set; }
        public object Value { get; private set; }
    }
}
