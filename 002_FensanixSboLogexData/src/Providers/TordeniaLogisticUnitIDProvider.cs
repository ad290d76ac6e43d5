using System;
using System.Collections.Generic;
using System.Reflection;
using System.Transactions;

using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the logistic units (TORDENIA_LUID): each has an internal key, the LUID, and
    /// an SSCC.
    /// </summary>
    public class TordeniaLogisticUnitIDProvider : TordeniaDataInternalKeyProvider<TordeniaLogisticUnitID>
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TordeniaLogisticUnitIDProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        public int GenerateNewLogisticUnit()
        {
            return GenerateNewLogisticUnit(null);
        }

        public int GenerateNewLogisticUnit(string supplierPalletNumber)
        {
            string sscc;
            return GenerateNewLogisticUnitSSCC(supplierPalletNumber, out sscc);
        }

        /// <summary>
        /// Adds a logistic unit with the next SSCC of the SSCC range and returns its LUID; the SSCC
        /// comes back through <paramref name="sscc"/>.
        /// </summary>
        public int GenerateNewLogisticUnitSSCC(string supplierPalletNumber, out string sscc)
        {
            int luid;
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                sscc = new TordeniaSSCCProvider(Connection).GetNewSSCC();
                using (TordeniaLogisticUnitID logisticUnit = GetNewBO())
                {
                    logisticUnit.SSCC = sscc;
                    logisticUnit.SupplierPalletNumber = supplierPalletNumber;
                    luid = Convert.ToInt32(AddBO(logisticUnit));
                }

                scope.Complete();
            }

            return luid;
        }

        /// <summary>
        /// The SSCC of a logistic unit; null for an unknown LUID.
        /// </summary>
        public string GetSSCCByLUID(int luid)
        {
            object sscc = ProviderCommands.Scalar(Connection, "SELECT \"SSCC\" FROM \"TORDENIA_LUID\" WHERE \"InternalKey\" = @p0", luid);
            return sscc == null ? null : Convert.ToString(sscc);
        }

        /// <summary>
        /// The LUID of an SSCC; null when no logistic unit has it.
        /// </summary>
        public int? GetLUIDBySSCC(string sscc)
        {
            object luid = ProviderCommands.Scalar(Connection, "SELECT MIN(\"InternalKey\") FROM \"TORDENIA_LUID\" WHERE \"SSCC\" = @p0", sscc);
            return luid == null ? (int?)null : Convert.ToInt32(luid);
        }

        /// <summary>
        /// True when the stock on the logistic unit is of more than one item.
        /// </summary>
        public bool AreThereDifferentItemsOnLogisticUnit(int luid)
        {
            return Convert.ToInt32(ProviderCommands.Scalar(Connection, "SELECT COUNT(DISTINCT \"ItemCode\") FROM \"TORDENIA_INVT\" WHERE \"LogUnitIdentKey\" = @p0", luid)) > 1;
        }

        /// <summary>
        /// A logistic unit can be a master of other units when it holds no stock itself and is
        /// not the sub unit of another master.
        /// </summary>
        public bool CheckIfLuidIsValidMasterLuid(int luid, bool throwExceptionIfInvalid)
        {
            FensanixError error = null;
            if (Convert.ToInt32(ProviderCommands.Scalar(Connection, "SELECT COUNT(*) FROM \"TORDENIA_INVT\" WHERE \"LogUnitIdentKey\" = @p0", luid)) > 0)
            {
                error = FensanixErrors.CannotUseLuidWithStockAsMasterLuid(s_log, luid, GetSSCCByLUID(luid));
            }
            else if (Convert.ToInt32(ProviderCommands.Scalar(Connection, "SELECT COUNT(*) FROM \"TORDENIA_LMLU\" WHERE \"LUID\" = @p0", luid)) > 0)
            {
                error = FensanixErrors.CannotUseSubLuidAsMasterLuid(s_log, luid, GetSSCCByLUID(luid));
            }

            if (error != null && throwExceptionIfInvalid)
            {
                throw new FensanixException(error);
            }

            return error == null;
        }

        /// <summary>
        /// Marks the logistic units as no longer being full pallets.
        /// </summary>
        public void SetFullPalletToFalse(IEnumerable<int> luids)
        {
            foreach (int luid in luids)
            {
                ProviderCommands.Execute(Connection, "UPDATE \"TORDENIA_LUID\" SET \"FullPallet\" = @p0 WHERE \"InternalKey\" = @p1", "N", luid);
            }
        }
    }
}
