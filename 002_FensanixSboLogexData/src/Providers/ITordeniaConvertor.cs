namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Converts a value stored as text (a configuration value) to its typed value.
    /// </summary>
    public interface ITordeniaConvertor
    {
        object ConvertStringToObject(string value);
    }
}
