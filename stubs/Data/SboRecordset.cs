// Stand-in for the maker's framework (Fensanix.Foundation): the rows of a query, read with a cursor.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    /// <summary>Rows of a query with a current row. Column names are matched without regard to case.</summary>
    public interface ISboRecordset : IDisposable
    {
        int RecordCount { get; }

        /// <summary>True when the cursor is past the last row (also for no rows).</summary>
        bool EoF { get; }

        /// <summary>True when the cursor is before the first row (also for no rows).</summary>
        bool BoF { get; }

        void MoveFirst();
        void MoveNext();
        void MovePrevious();
        void MoveLast();

        /// <summary>The value of the column in the current row: null when null, a decimal as double.</summary>
        dynamic this[string columnName] { get; }

        /// <summary>The value of the column at this position in the current row, as by name.</summary>
        dynamic this[int columnIndex] { get; }

        /// <summary>The value of the column in the current row as T; null gives default(T).</summary>
        T GetTypedValue<T>(string columnName);

        T GetTypedValue<T>(int columnIndex);
    }

    /// <summary>A recordset read completely when the query runs, so the connection is free again at once.</summary>
    internal sealed class SboRecordset : ISboRecordset
    {
        private readonly List<object[]> m_rows = new List<object[]>();
        private readonly Dictionary<string, int> m_columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly string[] m_names;
        private readonly Type[] m_types;
        private int m_position;

        internal SboRecordset(DbDataReader reader)
        {
            m_names = new string[reader.FieldCount];
            m_types = new Type[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
            {
                m_names[i] = reader.GetName(i);
                m_types[i] = reader.GetFieldType(i);
                if (!m_columns.ContainsKey(m_names[i]))
                {
                    m_columns.Add(m_names[i], i);
                }
            }
            while (reader.Read())
            {
                var values = new object[reader.FieldCount];
                reader.GetValues(values);
                m_rows.Add(values);
            }
        }

        public int RecordCount => m_rows.Count;
        public bool EoF => m_position >= m_rows.Count;
        public bool BoF => m_position < 0 || m_rows.Count == 0;

        public void MoveFirst() => m_position = 0;
        public void MoveNext() => m_position = Math.Min(m_position + 1, m_rows.Count);
        public void MovePrevious() => m_position = Math.Max(m_position - 1, -1);
        public void MoveLast() => m_position = m_rows.Count - 1;

        public dynamic this[string columnName]
        {
            get
            {
                if (!m_columns.TryGetValue(columnName, out int column))
                {
                    throw new ArgumentException(string.Format("The recordset has no column '{0}'.", columnName), nameof(columnName));
                }
                return Value(column);
            }
        }

        public dynamic this[int columnIndex] => Value(columnIndex);

        public T GetTypedValue<T>(string columnName)
        {
            return ToType<T>(this[columnName]);
        }

        public T GetTypedValue<T>(int columnIndex)
        {
            return ToType<T>(Value(columnIndex));
        }

        private static T ToType<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (value is T typed)
            {
                return typed;
            }
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        private object Value(int column)
        {
            if (m_position < 0 || m_position >= m_rows.Count)
            {
                throw new InvalidOperationException(string.Format("The recordset has no current row to read column {0} from.", m_names[column]));
            }
            object value = m_rows[m_position][column];
            return value is DBNull ? null : value is decimal number ? (double)number : value;
        }

        /// <summary>All rows as a table; a repeated column name gets a number appended.</summary>
        internal DataTable ToDataTable()
        {
            var table = new DataTable { Locale = CultureInfo.InvariantCulture };
            for (int i = 0; i < m_names.Length; i++)
            {
                string name = m_names[i];
                for (int n = 1; table.Columns.Contains(name); n++)
                {
                    name = m_names[i] + n.ToString(CultureInfo.InvariantCulture);
                }
                table.Columns.Add(name, m_types[i]);
            }
            foreach (object[] row in m_rows)
            {
                table.Rows.Add(row);
            }
            return table;
        }

        public void Dispose()
        {
            m_rows.Clear();
        }
    }
}
