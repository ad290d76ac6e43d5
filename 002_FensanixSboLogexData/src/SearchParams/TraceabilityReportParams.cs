namespace Fensanix.Sbo.Logex.Data.SearchParams
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The filter of the traceability report; a filter that is not set is not applied.
    /// </summary>
    public class TraceabilityReportParams
    {
        public string ItemCode { get; set; }
        public string BatchNumber { get; set; }
        public string BatchNumber2 { get; set; }
        public string SerialNumber { get; set; }
        public string Barcode { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTill { get; set; }
        public List<int> ItemGroups { get; set; }
        public List<string> SboWarehouses { get; set; }
        public string ProductionLineCode { get; set; }
    }
}
