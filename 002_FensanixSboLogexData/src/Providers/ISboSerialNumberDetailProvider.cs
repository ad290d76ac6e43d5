namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Reads the ERP's details of serial numbers.
    /// </summary>
    public interface ISboSerialNumberDetailProvider
    {
    }
}
