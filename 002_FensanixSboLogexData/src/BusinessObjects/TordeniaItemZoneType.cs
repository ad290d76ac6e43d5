namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A zone type an item may be stored in.
    /// </summary>
    [SboObjectType("TORDENIA_ITZT")]
    [SboTableDefinition("TORDENIA_ITZT")]
    public class TordeniaItemZoneType : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition(nameof(ZoneTypeCode))]
        public string ZoneTypeCode { get; set; }
    }
}
