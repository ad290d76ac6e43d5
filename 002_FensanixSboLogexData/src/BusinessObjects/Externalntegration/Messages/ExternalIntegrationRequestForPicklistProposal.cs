/*
 * Same shape as the picklist request: a non-nullable DocEntry that arrives as 0 when omitted, and
 * an ArchiveUse left null.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration.Messages
{
    using System.Runtime.Serialization;
    using Fensanix.Foundation.Data.Sbo.Utilities;

    [DataContract]
    public class ExternalIntegrationRequestForPicklistProposal : ExternalMessageBase
    {
        [DataMember] public ArchiveUse? ArchiveUse;
        [DataMember] public int DocEntry;
    }
}
