// Stand-in for the maker's framework (Fensanix.Foundation): the queue of notifications for other systems.
using System;
using Fensanix.Foundation.Data.Sbo.Attributes;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    public enum TordeniaNotificationQueueAction
    {
        ExportXml,
    }

    /// <summary>The system the notification is for (WA: warehouse automation).</summary>
    public enum TordeniaNotificationQueueSource
    {
        WA,
    }

    /// <summary>One queued notification: what to do with which object, for which system.</summary>
    [SboObjectType("TORDENIA_NOQU")]
    [SboTableDefinition("TORDENIA_NOQU")]
    public class TordeniaNotificationQueue : TordeniaDataInternalKey
    {
        [SboColumnDefinition("Action")]
        public TordeniaNotificationQueueAction Action { get; set; }

        [SboColumnDefinition("ObjType")]
        public string ObjType { get; set; }

        [SboColumnDefinition("ObjKey")]
        public string ObjKey { get; set; }

        [SboColumnDefinition("Source")]
        public TordeniaNotificationQueueSource Source { get; set; }

        [SboColumnDefinition("Info")]
        public string Info { get; set; }

        [SboColumnDefinition("CreateDate")]
        public DateTime CreateDate { get; set; }
    }
}
