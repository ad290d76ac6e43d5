namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// The quantity of an item asked to be stored on a storage location.
    /// </summary>
    public class TordeniaStorageLocationCanItemBeStoredInfo
    {
        public TordeniaStorageLocationCanItemBeStoredInfo(double quantity)
            : this(quantity, null, null)
        {
        }

        public TordeniaStorageLocationCanItemBeStoredInfo(double quantity, double? quantityUom2, int? logisticUnitIdentKey)
        {
            Quantity = quantity;
            QuantityUom2 = quantityUom2;
            LogisticUnitIdentKey = logisticUnitIdentKey;
        }

        public double Quantity { get; set; }
        public double? QuantityUom2 { get; set; }
        public int? LogisticUnitIdentKey { get; set; }
    }
}
