using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the counting and locking state of the storage locations.
    /// </summary>
    public class TordeniaOseStorageLocationGeneralProvider : TordeniaUserTableMasterDataProvider<TordeniaOseStorageLocationGeneral>
    {
        public TordeniaOseStorageLocationGeneralProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// True when someone holds the location locked; an unknown location is not locked.
        /// </summary>
        public bool IsLocationLocked(string locationCode)
        {
            using (TordeniaOseStorageLocationGeneral location = GetBO(locationCode))
            {
                return location?.LockedBy != null;
            }
        }

        /// <summary>
        /// Locks the location for the user of the connection.
        /// </summary>
        public void LockLocation(string locationCode)
        {
            SetLockedBy(locationCode, Connection.InternalKeySboUser);
        }

        public void UnlockLocation(string locationCode)
        {
            SetLockedBy(locationCode, null);
        }

        private void SetLockedBy(string locationCode, int? lockedBy)
        {
            using (TordeniaOseStorageLocationGeneral location = GetBO(locationCode))
            {
                location.LockedBy = lockedBy;
                UpdateBO(location);
            }
        }
    }
}
