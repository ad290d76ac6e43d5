/*
 * Picks the quality status code for a reception without looking at batches. A status set for the
 * item and business partner pair wins first, then the item's quarantined reception code, then the
 * company's default quarantined code. Each branch logs which of these sources supplied the
 * returned value.
 */
using System.Reflection;

using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Sbo.Logex.Data.Providers;

namespace Fensanix.Sbo.Logex.Data.Generators.QualityStatusReceptionController
{
    ///<summary>
    ///</summary>
    public class QualityStatusReceptionController : SboProvider, IQualityStatusReceptionController
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        ///<summary>
        ///</summary>
        public QualityStatusReceptionController()
        {}

        /// <summary>
        /// </summary>
        /// <param name="conn"></param>
        public QualityStatusReceptionController(TordeniaDbConnection conn):base()
        {
            this.Connection = conn;
        }

        /// <summary>
        ///     Grouping of extended parameters.
        /// </summary>
        public static class Grouping
        {
            /// <summary>
            ///     General documentation about extended parameters.
            /// </summary>
            public const string General = "General";
        }

        /// <summary>
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="itemInfo"></param>
        /// <param name="batchNumber"></param>
        /// <param name="cardCode"></param>
        /// <returns></returns>
        public string GetQualityStatusCodeForReception(TordeniaDictionary<string, TordeniaParameterValue> parameters,
            TordeniaItemInfo itemInfo, string batchNumber, string cardCode)
        {
            // Only itemInfo is validated. cardCode goes unchecked into the partner lookup.
            Foundation.Validate.IsNotNull(itemInfo, "itemInfo");

            var qualityStatusProvider = new TordeniaItemBusinessPartnerQualityStatusProvider(this.Connection);
            // The partner-specific status is looked up first and returned unchanged whenever it is
            // non-empty.
            var qualityStatusCodeForReception = qualityStatusProvider.GetQualityStatusOfItemAndBusinessPartner(itemInfo.ItemCode, cardCode);

            // Null and empty are treated alike: either one moves on to the item and then the
            // company fallback.
            if (string.IsNullOrEmpty(qualityStatusCodeForReception))
            {
                if (!string.IsNullOrEmpty(itemInfo.QuarantinedQualityStatusCodeReception))
                {
                    s_log.DebugFormat("Returning quality status for reception '{0}' for item with code '{1}'.",
                                      itemInfo.QuarantinedQualityStatusCodeReception, itemInfo.ItemCode);

                    qualityStatusCodeForReception = itemInfo.QuarantinedQualityStatusCodeReception;
                }
                else
                {
                    // Company info is read only when both the partner status and the item's
                    // quarantined code are empty.
                    var companyProvider = new TordeniaOseCompanyProvider(this.Connection);

                    var companyInfo = companyProvider.GetCompanyInfo();

                    s_log.DebugFormat("Returning quality status for reception '{0}' for item with code '{1}'. This is the default defined on company.", companyInfo.DefaultQuarantinedQualityStatusCodeReception, itemInfo.ItemCode);

                    qualityStatusCodeForReception = companyInfo.DefaultQuarantinedQualityStatusCodeReception;
                }
            }
            else
            {
                s_log.DebugFormat("Returning quality status for reception '{0}' for item with code '{1}' and card code '{2}'.",
                                      qualityStatusCodeForReception, itemInfo.ItemCode, cardCode);
            }

            // The result is whatever the last step in the chain gave, so it can still be null or
            // empty if the company default is.
            return qualityStatusCodeForReception;
        }
    }
}
