namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// A line of a receipt from production; such a line may consume a weigh order line.
    /// </summary>
    public interface ITordeniaProductionReceiptLine
    {
    }
}
