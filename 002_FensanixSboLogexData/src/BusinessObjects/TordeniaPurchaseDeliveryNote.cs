namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A purchase delivery note of the ERP: goods received from a supplier.
    /// </summary>
    [SboObjectType("20")]
    [SboTableDefinition("OPDN")]
    public class TordeniaPurchaseDeliveryNote : TordeniaDocument<TordeniaPurchaseDeliveryNoteLine>
    {
        [SboColumnDefinition(nameof(CardCode))]
        public string CardCode { get; set; }

        [SboColumnDefinition(nameof(NumAtCard))]
        public string NumAtCard { get; set; }
    }
}
