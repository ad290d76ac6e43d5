/*
 * Carries picklist proposal manager filters: a document type option from
 * PicklistProposalManagerController, customer and item code ranges as From/To string pairs, one
 * SBO warehouse, item groups and an optional upper due date; omitted members arrive null.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration.Messages
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Generators;

    [DataContract]
    public class ExternalIntegrationRequestForPicklistProposalManager : ExternalMessageBase
    {
        [DataMember] public Generators.PicklistProposalManagerController.PicklistProposalManagerOptions DocumentType;
        [DataMember] public string CustomerFrom;
        [DataMember] public string CustomerTo;
        [DataMember] public string SboWarehouse;
        [DataMember] public string ItemCodeFrom;
        [DataMember] public string ItemCodeTo;
        [DataMember] public List<Int32> ItemGroups;
        [DataMember] public DateTime? DueDateTo;
    }
}
