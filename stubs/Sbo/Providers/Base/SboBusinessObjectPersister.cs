// Stand-in for the maker's framework (Fensanix.Foundation): reads and writes business objects by their attributes.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;

namespace Fensanix.Foundation.Data.Sbo.Providers.Base
{
    /// <summary>
    /// The table comes from SboTableDefinition, the columns from SboColumnDefinition. Values go as
    /// parameters; where and order-by clauses come from the callers as SQL.
    /// </summary>
    public static class SboBusinessObjectPersister
    {
        public static string Quote(string identifier)
        {
            return SqlCommandHelper.EscapeColumnName(identifier);
        }

        public static DbCommand CreateCommand(TordeniaDbConnection conn, string sql, IList<object> values)
        {
            DbCommand command = conn.CreateCommand(sql);
            for (int i = 0; i < values.Count; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        public static int Execute(TordeniaDbConnection conn, string sql, params object[] values)
        {
            using (DbCommand command = CreateCommand(conn, sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>Loads the objects of boType matching where (all when null; values fill its @p parameters) into target; documents get their lines when withLines.</summary>
        public static void Load(TordeniaDbConnection conn, Type boType, string where, string orderBy, int maxCount, bool forUpdate, IList target, bool withLines = true, IList<object> values = null)
        {
            var sql = new StringBuilder("SELECT * FROM ").Append(Quote(SboAttributeHelper.GetTableName(boType)));
            if (!string.IsNullOrWhiteSpace(where))
            {
                sql.Append(" WHERE ").Append(where);
            }
            if (!string.IsNullOrWhiteSpace(orderBy))
            {
                sql.Append(" ORDER BY ").Append(orderBy);
            }
            if (maxCount >= 0)
            {
                sql.Append(" LIMIT ").Append(maxCount.ToString(CultureInfo.InvariantCulture));
            }
            if (forUpdate)
            {
                sql.Append(" FOR UPDATE");
            }
            var loaded = new List<object>();
            using (DbCommand command = CreateCommand(conn, sql.ToString(), values ?? new object[0]))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    loaded.Add(Read(reader, boType));
                }
            }
            foreach (object bo in loaded)
            {
                if (withLines)
                {
                    LoadLines(conn, bo, forUpdate);
                }
                target.Add(bo);
            }
        }

        /// <summary>The lines of a document, by its DocEntry and ordered by LineNum.</summary>
        public static void LoadLines(TordeniaDbConnection conn, object document, bool forUpdate)
        {
            Type lineType = GetLineType(document.GetType());
            if (lineType == null)
            {
                return;
            }
            int? docEntry = ((ITordeniaDocument)document).DocEntry;
            IList lines = (IList)document.GetType().GetProperty("Lines").GetValue(document);
            lines.Clear();
            Load(conn, lineType, Quote("DocEntry") + " = " + docEntry.GetValueOrDefault().ToString(CultureInfo.InvariantCulture), Quote("LineNum"), -1, forUpdate, lines, false);
        }

        /// <summary>The line type of a TordeniaDocument type, else null.</summary>
        public static Type GetLineType(Type documentType)
        {
            for (Type t = documentType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(TordeniaDocument<>))
                {
                    return t.GetGenericArguments()[0];
                }
            }
            return null;
        }

        public static object Read(DbDataReader reader, Type boType)
        {
            object bo = Activator.CreateInstance(boType);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                SboColumnMapping mapping = SboAttributeHelper.GetColumn(boType, reader.GetName(i));
                if (mapping != null)
                {
                    mapping.Property.SetValue(bo, ToProperty(reader.GetValue(i), mapping.Property.PropertyType));
                }
            }
            return bo;
        }

        public static object ToProperty(object value, Type propertyType)
        {
            Type type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            if (value == null || value is DBNull)
            {
                return type.IsValueType && type == propertyType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                ISboColumnConvertor convertor = SboColumnConvertors.Get(type);
                if (convertor != null)
                {
                    return convertor.ToProperty(value);
                }
                return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (type == typeof(bool))
            {
                return value is string b ? b == "Y" : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            }
            if (type == typeof(char))
            {
                string c = Convert.ToString(value, CultureInfo.InvariantCulture);
                return c.Length > 0 ? c[0] : default(char);
            }
            if (type == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static object ToColumn(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            Type type = value.GetType();
            if (type.IsEnum)
            {
                ISboColumnConvertor convertor = SboColumnConvertors.Get(type);
                return convertor != null ? convertor.ToColumn(value) : Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            if (value is bool b)
            {
                return b ? "Y" : "N";
            }
            if (value is char c)
            {
                return c.ToString();
            }
            return value;
        }

        private static readonly ConcurrentDictionary<string, HashSet<string>> s_tableColumns = new ConcurrentDictionary<string, HashSet<string>>();

        /// <summary>The columns the table has in the company database (read once per database and table).</summary>
        public static HashSet<string> GetTableColumns(TordeniaDbConnection conn, string table)
        {
            return s_tableColumns.GetOrAdd(conn.ConnectionStringObject.Server + "/" + conn.ConnectionStringObject.CompanyDB + "/" + table, k =>
            {
                var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (DbCommand command = CreateCommand(conn, "SELECT COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @p0", new object[] { table }))
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        names.Add(reader.GetString(0));
                    }
                }
                return names;
            });
        }

        /// <summary>The mapped columns of boType that its table has; a property whose column the table lacks is not stored.</summary>
        public static IList<SboColumnMapping> GetStoredColumns(TordeniaDbConnection conn, Type boType)
        {
            HashSet<string> existing = GetTableColumns(conn, SboAttributeHelper.GetTableName(boType));
            return SboAttributeHelper.GetColumns(boType).Where(c => existing.Contains(c.ColumnName)).ToList();
        }

        /// <summary>Inserts a row of the given column values; values of columns the table lacks are left out.</summary>
        public static void InsertRow(TordeniaDbConnection conn, string table, IDictionary<string, object> row)
        {
            HashSet<string> existing = GetTableColumns(conn, table);
            List<KeyValuePair<string, object>> columns = row.Where(c => existing.Contains(c.Key)).ToList();
            string sql = "INSERT INTO " + Quote(table) + " (" + string.Join(", ", columns.Select(c => Quote(c.Key))) + ") VALUES ("
                + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";
            Execute(conn, sql, columns.Select(c => ToColumn(c.Value)).ToArray());
        }

        /// <summary>Inserts the row of bo with its mapped columns.</summary>
        public static void Insert(TordeniaDbConnection conn, SboBusinessObject bo)
        {
            IList<SboColumnMapping> columns = GetStoredColumns(conn, bo.GetType());
            var sql = new StringBuilder("INSERT INTO ").Append(Quote(SboAttributeHelper.GetTableName(bo.GetType()))).Append(" (");
            sql.Append(string.Join(", ", columns.Select(c => Quote(c.ColumnName))));
            sql.Append(") VALUES (").Append(string.Join(", ", columns.Select((c, i) => "@p" + i))).Append(")");
            Execute(conn, sql.ToString(), columns.Select(c => ToColumn(c.Property.GetValue(bo))).ToArray());
        }

        /// <summary>Updates the row of bo found by its key columns.</summary>
        public static int Update(TordeniaDbConnection conn, SboBusinessObject bo, params string[] keyColumns)
        {
            IList<SboColumnMapping> all = GetStoredColumns(conn, bo.GetType());
            List<SboColumnMapping> set = all.Where(c => !keyColumns.Contains(c.ColumnName, StringComparer.OrdinalIgnoreCase)).ToList();
            var values = new List<object>();
            var sql = new StringBuilder("UPDATE ").Append(Quote(SboAttributeHelper.GetTableName(bo.GetType()))).Append(" SET ");
            sql.Append(string.Join(", ", set.Select(c => Quote(c.ColumnName) + " = @p" + Add(values, ToColumn(c.Property.GetValue(bo))))));
            sql.Append(" WHERE ").Append(KeyCondition(bo.GetType(), keyColumns, keyColumns.Select(k => ToColumn(SboAttributeHelper.GetColumn(bo.GetType(), k).Property.GetValue(bo))).ToArray(), values));
            using (DbCommand command = CreateCommand(conn, sql.ToString(), values))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>Deletes the rows of boType's table with the given key values.</summary>
        public static int Delete(TordeniaDbConnection conn, Type boType, string[] keyColumns, object[] keyValues)
        {
            var values = new List<object>();
            string sql = "DELETE FROM " + Quote(SboAttributeHelper.GetTableName(boType)) + " WHERE " + KeyCondition(boType, keyColumns, keyValues, values);
            using (DbCommand command = CreateCommand(conn, sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>The where clause selecting the given key values, as parameters appended to values.</summary>
        public static string KeyCondition(Type boType, string[] keyColumns, object[] keyValues, List<object> values)
        {
            return string.Join(" AND ", keyColumns.Select((k, i) => Quote(k) + " = @p" + Add(values, ToColumn(keyValues[i]))));
        }

        /// <summary>One more than the highest value of an integer column, optionally among the rows where filterColumn equals filterValue.</summary>
        public static int NextValue(TordeniaDbConnection conn, Type boType, string column, string filterColumn = null, object filterValue = null)
        {
            return NextValue(conn, SboAttributeHelper.GetTableName(boType), column, filterColumn, filterValue);
        }

        public static int NextValue(TordeniaDbConnection conn, string table, string column, string filterColumn = null, object filterValue = null)
        {
            string sql = "SELECT MAX(" + Quote(column) + ") FROM " + Quote(table);
            var values = new List<object>();
            if (filterColumn != null)
            {
                sql += " WHERE " + Quote(filterColumn) + " = @p" + Add(values, filterValue);
            }
            using (DbCommand command = CreateCommand(conn, sql, values))
            {
                object max = command.ExecuteScalar();
                return max == null || max is DBNull ? (filterColumn == null ? 1 : 0) : Convert.ToInt32(max, CultureInfo.InvariantCulture) + 1;
            }
        }

        /// <summary>True when a row of the table has the value in the column.</summary>
        public static bool Exists(TordeniaDbConnection conn, string tableName, string column, object value)
        {
            string sql = "SELECT COUNT(*) FROM " + Quote(tableName) + " WHERE " + Quote(column) + " = @p0";
            using (DbCommand command = CreateCommand(conn, sql, new[] { ToColumn(value) }))
            {
                return Convert.ToInt64(command.ExecuteScalar(), CultureInfo.InvariantCulture) > 0;
            }
        }

        private static int Add(List<object> values, object value)
        {
            values.Add(value);
            return values.Count - 1;
        }
    }
}
