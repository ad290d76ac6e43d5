/*
 * Shared fields of every external message; only fields marked [DataMember] are serialized.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ExternalMessageBase
    {
        [DataMember] public int WindowHandle;
        [DataMember] public ExternalMessageTypes MessageType;
    }
}
