/*
 * Maps TORDENIA_OSCO, the record of company-wide settings, onto properties through column
 * attributes on a TordeniaUserTableMasterData base.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Company-wide settings of the add-on.
    /// </summary>
    [SboObjectType("TORDENIA_OSCO")]
    [SboTableDefinition("TORDENIA_OSCO")]
    public class TordeniaOseCompany : TordeniaUserTableMasterData
    {
        /// <summary>
        /// Reception has two default quality status codes, one for released stock and one for
        /// quarantined stock.
        /// </summary>
        [SboColumnDefinition(nameof(DefaultReleasedQualityStatusCodeReception))]
        public string DefaultReleasedQualityStatusCodeReception { get; set; }

        [SboColumnDefinition(nameof(DefaultQuarantinedQualityStatusCodeReception))]
        public string DefaultQuarantinedQualityStatusCodeReception { get; set; }

        [SboColumnDefinition(nameof(QualityStatusCodeForLogisticCarriers))]
        public string QualityStatusCodeForLogisticCarriers { get; set; }

        /// <summary>
        /// Logistic carriers have their own quality status code and a flag for keeping them on one
        /// storage location.
        /// </summary>
        [SboColumnDefinition(nameof(LogisticCarriersStoredOnOneStorageLocation))]
        public bool LogisticCarriersStoredOnOneStorageLocation { get; set; }

        /// <summary>
        /// A boolean setting that concerns pick list proposal quantities.
        /// </summary>
        [SboColumnDefinition(nameof(AllowPickListProposalExceedOrderedQuantity))]
        public bool AllowPickListProposalExceedOrderedQuantity { get; set; }

        [SboColumnDefinition(nameof(SboLicenseServerAddress))]
        public string SboLicenseServerAddress { get; set; }

        /// <summary>
        /// The property is named DefaultQualityStatusCodeCycleCounting, but its column is the
        /// shorter DefaultQSCodeCycleCounting.
        /// </summary>
        [SboColumnDefinition("DefaultQSCodeCycleCounting")]
        public string DefaultQualityStatusCodeCycleCounting { get; set; }
    }
}
