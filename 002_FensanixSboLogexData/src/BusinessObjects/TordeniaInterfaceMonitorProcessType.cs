namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// Outcome of one processing attempt of an interface file.
    /// </summary>
    public enum TordeniaInterfaceMonitorProcessType
    {
        Processed,
        Error
    }
}
