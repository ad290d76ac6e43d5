using System.Collections.Generic;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Generators.CycleCountController;
using Fensanix.Sbo.Logex.Data.Providers.CycleCountLog;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the cycle count logs; the logging itself is done by the cycle count log
    /// implementation, <see cref="CycleCountLogImplEmpty"/>.
    /// </summary>
    public class TordeniaCycleCountLogProvider : TordeniaDataInternalKeyProvider<TordeniaCycleCountLog>
    {
        public TordeniaCycleCountLogProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        private ICycleCountLogImpl GetImplementation()
        {
            return CycleCountLogImplEmpty.GetInstance(Connection, this);
        }

        public bool AddLogForLocationsIfNeeded(ICollection<string> locations, bool withTask, string jobName)
        {
            return GetImplementation().AddLogForLocationsIfNeeded(locations, withTask, jobName);
        }
    }
}
