namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// The quality status an item gets when it is received from a business partner.
    /// </summary>
    [SboObjectType("TORDENIA_IBQS")]
    [SboTableDefinition("TORDENIA_IBQS")]
    public class TordeniaItemBusinessPartnerQualityStatus : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition(nameof(CardCode))]
        public string CardCode { get; set; }

        [SboColumnDefinition(nameof(QualityStatusCode))]
        public string QualityStatusCode { get; set; }
    }
}
