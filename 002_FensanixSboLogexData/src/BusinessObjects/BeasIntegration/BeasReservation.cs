namespace Fensanix.Sbo.Logex.Data.BusinessObjects.BeasIntegration
{
    /// <summary>
    /// Stock locked for a production work order line or a sales order line, as the production system sees it.
    /// </summary>
    public class BeasReservation
    {
        public int InternalKey { get; set; }
        public string CreatedBy { get; set; }
        public string InvLockLevel { get; set; }
        public string BaseType { get; set; }
        public int BaseEntry { get; set; }
        public int BaseLine { get; set; }
        public int? BaseLine2 { get; set; }
        public string LinkType { get; set; }
        public int? LinkDocEntry { get; set; }
        public int? LinkLineNum { get; set; }
        public string ItemCode { get; set; }
        public int? ItemTransactionalInfoKey { get; set; }
        public string BatchNumber { get; set; }
        public string DistNumber { get; set; }
        public double Quantity { get; set; }
        public string TordeniaWhsCode { get; set; }
        public string SboWhsCode { get; set; }
        public string StorLocCode { get; set; }
        public int? LogUnitIdentKey { get; set; }
    }
}
