namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// A packaging type of an item's batch and the quantity it holds.
    /// </summary>
    public class ItemTransactionalPackagingTypeInfo
    {
        public string ItemCode { get; set; }
        public string PackagingTypeCode { get; set; }
        public double Quantity { get; set; }
    }
}
