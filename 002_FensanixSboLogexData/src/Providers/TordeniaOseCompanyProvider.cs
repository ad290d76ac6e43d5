/*
 * Reads the company settings record of the organisation structure and answers questions from it.
 * GetCompanyInfo copies selected settings into a plain info object, so callers need not hold the
 * business object. The logistic-carrier check combines the company flag with the warehouse
 * provider: it first resolves the element's warehouse, then that warehouse's carrier location.
 */
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the company settings of the organisation structure (TORDENIA_OSCO); the
    /// company is its first record.
    /// </summary>
    public class TordeniaOseCompanyProvider : TordeniaUserTableMasterDataProvider<TordeniaOseCompany>
    {
        public TordeniaOseCompanyProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        public TordeniaOseCompany GetCompany()
        {
            return GetFirstBO();
        }

        public TordeniaOseCompanyInfo GetCompanyInfo()
        {
            using (TordeniaOseCompany company = GetCompany())
            {
                // The values are copied while the business object is still open, because the using
                // block disposes it on return.
                return new TordeniaOseCompanyInfo
                {
                    DefaultReleasedQualityStatusCodeReception = company.DefaultReleasedQualityStatusCodeReception,
                    DefaultQuarantinedQualityStatusCodeReception = company.DefaultQuarantinedQualityStatusCodeReception,
                    QualityStatusCodeForLogisticCarriers = company.QualityStatusCodeForLogisticCarriers,
                    AllowPickListProposalExceedOrderedQuantity = company.AllowPickListProposalExceedOrderedQuantity,
                    SboLicenseServerAddress = company.SboLicenseServerAddress
                };
            }
        }

        /// <summary>
        /// True when the company keeps all logistic carriers on one storage location per
        /// warehouse and the warehouse of <paramref name="elementCode"/> names that location,
        /// which comes back through <paramref name="storageLocationForLogisticCarriers"/>.
        /// </summary>
        public bool AreAllLogisticCarriersStoredOnOneStorageLocation(string elementCode, out string storageLocationForLogisticCarriers)
        {
            // Set first so that every early return leaves the out value null.
            storageLocationForLogisticCarriers = null;
            using (TordeniaOseCompany company = GetCompany())
            {
                // A missing company record counts as the setting being off.
                if (company == null || !company.LogisticCarriersStoredOnOneStorageLocation)
                {
                    return false;
                }
            }

            // Reached only when the company flag is on, and the company object is already disposed
            // by this point.
            TordeniaOseWarehouseProvider warehouseProvider = new TordeniaOseWarehouseProvider(Connection);
            string warehouseCode = warehouseProvider.GetWarehouseOfElement(elementCode);
            // When no warehouse is found, the location stays null and the method returns false.
            if (warehouseCode != null)
            {
                storageLocationForLogisticCarriers = warehouseProvider.GetStorageLocationForLogisticCarriersForLocation(warehouseCode);
            }

            // An empty string counts as no location. For example, a blank carrier location gives
            // false with "" as the out value.
            return !string.IsNullOrEmpty(storageLocationForLogisticCarriers);
        }
    }
}
