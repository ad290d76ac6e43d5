// Stand-in for the maker's framework (Fensanix.Foundation): a fluent builder of SQL text in the connection's dialect.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Fensanix.Foundation.Data.SqlClient;

namespace Fensanix.Foundation.Data.DbClient
{
    /// <summary>
    /// Text is appended as is; any other value is appended as an SQL literal. Between If_(false) and EndIf_
    /// nothing is appended. Values added by ParameterWithValue run as command parameters.
    /// </summary>
    public class DbQueryBuilder
    {
        private readonly StringBuilder m_text = new StringBuilder();
        private readonly List<KeyValuePair<string, object>> m_parameters = new List<KeyValuePair<string, object>>();
        private readonly Stack<bool> m_conditions = new Stack<bool>();
        private readonly DbTool m_dbTool;
        private readonly bool m_translateIfNullByDefault;
        private bool m_translateIfNull;

        internal DbQueryBuilder(DbTool dbTool, bool translateIfNull)
        {
            m_dbTool = dbTool;
            m_translateIfNullByDefault = translateIfNull;
            m_translateIfNull = translateIfNull;
        }

        private bool IsHana => m_dbTool.DbServerType == DbServerType.Hana;

        private CultureInfo CultureInfo => m_dbTool.CultureInfo;

        /// <summary>The parameters added by ParameterWithValue, by name.</summary>
        internal IList<KeyValuePair<string, object>> Parameters => m_parameters;

        public string IFNULL => IsHana ? "IFNULL" : "ISNULL";

        public string WITH_NOLOCK => IsHana ? string.Empty : " WITH (NOLOCK)";

        public string TableUpdateLock => IsHana ? string.Empty : " WITH (UPDLOCK)";

        public DbQueryBuilder Flags(QBF flags)
        {
            // NullEqualsNull_Right changes no text the builder writes: the caller writes the IFNULL comparison itself.
            if (flags == QBF.Default)
            {
                m_translateIfNull = m_translateIfNullByDefault;
                return this;
            }
            if ((flags & QBF.TranslateIfNullOn) != 0)
            {
                m_translateIfNull = true;
            }
            if ((flags & QBF.TranslateIfNullOff) != 0)
            {
                m_translateIfNull = false;
            }
            return this;
        }

        public DbQueryBuilder Append(params object[] parts)
        {
            foreach (object part in parts ?? new object[0])
            {
                if (part is string text)
                {
                    AppendText(text);
                }
                else if (part is DbQueryBuilder builder)
                {
                    AppendText(builder.ToString());
                }
                else if (part != null)
                {
                    AppendText(SqlCommandHelper.FormatAndEscapeColumnValue(part, CultureInfo));
                }
            }
            return this;
        }

        public DbQueryBuilder AppendFormat(string format, params object[] args)
        {
            return AppendText(string.Format(CultureInfo, format, args));
        }

        /// <summary>Appends the values as SQL literals, separated by commas.</summary>
        public DbQueryBuilder AppendConstantValues(params object[] values)
        {
            return AppendText(SqlCommandHelper.FormatAndEscapeColumnValue(values, CultureInfo));
        }

        /// <summary>Appends a parameter marker that runs with this value.</summary>
        public DbQueryBuilder ParameterWithValue(object value)
        {
            if (Skipping)
            {
                return this;
            }
            string name = "@p" + m_parameters.Count.ToString(CultureInfo.InvariantCulture);
            m_parameters.Add(new KeyValuePair<string, object>(name, value));
            return AppendText(" " + name + " ");
        }

        public string AsIdentifier(string name)
        {
            return SqlCommandHelper.EscapeTableName(name);
        }

        public string AsIdentifier(string tableName, string columnName)
        {
            return SqlCommandHelper.EscapeTableColumnName(tableName, columnName);
        }

        public string AsIdentifierWithAlias(string tableName, string alias)
        {
            return AsIdentifier(tableName) + " AS " + AsIdentifier(alias);
        }

        public string AsIdentifierWithAlias(string tableName, string columnName, string alias)
        {
            return SqlCommandHelper.EscapeTableColumnNameWithAlias(tableName, columnName, alias);
        }

