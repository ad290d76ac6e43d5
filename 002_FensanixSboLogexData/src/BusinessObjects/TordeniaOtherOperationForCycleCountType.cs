namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// The operation other than a count that marks a location counted.
    /// </summary>
    public enum TordeniaOtherOperationForCycleCountType
    {
    }
}
