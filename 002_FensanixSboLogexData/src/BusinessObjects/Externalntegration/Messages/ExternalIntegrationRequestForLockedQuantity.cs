/*
 * Carries an item code, an object type and a nullable DocEntry; an omitted DocEntry arrives as
 * null rather than zero.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration.Messages
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ExternalIntegrationRequestForLockedQuantity : ExternalMessageBase
    {
        [DataMember] public string ItemCode;
        [DataMember] public int? DocEntry;
        [DataMember] public string ObjectType;
    }
}
