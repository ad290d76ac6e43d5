namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System;

    /// <summary>
    /// Received stock of a purchase order line (BaseEntry, BaseLine) on a logistic unit.
    /// </summary>
    public class LogisticUnitGoodsReceiptLine
    {
        public int BaseEntry { get; set; }
        public int BaseLine { get; set; }
        public string ItemCode { get; set; }
        public double Quantity { get; set; }
        public string BatchNumber { get; set; }
        public DateTime? BestBeforeDate { get; set; }
    }
}
