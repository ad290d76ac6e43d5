namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// The shelf life an item must still have when delivered to a business partner.
    /// </summary>
    [SboObjectType("TORDENIA_SLIB")]
    [SboTableDefinition("TORDENIA_SLIB")]
    public class TordeniaShelfLifeItemBusinessPartner : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition(nameof(CardCode))]
        public string CardCode { get; set; }

        [SboColumnDefinition(nameof(ShelfLifeInDays))]
        public int ShelfLifeInDays { get; set; }
    }
}
