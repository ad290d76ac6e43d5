namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A weigh order: the quantities of a base document to weigh.
    /// </summary>
    [SboObjectType("TORDENIA_WOHE")]
    [SboTableDefinition("TORDENIA_WOHE")]
    public class TordeniaWeighOrder : TordeniaDocument<TordeniaWeighOrderLine>
    {
        [SboColumnDefinition(nameof(BaseEntry))]
        public int? BaseEntry { get; set; }
    }
}
