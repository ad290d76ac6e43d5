// Stand-in for the maker's framework (Fensanix.Foundation): quoting of names and values in SQL text.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using Fensanix.Foundation.Data.DbClient;

namespace Fensanix.Foundation.Data.SqlClient
{
    public static class SqlCommandHelper
    {
        public static string EscapeTableName(string tableName)
        {
            return "\"" + tableName.Replace("\"", "\"\"") + "\"";
        }

        public static string EscapeColumnName(string columnName)
        {
            return EscapeTableName(columnName);
        }

        public static string EscapeTableColumnName(string tableName, string columnName)
        {
            return EscapeTableName(tableName) + "." + EscapeColumnName(columnName);
        }

        public static string EscapeTableColumnNameWithAlias(string tableName, string columnName, string alias)
        {
            return EscapeTableColumnName(tableName, columnName) + " AS " + EscapeColumnName(alias);
        }

        public static void AddTableName(DbQueryBuilder qb, string tableName)
        {
            qb.Append(EscapeTableName(tableName));
        }

        public static void AddTableColumnName(this StringBuilder sb, string tableName, string columnName)
        {
            sb.Append(EscapeTableColumnName(tableName, columnName));
        }

        public static void AddTableColumnName(DbQueryBuilder qb, string tableName, string columnName)
        {
            qb.Append(EscapeTableColumnName(tableName, columnName));
        }

        public static void AddTableColumnNameWithAs(this StringBuilder sb, string tableName, string columnName, string alias)
        {
            sb.Append(EscapeTableColumnNameWithAlias(tableName, columnName, alias));
        }

        public static void AddTableColumnNameWithAs(DbQueryBuilder qb, string tableName, string columnName, string alias)
        {
            qb.Append(EscapeTableColumnNameWithAlias(tableName, columnName, alias));
        }

        /// <summary>The name of the extra column that is 1 when the column of this name is null, else 0.</summary>
        public static string GetSpecialColumnNameForNullCheck(string columnName)
        {
            return columnName + "_IsNull";
        }

        /// <summary>A value as an SQL literal; the text of a string is taken as is.</summary>
        public static string FormatColumnValue(object value, CultureInfo cultureInfo)
        {
            return Format(value, cultureInfo, false);
        }

        /// <summary>A value as an SQL literal with quotes and backslashes in text doubled (MariaDB reads a backslash as an escape); a list gives its literals separated by commas.</summary>
        public static string FormatAndEscapeColumnValue(object value, CultureInfo cultureInfo)
        {
            return Format(value, cultureInfo, true);
        }

        private static string Format(object value, CultureInfo cultureInfo, bool escape)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return "NULL";
                case string text:
                    return "'" + (escape ? text.Replace("\\", "\\\\").Replace("'", "''") : text) + "'";
                case char c:
                    return Format(c.ToString(), cultureInfo, escape);
                case DateTime date:
                    return "'" + date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                case Enum e:
                    return Format(e.ToString(), cultureInfo, escape);
                case IEnumerable list:
                    return string.Join(", ", list.Cast<object>().Select(item => Format(item, cultureInfo, escape)));
                case IFormattable number:
                    return number.ToString(null, cultureInfo ?? CultureInfo.InvariantCulture);
                default:
                    return Format(value.ToString(), cultureInfo, escape);
            }
        }
    }
}
