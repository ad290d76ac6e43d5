namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// Processing status of an interface file.
    /// </summary>
    public enum TordeniaInterfaceMonitorStatus
    {
        New,
        Processed,
        Error
    }
}
