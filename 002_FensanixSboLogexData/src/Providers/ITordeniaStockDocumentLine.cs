namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// A line of an ERP document that books stock in or out, with the add-on's stock details.
    /// </summary>
    public interface ITordeniaStockDocumentLine
    {
        string ItemCode { get; set; }

        double? QuantityUom2 { get; set; }

        string WarehouseCode { get; set; }

        string StorageLocationCode { get; set; }

        int? LogisticUnitIdentKey { get; set; }

        int? ItemTransactionalInfoKey { get; set; }

        string QualityStatusCode { get; set; }

        string ReasonCode { get; set; }

        string ReasonFreeText { get; set; }
    }
}
