// Stand-in for the maker's framework (Fensanix.Foundation): queues notifications for other systems.
using System;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;

namespace Fensanix.Foundation.Data.Sbo.Providers
{
    public class TordeniaNotificationQueueProvider : TordeniaDataInternalKeyProvider<TordeniaNotificationQueue>
    {
        public TordeniaNotificationQueueProvider(TordeniaDbConnection conn) : base(conn)
        {
        }

        /// <summary>Adds a notification of the object (its type and key) for the source system.</summary>
        public void Enqueue(TordeniaNotificationQueueAction action, string objType, string objKey, TordeniaNotificationQueueSource source, string info)
        {
            using (TordeniaNotificationQueue bo = GetNewBO())
            {
                bo.Action = action;
                bo.ObjType = objType;
                bo.ObjKey = objKey;
                bo.Source = source;
                bo.Info = info;
                bo.CreateDate = DateTime.Now;
                AddBO(bo);
            }
        }
    }
}
