using System;
using System.Reflection;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions;

namespace Fensanix.Sbo.Logex.Data.Common.Providers
{
    public class TordeniaBusinessPartnerProviderCommon
	{
        private static readonly ILog s_log = Fensanix.Foundation.Diagnostics.LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Check whether business partner is currently active.
        /// </summary>
        /// <param name="cardCode">BP number.</param>
        /// <param name="conn">An instance of the <see cref="TordeniaDbConnection"/> class.</param>
        /// <returns><c>true</c> if the business partner is currently active; otherwise <c>false</c>.</returns>
        public static bool IsBusinessPartnerCurrentlyActive(string cardCode, TordeniaDbConnection conn)
        {
            return IsBusinessPartnerCurrentlyActive(GetBusinessPartnerInfoBaseWithoutCache(cardCode, conn));
        }

        /// <summary>
        /// Get business partner info for code.
        /// </summary>
        /// <returns>The <see cref="TordeniaBusinessPartnerInfoBase"/> object with the business partner info.</returns>
        /// <remarks>It doesn't use the cache to store the business partner info.</remarks>
        public static TordeniaBusinessPartnerInfoBase GetBusinessPartnerInfoBaseWithoutCache(string cardCode, TordeniaDbConnection conn)
        {
            // Empty or null codes are rejected before any query is built or run.
            Validate.IsNotNullOrEmpty(cardCode, "Vendor Code");

            // When the query returns no rows, this default object is returned instead of null, and
            // its flags keep their defaults.
            TordeniaBusinessPartnerInfoBase result = new TordeniaBusinessPartnerInfoBase();
            string query = SboCommands.GetBusinessPartnerInfo(cardCode, conn);
            using (var rs = SboRecordsetHelperCommon.RunQuery(s_log, query, conn))
            {
                while (!rs.EoF)
                {
                    // If several rows come back, the last one wins.
                    result = FillBusinessPartnerInfoBase(rs);
                    rs.MoveNext();
                }
            }
            return result;
        }

        private static TordeniaBusinessPartnerInfoBase FillBusinessPartnerInfoBase(ISboRecordset rs)
        {
            // Stays null only when the recordset is already at its end; the caller only calls this
            // inside a non-EoF loop.
            TordeniaBusinessPartnerInfoBase result = null;

            SboBooleanConvertor boolConverter = new SboBooleanConvertor();
            SboDateTimeConvertor dateConverter = new SboDateTimeConvertor();

            if (!rs.EoF)
            {
                result = new TordeniaBusinessPartnerInfoBase();
                // The casts assume the convertors return a bool for the flag columns and a
                // nullable DateTime for the date columns.
                result.FrozenFor = (Boolean)boolConverter.ConvertColumnToBOProperty(rs["frozenFor"]);
                result.FrozenFrom = (DateTime?)dateConverter.ConvertColumnToBOProperty(rs["frozenFrom"]);
                result.FrozenTo = (DateTime?)dateConverter.ConvertColumnToBOProperty(rs["frozenTo"]);
                result.ValidFor = (Boolean)boolConverter.ConvertColumnToBOProperty(rs["validFor"]);
                result.ValidFrom = (DateTime?)dateConverter.ConvertColumnToBOProperty(rs["validFrom"]);
                result.ValidTo = (DateTime?)dateConverter.ConvertColumnToBOProperty(rs["validTo"]);
            }

            return result;
        }

        /// <summary>
        /// Check whether business partner is currently active.
        /// </summary>
        /// <param name="bpInfo">The business partner info.</param>
        /// <returns><c>true</c> if the business partner is currently active; otherwise <c>false</c>.</returns>
        public static bool IsBusinessPartnerCurrentlyActive(TordeniaBusinessPartnerInfoBase bpInfo)
        {
            bool result = true;

            // Active only inside the valid window. ValidTo is inclusive: with ValidTo set to the
            // 10th, the 10th is still active and the 11th is not.
            if (bpInfo.ValidFor && ((bpInfo.ValidFrom != null && DateTime.Today < bpInfo.ValidFrom) || (bpInfo.ValidTo != null && DateTime.Today >= ((DateTime)bpInfo.ValidTo).AddDays(1))))
            {
                // Inactive for special reasons
                return false;
            }

            // Inactive inside the frozen window. A null FrozenFrom or FrozenTo leaves that side
            // open, and FrozenTo is inclusive of its whole day.
            if (bpInfo.FrozenFor && (bpInfo.FrozenFrom == null || DateTime.Today >= bpInfo.FrozenFrom) && (bpInfo.FrozenTo == null || DateTime.Today < ((DateTime)bpInfo.FrozenTo).AddDays(1)))
            {
                // Inactive for dates
                return false;
            }

            // The result is true when neither the valid window nor the frozen window rules the
            // partner out.
            return result;
        }
    }
}
