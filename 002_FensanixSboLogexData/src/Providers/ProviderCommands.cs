using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Base;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Runs the providers' own SQL with its values as parameters: the placeholders @p0, @p1, ...
    /// take the values in the order given.
    /// </summary>
    internal static class ProviderCommands
    {
        public static DbCommand Create(TordeniaDbConnection conn, string sql, params object[] values)
        {
            return SboBusinessObjectPersister.CreateCommand(conn, sql, values);
        }

        public static int Execute(TordeniaDbConnection conn, string sql, params object[] values)
        {
            return SboBusinessObjectPersister.Execute(conn, sql, values);
        }

        public static object Scalar(TordeniaDbConnection conn, string sql, params object[] values)
        {
            object result = Create(conn, sql, values).ExecuteScalar();
            return result == DBNull.Value ? null : result;
        }

        /// <summary>
        /// The integer values of the first column of every row.
        /// </summary>
        public static List<int> ReadKeys(TordeniaDbConnection conn, string sql, params object[] values)
        {
            return ReadColumn(conn, sql, values, Convert.ToInt32);
        }

        /// <summary>
        /// The text values of the first column of every row.
        /// </summary>
        public static Collection<string> ReadStrings(TordeniaDbConnection conn, string sql, params object[] values)
        {
            return new Collection<string>(ReadColumn(conn, sql, values, Convert.ToString));
        }

        private static List<T> ReadColumn<T>(TordeniaDbConnection conn, string sql, object[] values, Func<object, T> convert)
        {
            List<T> result = new List<T>();
            using (DbDataReader reader = Create(conn, sql, values).ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(convert(reader[0]));
                }
            }

            return result;
        }
    }
}
