using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    /// <summary>
    /// Counts one stock record.
    /// </summary>
    public class DirectCycleCountStockRecordParams
    {
        public ItemInfoForDirectCycleCountStockRecord ItemToCount { get; set; }
    }

    /// <summary>
    /// Counts one item on one location; every counted line is for ItemCode on LocationCode.
    /// </summary>
    public class DirectCycleCountItemOnLocationParams
    {
        public string ItemCode { get; set; }

        public string LocationCode { get; set; }

        public List<ItemInfoForDirectCycleCountItemOnLocation> ItemsToCount { get; set; }
    }

    /// <summary>
    /// A counted line of an item on a location.
    /// </summary>
    public class ItemInfoForDirectCycleCountItemOnLocation
    {
        public string BatchNumber { get; set; }

        public string SecondBatchNumber { get; set; }

        public DateTime? BestBeforeDate { get; set; }

        public double CurrentStock { get; set; }

        public double? CurrentStockUom2 { get; set; }

        public int? LogisticUnitIdentKey { get; set; }

        public ReasonInfoObject ReasonInfo { get; set; }

        public Collection<string> ListOfSerialNumbers { get; set; }
    }

    /// <summary>
    /// A counted stock record: item, location and quality status besides the counted line.
    /// </summary>
    public class ItemInfoForDirectCycleCountStockRecord : ItemInfoForDirectCycleCountItemOnLocation
    {
        public string ItemCode { get; set; }

        public string LocationCode { get; set; }

        public string QualityStatusCode { get; set; }
    }
}
