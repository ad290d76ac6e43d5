using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Reads the ERP's details of serial numbers on the ERP connection.
    /// </summary>
    public class SboSerialNumberDetailProvider : SboProvider, ISboSerialNumberDetailProvider
    {
        public SboSerialNumberDetailProvider(SboConnection conn)
        {
            Connection = conn;
        }
    }
}
