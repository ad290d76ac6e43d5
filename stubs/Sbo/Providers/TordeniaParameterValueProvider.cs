// Stand-in for the maker's framework (Fensanix.Foundation): reads the parameter values of the properties.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Base;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;

namespace Fensanix.Foundation.Data.Sbo.Providers
{
    public class TordeniaParameterValueProvider : TordeniaDataInternalKeyProvider<TordeniaParameterValue>
    {
        public const string DEFAULT = "DEFAULT";

        public TordeniaParameterValueProvider()
        {
        }

        public TordeniaParameterValueProvider(TordeniaDbConnection conn) : base(conn)
        {
        }

        /// <summary>
        /// The values of the property's parameters by parameter code. The value sets taken, from
        /// general to specific, each overriding the one before: DEFAULT, the company database, the
        /// user group of the connection's user, that user.
        /// </summary>
        public TordeniaDictionary<string, TordeniaParameterValue> GetParameterValuesAsDictionary(string propertyCode, bool useDefault, bool useCompany = true, bool useUserGroup = true, bool useUser = true)
        {
            var sets = new List<string>();
            if (useDefault)
            {
                sets.Add(DEFAULT);
            }
            if (useCompany)
            {
                sets.Add(Connection.ConnectionStringObject.CompanyDB);
            }
            if (useUserGroup)
            {
                string group = GetUserGroup();
                if (!string.IsNullOrEmpty(group))
                {
                    sets.Add(group);
                }
            }
            if (useUser)
            {
                sets.Add(Connection.ConnectionStringObject.UserName);
            }
            var values = new List<object> { propertyCode };
            string where = SboBusinessObjectPersister.Quote("PropertyCode") + " = @p0 AND " + SboBusinessObjectPersister.Quote("Code") + " IN (" + string.Join(", ", sets.Select((s, i) => "@p" + (i + 1))) + ")";
            values.AddRange(sets);
            var rows = new List<TordeniaParameterValue>();
            if (sets.Count > 0)
            {
                SboBusinessObjectPersister.Load(Connection, typeof(TordeniaParameterValue), where, null, -1, false, rows, false, values);
            }
            var result = new TordeniaDictionary<string, TordeniaParameterValue>();
            foreach (TordeniaParameterValue row in rows.OrderBy(r => sets.LastIndexOf(r.Code)))
            {
                result[row.ParameterCode] = row;
            }
            return result;
        }

        /// <summary>
        /// The value of a parameter in the value set code, or null. A code "EXTENSION.PARAMETER"
        /// names the parameter of the property that the extension implements.
        /// </summary>
        public TordeniaParameterValue GetParameterValueByFilteringOnCodes(string parameterCode, string code)
        {
            var values = new List<object>();
            string where = SboBusinessObjectPersister.Quote("Code") + " = @p0 AND " + SboBusinessObjectPersister.Quote("ParameterCode") + " = @p1";
            values.Add(code);
            int dot = parameterCode.LastIndexOf('.');
            values.Add(dot < 0 ? parameterCode : parameterCode.Substring(dot + 1));
            if (dot >= 0)
            {
                where += " AND " + SboBusinessObjectPersister.Quote("PropertyCode") + " IN (SELECT " + SboBusinessObjectPersister.Quote("Code") + " FROM "
                    + SboBusinessObjectPersister.Quote("TORDENIA_PROP") + " WHERE " + SboBusinessObjectPersister.Quote("ExtensionCode") + " = @p2)";
                values.Add(parameterCode.Substring(0, dot));
            }
            var rows = new List<TordeniaParameterValue>();
            SboBusinessObjectPersister.Load(Connection, typeof(TordeniaParameterValue), where, null, 1, false, rows, false, values);
            return rows.FirstOrDefault();
        }

        /// <summary>The parameter's value as T; the default when the parameter or its value is missing. Booleans are stored as Y/N.</summary>
        public static T GetParameterValue<T>(IDictionary<string, TordeniaParameterValue> parameters, string parameterCode, T defaultValue)
        {
            TordeniaParameterValue value;
            if (parameters == null || !parameters.TryGetValue(parameterCode, out value) || string.IsNullOrEmpty(value?.ParameterValue))
            {
                return defaultValue;
            }
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            string text = value.ParameterValue.Trim();
            if (type == typeof(bool))
            {
                return (T)(object)(text == "Y" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) || text == "1");
            }
            if (type.IsEnum)
            {
                return (T)Enum.Parse(type, text, true);
            }
            return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private string GetUserGroup()
        {
            using (DbCommand command = SboBusinessObjectPersister.CreateCommand(Connection, "SELECT " + SboBusinessObjectPersister.Quote("U_TORDENIA_USGR") + " FROM " + SboBusinessObjectPersister.Quote("OUSR") + " WHERE " + SboBusinessObjectPersister.Quote("INTERNAL_K") + " = @p0", new object[] { Connection.InternalKeySboUser }))
            {
                object group = command.ExecuteScalar();
                return group == null || group is DBNull ? null : Convert.ToString(group, CultureInfo.InvariantCulture);
            }
        }
    }
}
