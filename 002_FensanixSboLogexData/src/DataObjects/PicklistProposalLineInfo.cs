namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// New quantities for a pick list proposal line.
    /// </summary>
    public class PicklistProposalLineInfo
    {
        public int InternalKey { get; set; }
        public double Quantity { get; set; }
        public double? QuantityUom2 { get; set; }
    }
}
