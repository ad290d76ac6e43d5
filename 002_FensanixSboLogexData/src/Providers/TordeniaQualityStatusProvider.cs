using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.ViewObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the quality statuses (TORDENIA_QYST) and the changes allowed between them
    /// (TORDENIA_QSTT).
    /// </summary>
    public class TordeniaQualityStatusProvider : TordeniaUserTableMasterDataProvider<TordeniaQualityStatus>
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TordeniaQualityStatusProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// True when the user of the connection may change stock from the one status to the other.
        /// </summary>
        public bool CanQualityStatusBeChanged(string fromQualityStatusCode, string toQualityStatusCode)
        {
            string query = SboCommands.GetQueryGetQualityStatusTransitions(fromQualityStatusCode, Connection.InternalKeySboUser, Connection.DbCultureInfo);
            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
            {
                while (!rs.EoF)
                {
                    if (rs.GetTypedValue<string>("Code") == toQualityStatusCode)
                    {
                        return true;
                    }

                    rs.MoveNext();
                }
            }

            return false;
        }

        /// <summary>
        /// The codes of the quality statuses whose flag column <paramref name="flagColumnName"/> is set.
        /// </summary>
        public Collection<string> GetQualityStatusesAsCollection(string flagColumnName)
        {
            return ProviderCommands.ReadStrings(Connection, "SELECT \"Code\" FROM \"TORDENIA_QYST\" WHERE " + SqlCommandHelper.EscapeColumnName(flagColumnName) + " = @p0 ORDER BY \"Code\"", "Y");
        }

        /// <summary>
        /// The quality statuses whose stock may be used to replenish locations.
        /// </summary>
        public TordeniaGetAllQualityStatusesView GetQualityStatusesAllowedForReplenish()
        {
            return SboRecordsetHelperCommon.RunQuery<TordeniaGetAllQualityStatusesView>(s_log,
                "SELECT \"Code\", \"Name\" FROM \"TORDENIA_QYST\" WHERE \"AllowedForReplenish\" = @yes ORDER BY \"Name\"", Connection, new Dictionary<string, object> { { "@yes", "Y" } });
        }

        public Collection<string> GetQualityStatusesCanBeUsedForProductionAsCollection()
        {
            return GetQualityStatusesAsCollection("CanBeUsedForProduction");
        }
    }
}
