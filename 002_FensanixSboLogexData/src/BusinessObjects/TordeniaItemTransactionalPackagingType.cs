namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A packaging type of an item's batch and the quantity it holds.
    /// </summary>
    [SboObjectType("TORDENIA_ITPT")]
    [SboTableDefinition("TORDENIA_ITPT")]
    public class TordeniaItemTransactionalPackagingType : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(ItriKey))]
        public int ItriKey { get; set; }

        [SboColumnDefinition(nameof(PackagingTypeCode))]
        public string PackagingTypeCode { get; set; }

        [SboColumnDefinition(nameof(Quantity))]
        public double Quantity { get; set; }

        /// <summary>
        /// This packaging as counted for itemCode.
        /// </summary>
        public DataObjects.ItemTransactionalPackagingTypeInfo GetItemTransactionalPackagingTypeInfo(string itemCode)
        {
            return new DataObjects.ItemTransactionalPackagingTypeInfo { ItemCode = itemCode, PackagingTypeCode = PackagingTypeCode, Quantity = Quantity };
        }
    }
}
