using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.DataObjects.Beas;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    /// <summary>
    /// Handles requests of the production add-on.
    /// </summary>
    public interface ITordeniaBeasIntegrationProvider
    {
        ProcessBeasRequestResult ProcessBeasRequest(ConnectionParams connectionParams, ProcessBeasRequestParams processBeasRequestParams);
    }
}
