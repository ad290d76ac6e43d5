using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the feedback configuration; its first record holds the settings.
    /// </summary>
    public class TordeniaFeedbackConfigurationProvider : TordeniaDataInternalKeyProvider<TordeniaFeedbackConfiguration>
    {
        public TordeniaFeedbackConfigurationProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }
    }
}
