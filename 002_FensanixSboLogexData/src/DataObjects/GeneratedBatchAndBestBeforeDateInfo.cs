namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System;

    /// <summary>
    /// Batch numbers and best before date generated for a production or disassembly receipt, with what the user may change.
    /// </summary>
    public class GeneratedBatchAndBestBeforeDateInfo
    {
        public bool HasBatchNumber { get; set; }
        public bool HasBatchNumber2 { get; set; }
        public bool HasBestBeforeDate { get; set; }
        public string BatchNumber { get; set; }
        public string BatchNumber2 { get; set; }
        public DateTime? BestBeforeDate { get; set; }
        public bool IsUserAllowedToChangeBatchNumber { get; set; }
        public bool IsUserAllowedToChangeBatchNumber2 { get; set; }
        public bool IsUserAllowedToChangeBestBeforeDate { get; set; }
        public bool SaveBatchNumberOnProductionOrder { get; set; }
        public bool SaveBatchNumber2OnProductionOrder { get; set; }
        public bool SaveBestBeforeDateOnProductionOrder { get; set; }
        public bool GenerateBBDOnEveryReceipt { get; set; }
    }
}
