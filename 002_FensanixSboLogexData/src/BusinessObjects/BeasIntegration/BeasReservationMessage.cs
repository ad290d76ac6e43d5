namespace Fensanix.Sbo.Logex.Data.BusinessObjects.BeasIntegration
{
    /// <summary>
    /// Tells the production system that material reserved for a work order line was moved.
    /// </summary>
    public class BeasReservationMessage : BeasMessage
    {
        public string LinkType { get; set; }
        public int? LinkDocEntry { get; set; }
        public int? LinkLineNumber { get; set; }
        public string BaseType { get; set; }
        public int BaseDocEntry { get; set; }
        public int BaseLineNumber { get; set; }
        public int? BaseLineNumber2 { get; set; }
        public string ItemCode { get; set; }
        public string DistNumber { get; set; }
        public double Quantity { get; set; }
        public string WhsCode { get; set; }
        public string BinCode { get; set; }
        public string RFID { get; set; }
    }
}
