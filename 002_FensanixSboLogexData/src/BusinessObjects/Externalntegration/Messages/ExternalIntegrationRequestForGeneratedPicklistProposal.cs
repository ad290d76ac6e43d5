/*
 * Carries lists of picklist proposal and picklist numbers, an overview flag and an optional
 * ArchiveUse; members are optional to the serializer, so omitted lists arrive null.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration.Messages
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Fensanix.Foundation.Data.Sbo.Utilities;

    [DataContract]
    public class ExternalIntegrationRequestForGeneratedPicklistProposal : ExternalMessageBase
    {
        [DataMember] public bool IsForOverview;
        [DataMember] public ArchiveUse? ArchiveUse;
        [DataMember] public List<int> PicklistProposals;
        [DataMember] public List<int> Picklists;
    }
}
