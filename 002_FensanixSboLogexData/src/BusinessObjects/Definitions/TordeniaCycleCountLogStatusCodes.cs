namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions
{
    /// <summary>
    /// Status of a cycle count log.
    /// </summary>
    public enum TordeniaCycleCountLogStatusCodes
    {
    }
}