        public string AsString(string value)
        {
            return SqlCommandHelper.FormatAndEscapeColumnValue(value, CultureInfo);
        }

        public string AsString(char value)
        {
            return AsString(value.ToString());
        }

        /// <summary>The value as an SQL literal of its own type.</summary>
        public string AsOwnType(object value)
        {
            return SqlCommandHelper.FormatAndEscapeColumnValue(value, CultureInfo);
        }

        public DbQueryBuilder EscTableName(string tableName)
        {
            return AppendText(SqlCommandHelper.EscapeTableName(tableName));
        }

        public DbQueryBuilder EscColumnName(string columnName)
        {
            return AppendText(SqlCommandHelper.EscapeColumnName(columnName));
        }

        public DbQueryBuilder EscTableColumnName(string tableName, string columnName)
        {
            return AppendText(SqlCommandHelper.EscapeTableColumnName(tableName, columnName));
        }

        public DbQueryBuilder AddTableColumnName(string tableName, string columnName)
        {
            return EscTableColumnName(tableName, columnName);
        }

        public DbQueryBuilder AddTableColumnNameWithAs(string tableName, string columnName, string alias)
        {
            return AppendText(SqlCommandHelper.EscapeTableColumnNameWithAlias(tableName, columnName, alias));
        }

        /// <summary>A null text column of this name.</summary>
        public DbQueryBuilder AddStringNullColumnWithName(string columnName)
        {
            return AddNullColumnCastedWithName(columnName, "VARCHAR(254)");
        }

        /// <summary>A null column of this SQL type and name.</summary>
        public DbQueryBuilder AddNullColumnCastedWithName(string columnName, string sqlType)
        {
            return AppendText("CAST(NULL AS " + sqlType + ") AS " + SqlCommandHelper.EscapeColumnName(columnName));
        }

        /// <summary>Until the matching EndIf_, parts are appended only when the condition holds.</summary>
        public DbQueryBuilder If_(bool condition)
        {
            m_conditions.Push(condition);
            return this;
        }

        public DbQueryBuilder EndIf_
        {
            get
            {
                m_conditions.Pop();
                return this;
            }
        }

        public DbQueryBuilder CRLF => AppendText("\r\n");
        public DbQueryBuilder Select => AppendText(" SELECT ");
        public DbQueryBuilder Distinct => AppendText(" DISTINCT ");
        public DbQueryBuilder From => AppendText(" FROM ");
        public DbQueryBuilder Where => AppendText(" WHERE ");
        public DbQueryBuilder And => AppendText(" AND ");
        public DbQueryBuilder Or => AppendText(" OR ");
        public DbQueryBuilder Not => AppendText(" NOT ");
        public DbQueryBuilder In => AppendText(" IN ");
        public DbQueryBuilder IsNull => AppendText(" IS NULL ");
        public DbQueryBuilder Eq => AppendText(" = ");
        public DbQueryBuilder Gt => AppendText(" > ");
        public DbQueryBuilder Comma => AppendText(", ");
        public DbQueryBuilder As => AppendText(" AS ");
        public DbQueryBuilder On => AppendText(" ON ");
        public DbQueryBuilder LeftJoin => AppendText(" LEFT JOIN ");
        public DbQueryBuilder InnerJoin => AppendText(" INNER JOIN ");
        public DbQueryBuilder Union => AppendText(" UNION ");
        public DbQueryBuilder OrderBy => AppendText(" ORDER BY ");
        public DbQueryBuilder If_Null => AppendText(" " + IFNULL + " ");
        public DbQueryBuilder WithNoLock => AppendText(WITH_NOLOCK);

        public DbQueryBuilder Clear()
        {
            m_text.Clear();
            m_parameters.Clear();
            m_conditions.Clear();
            return this;
        }

        public override string ToString()
        {
            return m_text.ToString();
        }

        public static explicit operator string(DbQueryBuilder builder)
        {
            return builder?.ToString();
        }

        private bool Skipping => m_conditions.Contains(false);

        private DbQueryBuilder AppendText(string text)
        {
            if (!Skipping)
            {
                m_text.Append(m_translateIfNull && !IsHana ? text.Replace("IFNULL", IFNULL) : text);
            }
            return this;
        }
    }
}
