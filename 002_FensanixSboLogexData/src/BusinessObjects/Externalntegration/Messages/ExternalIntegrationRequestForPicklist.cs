/*
 * Carries a DocEntry and an optional ArchiveUse; DocEntry is not nullable, so when omitted it
 * arrives as 0.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration.Messages
{
    using System.Runtime.Serialization;
    using Fensanix.Foundation.Data.Sbo.Utilities;

    [DataContract]
    public class ExternalIntegrationRequestForPicklist : ExternalMessageBase
    {
        [DataMember] public ArchiveUse? ArchiveUse;
        [DataMember] public int DocEntry;
    }
}
