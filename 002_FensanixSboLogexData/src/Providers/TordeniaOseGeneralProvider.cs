using System;
using System.Reflection;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the elements of the organisation structure (TORDENIA_OSEL): warehouses,
    /// zones, storage locations and production lines, each with the warehouse it belongs to.
    /// </summary>
    public class TordeniaOseGeneralProvider : SboProvider
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TordeniaOseGeneralProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// The warehouse of an element; null for an unknown element.
        /// </summary>
        public string GetWarehouseOfElement(string elementCode)
        {
            if (string.IsNullOrEmpty(elementCode))
            {
                return null;
            }

            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, SboCommands.GetQueryGetWarehouseForOseCode(elementCode, Connection.DbCultureInfo), Connection))
            {
                return rs.EoF ? null : rs.GetTypedValue<string>("TordeniaWhsCode");
            }
        }
    }
}
