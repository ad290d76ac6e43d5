namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// Settings of a warehouse of the add-on and the ERP warehouse it belongs to.
    /// </summary>
    public class TordeniaOseWarehouseInfo
    {
        public string TordeniaWarehouseCode { get; set; }
        public string SboWarehouseCode { get; set; }
        public string StorageLocationCodeLostAndFound { get; set; }
        public string StorageLocationCodeLogisticCarriers { get; set; }
        public string StorageLocationCodeReturnableItems { get; set; }
        public bool UseLocationSuggestions { get; set; }
    }
}
