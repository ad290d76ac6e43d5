namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// The outcome for one work order line of a production-integration request.
    /// </summary>
    public class BeasRequestResultLine
    {
        public int BeasDocEntry { get; set; }
        public int BeasLineNumber { get; set; }
        public string ItemCode { get; set; }
        public double? Quantity { get; set; }
        public int? LUID { get; set; }
        public string ResultInfo { get; set; }
    }
}
