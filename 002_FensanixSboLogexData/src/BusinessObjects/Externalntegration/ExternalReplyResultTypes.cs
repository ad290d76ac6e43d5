namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration
{
    /// <summary>
    /// The outcome a reply of the external integration reports.
    /// </summary>
    public enum ExternalReplyResultTypes
    {
    }
}
