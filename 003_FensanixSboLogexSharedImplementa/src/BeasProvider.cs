/*
 * Runs a Beas integration request against the company database without a transaction and maps the
 * data-layer result into the shared result type.
 */
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.DataObjects.Beas;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
	public class BeasProvider : ITordeniaBeasIntegrationProvider
	{
		public ProcessBeasRequestResult ProcessBeasRequest(ConnectionParams connectionParams, ProcessBeasRequestParams processBeasRequestParams)
		{
			ProcessBeasRequestResult resultObject = null;
			// The delegate returns nothing, so the mapped result leaves it through the captured
			// local.
			ConnectionHelper.InvokeMethodWithDirectConnectionWithoutTransaction(connectionParams, delegate(TordeniaDbConnection conn)
			{
				BeasIntegrationProvider beasIntegrationProvider = new BeasIntegrationProvider(conn);
				// The message type and Beas document entry are passed through unchanged.
				resultObject = Mapper.SharedBeasResult(beasIntegrationProvider.ProcessBeasRequest(processBeasRequestParams.MsgType, processBeasRequestParams.BeasDocEntry, true));
			});
			return resultObject;
		}
	}
}
