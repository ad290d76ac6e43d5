namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A line of a sales order of the ERP.
    /// </summary>
    [SboTableDefinition("RDR1")]
    public class TordeniaSalesOrderLine : TordeniaDocumentLine
    {
        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition("WhsCode")]
        public string WarehouseCode { get; set; }
    }
}
