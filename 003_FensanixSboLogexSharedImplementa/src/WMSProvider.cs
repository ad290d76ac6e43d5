/*
 * Reports whether the add-on is installed by checking for its marker table over a direct
 * connection. When the table exists, it runs the startup tasks over a second SBO connection
 * without a transaction and then returns true.
 */
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
    public class WMSProvider : ITordeniaWMSProvider
    {
        public bool CheckIfAddonIsInstalled(Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams)
        {
            bool AddOnIsInstalled = false;
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, delegate(Foundation.Data.Sbo.TordeniaDbConnection conn)
            {
                TordeniaGeneralProvider tordeniaGeneralProvider = new TordeniaGeneralProvider(conn);
                // The TORDENIA_ADDON table is the installation marker; only its existence is
                // checked.
                AddOnIsInstalled = tordeniaGeneralProvider.TableExits("TORDENIA_ADDON");
            });
            // The startup tasks run only after the first connection call has returned. When the
            // add-on is missing, they are skipped and the method returns false.
            if (AddOnIsInstalled)
            {
                ConnectionHelper.InvokeMethodWithSboConnectionWithoutTransaction(connectionParams, (conn) => new TordeniaStartUpProvider(conn).PerformStartupTasks());
            }
            return AddOnIsInstalled;
        }
    }
}
