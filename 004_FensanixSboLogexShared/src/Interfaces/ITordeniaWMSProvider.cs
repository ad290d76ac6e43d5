using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaWMSProvider
    {
        /// <summary>
        /// True when the add-on is installed in the company; then the start-up tasks have run.
        /// </summary>
        bool CheckIfAddonIsInstalled(ConnectionParams connectionParams);
    }
}
