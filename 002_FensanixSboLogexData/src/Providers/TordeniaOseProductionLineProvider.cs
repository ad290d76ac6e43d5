using System;
using System.Collections.ObjectModel;
using System.Reflection;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the production lines of the organisation structure (TORDENIA_OSPL).
    /// </summary>
    public class TordeniaOseProductionLineProvider : TordeniaUserTableMasterDataProvider<TordeniaOseProductionLine>
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TordeniaOseProductionLineProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// The codes of the active production lines of all warehouses.
        /// </summary>
        public Collection<string> GetActiveProductionLinesAsCollection()
        {
            Collection<string> result = new Collection<string>();
            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, SboCommands.GetQueryGetAllActiveProductionLines(null, Connection.DbCultureInfo), Connection))
            {
                while (!rs.EoF)
                {
                    result.Add(rs.GetTypedValue<string>("Code"));
                    rs.MoveNext();
                }
            }

            return result;
        }

        /// <summary>
        /// True when the location is the input location of a production line run by the
        /// production add-on.
        /// </summary>
        public bool IsInputLocationOfBeasProductionLine(string locationCode)
        {
            return Convert.ToInt32(ProviderCommands.Scalar(Connection, "SELECT COUNT(*) FROM \"TORDENIA_OSPL\" WHERE \"InputLocationCode\" = @p0 AND \"IsBeasProductionLine\" = @p1", locationCode, "Y")) > 0;
        }
    }
}
