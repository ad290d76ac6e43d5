/*
 * Carries a single nullable Key, which arrives null when the sender omits it.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration.Messages
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ExternalIntegrationRequestWithKey : ExternalMessageBase
    {
        [DataMember] public int? Key;
    }
}
