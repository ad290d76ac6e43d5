namespace Fensanix.Sbo.Logex.Data.BusinessObjects.BeasIntegration
{
    /// <summary>
    /// Tells the production system the outcome of a pick list proposal for a work order line.
    /// </summary>
    public class BeasProtocolMessage : BeasMessage
    {
        public int DocEntry { get; set; }
        public int LineNumber { get; set; }
        public string ItemCode { get; set; }
        public int Prior { get; set; }
        public string BinCode { get; set; }
        public double? Quantity { get; set; }
        public string RFID { get; set; }
        public string Info { get; set; }
    }
}
