using System;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the quality status that received stock of an item from a business partner
    /// gets (TORDENIA_IBQS).
    /// </summary>
    public class TordeniaItemBusinessPartnerQualityStatusProvider : TordeniaDataInternalKeyProvider<TordeniaItemBusinessPartnerQualityStatus>
    {
        public TordeniaItemBusinessPartnerQualityStatusProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// The quality status set for the item and business partner; null when none is set.
        /// </summary>
        public string GetQualityStatusOfItemAndBusinessPartner(string itemCode, string cardCode)
        {
            object qualityStatusCode = ProviderCommands.Scalar(Connection, "SELECT MIN(\"QualityStatusCode\") FROM \"TORDENIA_IBQS\" WHERE \"ItemCode\" = @p0 AND \"CardCode\" = @p1", itemCode, cardCode);
            return qualityStatusCode == null ? null : Convert.ToString(qualityStatusCode);
        }
    }
}
