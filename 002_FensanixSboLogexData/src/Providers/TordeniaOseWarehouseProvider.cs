using System.Collections.Generic;
using System.Reflection;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.ViewObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the warehouses of the organisation structure (TORDENIA_OSWH) and their
    /// special storage locations.
    /// </summary>
    public class TordeniaOseWarehouseProvider : TordeniaUserTableMasterDataProvider<TordeniaOseWarehouse>
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TordeniaOseWarehouseProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        internal static TordeniaOseWarehouseInfo GetWarehouseInfo(TordeniaOseWarehouse warehouse)
        {
            return new TordeniaOseWarehouseInfo
            {
                TordeniaWarehouseCode = warehouse.Code,
                SboWarehouseCode = warehouse.SboWhsCode,
                StorageLocationCodeLostAndFound = warehouse.StorageLocationCodeLostAndFound,
                StorageLocationCodeLogisticCarriers = warehouse.StorageLocationCodeLogisticCarriers,
                StorageLocationCodeReturnableItems = warehouse.StorageLocationCodeReturnableItems,
                UseLocationSuggestions = warehouse.UseLocationSuggestions
            };
        }

        /// <summary>
        /// The warehouses that are not cancelled, only those whose ERP warehouse the add-on
        /// manages when <paramref name="onlyManagedWarehouses"/> is set, by code or by name.
        /// </summary>
        public TordeniaGetAllOseWarehousesView GetAllOseWarehousesNotCancelled(bool onlyManagedWarehouses, bool orderByCode)
        {
            string sql = "SELECT \"TORDENIA_OSWH\".\"Code\" AS \"Code\", \"TORDENIA_OSWH\".\"Name\" AS \"Name\", \"TORDENIA_OSWH\".\"SboWhsCode\" AS \"SboWhsCode\""
                + " FROM \"TORDENIA_OSWH\" LEFT JOIN \"OWHS\" ON \"OWHS\".\"WhsCode\" = \"TORDENIA_OSWH\".\"SboWhsCode\""
                + " WHERE (\"TORDENIA_OSWH\".\"Canceled\" IS NULL OR \"TORDENIA_OSWH\".\"Canceled\" <> @yes) AND (@onlyManaged = 0 OR \"OWHS\".\"U_TORDENIA_IMBP\" = @yes)"
                + " ORDER BY " + (orderByCode ? "\"TORDENIA_OSWH\".\"Code\"" : "\"TORDENIA_OSWH\".\"Name\"");
            return SboRecordsetHelperCommon.RunQuery<TordeniaGetAllOseWarehousesView>(s_log, sql, Connection, new Dictionary<string, object> { { "@yes", "Y" }, { "@onlyManaged", onlyManagedWarehouses ? 1 : 0 } });
        }

        public string GetWarehouseOfElement(string elementCode)
        {
            return new TordeniaOseGeneralProvider(Connection).GetWarehouseOfElement(elementCode);
        }

        /// <summary>
        /// The ERP warehouse of a warehouse; null for an unknown warehouse.
        /// </summary>
        public string GetSboWarehouseCodeForTordeniaWarehouse(string tordeniaWarehouseCode)
        {
            if (string.IsNullOrEmpty(tordeniaWarehouseCode))
            {
                return null;
            }

            using (TordeniaOseWarehouse warehouse = GetBO(tordeniaWarehouseCode))
            {
                return warehouse?.SboWhsCode;
            }
        }

        /// <summary>
        /// The storage location that holds the logistic carriers of a warehouse.
        /// </summary>
        public string GetStorageLocationForLogisticCarriersForLocation(string tordeniaWarehouseCode)
        {
            using (TordeniaOseWarehouse warehouse = GetBO(tordeniaWarehouseCode))
            {
                return warehouse?.StorageLocationCodeLogisticCarriers;
            }
        }

        /// <summary>
        /// The returnable-items location of the warehouse of an element; the warehouse settings
        /// come back through <paramref name="warehouseInfo"/> (null when the element has no warehouse).
        /// </summary>
        public string GetStorageLocationForReturnableItems(string elementCode, out TordeniaOseWarehouseInfo warehouseInfo)
        {
            warehouseInfo = new TordeniaOseProvider(Connection).GetTordeniaWarehouseInfo(elementCode);
            return warehouseInfo?.StorageLocationCodeReturnableItems;
        }

        /// <summary>
        /// The lost-and-found location of the warehouse of an element. When the element has no
        /// warehouse the settings of the first warehouse are used, so a caller always gets a
        /// lost-and-found location while one warehouse exists.
        /// </summary>
        public string GetStorageLocationForLostAndFound(string elementCode, out TordeniaOseWarehouseInfo warehouseInfo)
        {
            warehouseInfo = new TordeniaOseProvider(Connection).GetTordeniaWarehouseInfo(elementCode);
            if (warehouseInfo == null)
            {
                object firstCode = ProviderCommands.Scalar(Connection, "SELECT MIN(\"Code\") FROM \"TORDENIA_OSWH\"");
                if (firstCode != null)
                {
                    using (TordeniaOseWarehouse warehouse = GetBO(firstCode.ToString()))
                    {
                        warehouseInfo = GetWarehouseInfo(warehouse);
                    }
                }
            }

            return warehouseInfo?.StorageLocationCodeLostAndFound;
        }
    }
}
