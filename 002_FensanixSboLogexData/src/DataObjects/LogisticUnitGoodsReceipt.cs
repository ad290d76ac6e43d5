namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// A received logistic unit and its lines; without an SSCC a new logistic unit is made.
    /// </summary>
    public class LogisticUnitGoodsReceipt
    {
        public string SSCC { get; set; }
        public Collection<LogisticUnitGoodsReceiptLine> Lines { get; } = new Collection<LogisticUnitGoodsReceiptLine>();
    }
}
