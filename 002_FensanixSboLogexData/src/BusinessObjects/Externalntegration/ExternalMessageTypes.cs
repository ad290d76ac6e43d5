namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration
{
    /// <summary>
    /// The kind of a message exchanged with the external integration.
    /// </summary>
    public enum ExternalMessageTypes
    {
    }
}
