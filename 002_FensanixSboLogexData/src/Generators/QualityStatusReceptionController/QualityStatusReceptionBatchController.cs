/*
 * Picks the quality status code for a received batch. It first finds a candidate released status:
 * the one set for the item and business partner pair, else the item's released reception code,
 * else the company default. It keeps that candidate only if a released batch with the same batch
 * number and item already exists, and otherwise falls back to the item's quarantined reception
 * code, then the company's quarantined default. Company info is fetched at most once per call and
 * shared between both fallback chains.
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
    public class QualityStatusReceptionBatchController : SboProvider, IQualityStatusReceptionController
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        ///<summary>
        ///</summary>
        public QualityStatusReceptionBatchController()
        {}

        /// <summary>
        /// </summary>
        /// <param name="conn"></param>
        public QualityStatusReceptionBatchController(TordeniaDbConnection conn):base()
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
            // Only itemInfo is validated. batchNumber and cardCode go unchecked into the lookups
            // below.
            Foundation.Validate.IsNotNull(itemInfo, "itemInfo");

            // Null means the company info has not been fetched yet in this call. The quarantine
            // fallback relies on this to avoid a second fetch.
            TordeniaOseCompanyInfo companyInfo = null;

            var qualityStatusProvider = new TordeniaItemBusinessPartnerQualityStatusProvider(this.Connection);
            var qualityStatusCodeForReception = qualityStatusProvider.GetQualityStatusOfItemAndBusinessPartner(itemInfo.ItemCode, cardCode);

            // An item and business partner status, when present, becomes the candidate as is and
            // skips both released fallbacks.
            if (string.IsNullOrEmpty(qualityStatusCodeForReception))
            {
                if (!string.IsNullOrEmpty(itemInfo.ReleasedQualityStatusCodeReception))
                {
                    qualityStatusCodeForReception = itemInfo.ReleasedQualityStatusCodeReception;
                }
                else
                {
                    var companyProvider = new TordeniaOseCompanyProvider(this.Connection);

                    companyInfo = companyProvider.GetCompanyInfo();

                    qualityStatusCodeForReception = companyInfo.DefaultReleasedQualityStatusCodeReception;
                }
            }

            // The check uses the candidate code, the batch number and the item code together.
            var checkReleasedBatchesQueryStr = SboCommands.GetQueryGetReleasedBatch(
                qualityStatusCodeForReception, batchNumber, itemInfo.ItemCode, this.Connection.DbCultureInfo);

            using (var queryResult = SboRecordsetHelperCommon.RunQuery(s_log, checkReleasedBatchesQueryStr, this.Connection, null))
            {
                // Any matching row is enough. Example: no partner status, item released code "R1",
                // and one stored batch found, so the result is "R1".
                if (queryResult.RecordCount > 0)
                {
                    // Setting batch with same quality status like released batch.
                    return qualityStatusCodeForReception;
                }

                // With no match, the item's own quarantined code wins over the company default.
                if (!string.IsNullOrEmpty(itemInfo.QuarantinedQualityStatusCodeReception))
                {
                    return itemInfo.QuarantinedQualityStatusCodeReception;
                }

                // Company info is fetched here only when the released chain did not already load
                // it.
                if (companyInfo == null)
                {
                    var companyProvider = new TordeniaOseCompanyProvider(this.Connection);

                    companyInfo = companyProvider.GetCompanyInfo();
                }

                return companyInfo.DefaultQuarantinedQualityStatusCodeReception;
            }
        }
    }
}
