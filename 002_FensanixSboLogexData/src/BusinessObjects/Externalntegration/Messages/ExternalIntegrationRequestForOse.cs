/*
 * Carries one storage location string on top of the shared window handle and message type.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration.Messages
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ExternalIntegrationRequestForOse : ExternalMessageBase
    {
        [DataMember] public string StorageLocation;
    }
}
