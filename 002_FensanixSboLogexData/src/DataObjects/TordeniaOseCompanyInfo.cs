/*
 * Holds company-wide defaults as plain settable values: quality status codes for reception and for
 * logistic carriers, a pick list flag and a license server address.
 */
namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// Company-wide settings of the add-on.
    /// </summary>
    public class TordeniaOseCompanyInfo
    {
        public string DefaultReleasedQualityStatusCodeReception { get; set; }
        public string DefaultQuarantinedQualityStatusCodeReception { get; set; }
        public string QualityStatusCodeForLogisticCarriers { get; set; }
        public bool AllowPickListProposalExceedOrderedQuantity { get; set; }
        public string SboLicenseServerAddress { get; set; }
    }
}
