namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// A packaging type defined on an item and the quantity it holds.
    /// </summary>
    public class TordeniaItemPackagingTypeInfo
    {
        public string ItemCode { get; set; }
        public string PackagingTypeCode { get; set; }
        public double Quantity { get; set; }

        /// <summary>
        /// The same packaging as it is recorded for a counted batch.
        /// </summary>
        public ItemTransactionalPackagingTypeInfo GetItemTransactionalPackagingTypeInfo()
        {
            return new ItemTransactionalPackagingTypeInfo { ItemCode = ItemCode, PackagingTypeCode = PackagingTypeCode, Quantity = Quantity };
        }
    }
}
