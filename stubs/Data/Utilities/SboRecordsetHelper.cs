// Stand-in for the maker's framework (Fensanix.Foundation): runs queries on a connection and returns their rows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;
using MySqlConnector;

namespace Fensanix.Foundation.Data.Sbo.Utilities
{
    public class SboRecordsetHelperCommon
    {
        protected SboRecordsetHelperCommon()
        {
        }

        /// <summary>Runs the query; parameters, when given, are bound by name (e.g. "@code").</summary>
        public static ISboRecordset RunQuery(ILog log, string query, TordeniaDbConnection conn, IDictionary<string, object> parameters = null)
        {
            return Run(log, query, parameters, conn);
        }

        /// <summary>Runs the query and wraps its rows in T, made with T's constructor that takes the recordset.</summary>
        public static T RunQuery<T>(ILog log, string query, TordeniaDbConnection conn, IDictionary<string, object> parameters = null)
        {
            return (T)Activator.CreateInstance(typeof(T), RunQuery(log, query, conn, parameters));
        }

        public static ISboRecordset RunQuery(ILog log, DbQueryBuilder query, TordeniaDbConnection conn)
        {
            return Run(log, query.ToString(), query.Parameters, conn);
        }

        public static void RunQueryNoReturn(ILog log, string query, TordeniaDbConnection conn)
        {
            Execute(log, query, null, conn, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>The column under its alias, and beside it the alias's null-check column (1 when the column is null, else 0).</summary>
        public static string GetSelectPartsColumnAndIsColumnNull(string tableName, string columnName, string alias)
        {
            string column = SqlCommandHelper.EscapeTableColumnName(tableName, columnName);
            return column + " AS " + SqlCommandHelper.EscapeColumnName(alias)
                + ", CASE WHEN " + column + " IS NULL THEN 1 ELSE 0 END AS " + SqlCommandHelper.EscapeColumnName(GetSpecialColumnNameForNullCheck(alias));
        }

        public static void GetSelectPartsColumnAndIsColumnNull(DbQueryBuilder queryBuilder, string tableName, string columnName, string alias)
        {
            queryBuilder.Append(GetSelectPartsColumnAndIsColumnNull(tableName, columnName, alias));
        }

        public static string GetSpecialColumnNameForNullCheck(string columnName)
        {
            return SqlCommandHelper.GetSpecialColumnNameForNullCheck(columnName);
        }

        /// <summary>All rows of the recordset as the first table of a new data set.</summary>
        public static DataSet ConvertRecordsetToDataSet(ILog log, ISboRecordset recordset)
        {
            var dataSet = new DataSet { Locale = CultureInfo.InvariantCulture };
            dataSet.Tables.Add(((SboRecordset)recordset).ToDataTable());
            return dataSet;
        }

        protected static ISboRecordset Run(ILog log, string query, IEnumerable<KeyValuePair<string, object>> parameters, TordeniaDbConnection conn)
        {
            return Execute(log, query, parameters, conn, cmd =>
            {
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    return new SboRecordset(reader);
                }
            });
        }

        private static T Execute<T>(ILog log, string query, IEnumerable<KeyValuePair<string, object>> parameters, TordeniaDbConnection conn, Func<DbCommand, T> run)
        {
            if (log != null && log.IsDebugEnabled)
            {
                log.Debug(query);
            }
            try
            {
                using (DbCommand cmd = conn.CreateCommand(query))
                {
                    foreach (KeyValuePair<string, object> parameter in parameters ?? new KeyValuePair<string, object>[0])
                    {
                        cmd.Parameters.Add(new MySqlParameter(parameter.Key, parameter.Value ?? DBNull.Value));
                    }
                    return run(cmd);
                }
            }
            catch (Exception ex)
            {
                log?.Error("The query failed: " + query, ex);
                throw;
            }
        }
    }

    public class SboRecordsetHelper : SboRecordsetHelperCommon
    {
        protected SboRecordsetHelper()
        {
        }

        /// <summary>Runs the query and returns the page of its rows that starts after offset rows and holds at most limit rows.</summary>
        public static ISboRecordset RunQuery(ILog log, DbQueryBuilder query, int offset, int limit, TordeniaDbConnection conn)
        {
            return Run(log, query.ToString() + string.Format(CultureInfo.InvariantCulture, "\r\n LIMIT {0} OFFSET {1}", limit, offset), query.Parameters, conn);
        }
    }
}
