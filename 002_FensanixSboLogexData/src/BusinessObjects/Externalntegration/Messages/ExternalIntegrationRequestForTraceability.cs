/*
 * Carries traceability filters: item, barcode, serial and batch values, a production line, an
 * optional date range, item groups and warehouses, plus IsBackwards, which arrives false when
 * omitted; omitted strings, lists and dates arrive null.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Externalntegration.Messages
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ExternalIntegrationRequestForTraceability : ExternalMessageBase
    {
        [DataMember] public string ItemCode;
        [DataMember] public string Barcode;
        [DataMember] public string SerialNumber;
        [DataMember] public string BatchNumber;
        [DataMember] public string BatchNumber2;
        [DataMember] public string ProductionLineCode;
        [DataMember] public DateTime? DateFrom;
        [DataMember] public DateTime? DateTo;
        [DataMember] public bool IsBackwards;
        [DataMember] public List<int> ItemGroups;
        [DataMember] public List<string> SboWarehouses;
    }
}
