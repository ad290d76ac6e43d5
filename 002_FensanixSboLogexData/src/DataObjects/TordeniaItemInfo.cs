/*
 * Collects an item's settings in one object with no logic: units and their decimals, what the item
 * is tracked by, how it is picked, and its storage and reception defaults.
 */
namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System.Collections.ObjectModel;
    using Foundation.Collections;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// What the add-on needs to know of an item: its units, how it is tracked and where it is stored.
    /// </summary>
    public class TordeniaItemInfo
    {
        public string ItemCode { get; set; }
        public string Description { get; set; }
        public string InventoryUom { get; set; }
        public string Uom2 { get; set; }
        /// <summary>
        /// UomDecimals and Uom2Decimals are separate ints and both read 0 unless set.
        /// </summary>
        public int UomDecimals { get; set; }
        public bool IsInventoryItem { get; set; }
        public bool IsLogisticCarrier { get; set; }
        public bool IsCatchWeightItem { get; set; }
        /// <summary>
        /// The only nullable flag, so it can be true, false or unknown; every other bool here reads
        /// false when unset.
        /// </summary>
        public bool? IsReturnableItem { get; set; }
        public bool HasBatchnumber { get; set; }
        public bool HasSecondBatchNumber { get; set; }
        public bool HasBestBeforeDate { get; set; }
        public bool HasSerialNumber { get; set; }
        public bool HasSAPSerialNumber { get; set; }
        public bool TrackLocationSerialNumber { get; set; }
        public string SerialNumberFormat { get; set; }
        public SboItemManageMethod ManageMethod { get; set; }
        public double BulkPickQuantity { get; set; }
        public bool AddNonInventoryItemOnPickList { get; set; }
        public string ItemStorageLocationType { get; set; }
        public string ReleasedQualityStatusCodeReception { get; set; }
        public string QuarantinedQualityStatusCodeReception { get; set; }
        /// <summary>
        /// Maps a string key to a string value and, like ListOfPackagingTypes, stays null until
        /// assigned.
        /// </summary>
        public TordeniaDictionary<string, string> DefaultWarehouseLocationOrZone { get; set; }
        public Collection<TordeniaItemPackagingTypeInfo> ListOfPackagingTypes { get; set; }
        public int Uom2Decimals { get; set; }
        public double AverageWeightUom2 { get; set; }
        /// <summary>
        /// Held as a percentage, the same kind of value WeightForCatchWeightIsNotWithinTolerance
        /// puts into its message.
        /// </summary>
        public double CatchWeightWeightTolerancePercentage { get; set; }
    }
}
