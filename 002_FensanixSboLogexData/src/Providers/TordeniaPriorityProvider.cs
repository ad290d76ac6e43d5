using System;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the priorities of move orders (TORDENIA_PRIO); a lower sequence is more urgent.
    /// </summary>
    public class TordeniaPriorityProvider : TordeniaUserTableMasterDataProvider<TordeniaPriority>
    {
        public TordeniaPriorityProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// The priority marked as default; null when none is.
        /// </summary>
        public TordeniaPriority GetDefaultPriority()
        {
            object code = ProviderCommands.Scalar(Connection, "SELECT MIN(\"Code\") FROM \"TORDENIA_PRIO\" WHERE \"IsDefault\" = @p0", "Y");
            return code == null ? null : GetBO(Convert.ToString(code));
        }
    }
}
