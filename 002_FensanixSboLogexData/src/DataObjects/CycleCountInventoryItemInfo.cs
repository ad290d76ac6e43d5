/*
 * Carries one counted stock record between the steps of a cycle count; there are no mapping
 * attributes and no logic, so every property holds exactly what a caller set.
 */
namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// One counted stock record of a location: the item, its batch data, the stock found and the stock known.
    /// </summary>
    public class CycleCountInventoryItemInfo
    {
        public string LocationCode { get; set; }
        public string ItemCode { get; set; }
        public string ItemDescription { get; set; }
        public TordeniaItemInfo ItemInfo { get; set; }
        public int? ItemTransactionalInfoKey { get; set; }
        public string BatchNumber { get; set; }
        public string SecondBatchNumber { get; set; }
        public DateTime? BestBeforeDate { get; set; }
        public int? LogisticUnitIdentKey { get; set; }
        public string SSCC { get; set; }
        public string QualityStatusCode { get; set; }
        /// <summary>
        /// CurrentStock and Difference are plain doubles and read 0 when unset, while
        /// CurrentStockUom2 is nullable and reads null.
        /// </summary>
        public double CurrentStock { get; set; }
        public double? CurrentStockUom2 { get; set; }
        public double Difference { get; set; }
        public string Uom { get; set; }
        public string Uom2 { get; set; }
        public ReasonInfo ReasonInfo { get; set; }
        /// <summary>
        /// Both collections start as null, not empty, until a caller assigns them.
        /// </summary>
        public Collection<string> ListOfSerialNumbers { get; set; }
        public Collection<ItemTransactionalPackagingTypeInfo> ListOfPackagingTypes { get; set; }
        public int? OriginalRegistrationKey { get; set; }
        public string BeasItemVersion { get; set; }
    }
}
