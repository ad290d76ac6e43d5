/*
 * Holds the inventory report's filter and grouping settings as plain properties, with no checks or
 * defaults of its own.
 */
namespace Fensanix.Sbo.Logex.Data.SearchParams
{
    /// <summary>
    /// The filter and grouping of the inventory report.
    /// </summary>
    public class InventoryReportParams
    {
        public string ItemCodeFrom { get; set; }
        public string StorageLocationFrom { get; set; }
        /// <summary>
        /// This key is a string here, as is LUID, whereas GetFreeStockParams types such keys as
        /// int?.
        /// </summary>
        public string ItemTransactionalInfoKey { get; set; }
        public string LUID { get; set; }
        public InventoryReportGroupByParameter GroupBy { get; set; }
        public bool AddIsColumnNull { get; set; }
        public bool IncludePurchaseDeliveryData { get; set; }
    }
}
