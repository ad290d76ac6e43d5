/*
 * Reads storage locations of the organisation structure and answers three questions: which quality
 * status stock gets on a location, which locations are active pick locations, and whether stock
 * may be put on a location. The storage checks all come down to IsActiveStorageLocation, which
 * loads the location and applies the existence-and-active rule of
 * CanItemBeStoredOnStorageLocation.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.Common;

using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the storage locations of the organisation structure (TORDENIA_OSSL).
    /// </summary>
    public class TordeniaOseStorageLocationProvider : TordeniaUserTableMasterDataProvider<TordeniaOseStorageLocation>
    {
        public TordeniaOseStorageLocationProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        public TordeniaOseStorageLocation GetOseStorageLocationByCode(string locationCode)
        {
            return GetBO(locationCode);
        }

        /// <summary>
        /// The quality status that stock gets on the location: the location's own one, or the
        /// given one when the location sets none.
        /// </summary>
        public string GetQualityStatusForLocation(string locationCode, string defaultQualityStatusCode)
        {
            // The default applies when the result is null or converts to an empty string. A
            // database NULL converts to an empty string too, so a NULL status falls back in the
            // same way as an empty one.
            object qualityStatusCode = ProviderCommands.Scalar(Connection, "SELECT \"QualityStatusCode\" FROM \"TORDENIA_OSSL\" WHERE \"Code\" = @p0", locationCode);
            return qualityStatusCode == null || Convert.ToString(qualityStatusCode) == string.Empty ? defaultQualityStatusCode : Convert.ToString(qualityStatusCode);
        }

        /// <summary>
        /// The locations that set their own quality status, with that status.
        /// </summary>
        public TordeniaDictionary<string, string> GetQualityStatusForLocationList()
        {
            TordeniaDictionary<string, string> result = new TordeniaDictionary<string, string>();
            // The filter mirrors the fallback rule above: only locations whose status is neither
            // NULL nor empty are listed, so a missing key means the caller's default applies.
            using (DbDataReader reader = ProviderCommands.Create(Connection, "SELECT \"Code\", \"QualityStatusCode\" FROM \"TORDENIA_OSSL\" WHERE \"QualityStatusCode\" IS NOT NULL AND \"QualityStatusCode\" <> ''").ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(Convert.ToString(reader[0]), Convert.ToString(reader[1]));
                }
            }

            return result;
        }

        public Collection<string> GetActivePickLocationsAsCollection()
        {
            // The single parameter @p0 is used in both conditions, so both flags must be "Y".
            return ProviderCommands.ReadStrings(Connection, "SELECT \"Code\" FROM \"TORDENIA_OSSL\" WHERE \"IsActive\" = @p0 AND \"IsPickLocation\" = @p0", "Y");
        }

        /// <summary>
        /// Items can be stored on an existing, active storage location.
        /// </summary>
        public bool CanItemBeStoredOnStorageLocation(TordeniaOseStorageLocation storageLocation, string itemCode, TordeniaStorageLocationCanItemBeStoredInfo info)
        {
            // The item code and info are not consulted, so the answer is the same for every item:
            // false for a missing location, otherwise the location's active flag.
            return storageLocation != null && storageLocation.IsActive;
        }

        public bool CanItemsBeStoredOnStorageLocation(string locationCode, TordeniaDictionary<string, TordeniaStorageLocationCanItemBeStoredInfo> itemsToStore)
        {
            return IsActiveStorageLocation(locationCode);
        }

        public bool CanItemsBeStoredOnStorageLocation(string locationCode, Collection<MoveItemInfo> itemsToStore)
        {
            return IsActiveStorageLocation(locationCode);
        }

        private bool IsActiveStorageLocation(string locationCode)
        {
            // The using block disposes the loaded location after the check. If GetBO returns null,
            // the block still completes and the check returns false.
            using (TordeniaOseStorageLocation storageLocation = GetBO(locationCode))
            {
                return CanItemBeStoredOnStorageLocation(storageLocation, null, null);
            }
        }
    }
}
