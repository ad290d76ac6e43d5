namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// Whether serial numbers must be entered for a transfer.
    /// </summary>
    public enum EnterSerialNumbers
    {
        DoNotEnter
    }
}
