namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The reply sent back to an external integration.
    /// </summary>
    [DataContract]
    public class ExternalIntegrationReply : ExternalMessageBase
    {
        /// <summary>
        /// Status gives the outcome of the request. ErrorMessage is meant to be filled only when
        /// the request did not succeed.
        /// </summary>
        [DataMember] public ExternalReplyResultTypes Status;
        [DataMember] public string ErrorMessage;
    }
}
