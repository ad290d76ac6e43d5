namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// Whether an interface file comes in or goes out.
    /// </summary>
    public enum TordeniaInterfaceMonitorDirection
    {
        Import
    }
}
