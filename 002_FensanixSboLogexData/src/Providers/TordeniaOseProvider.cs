using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Answers questions about the organisation structure as a whole.
    /// </summary>
    public class TordeniaOseProvider : SboProvider
    {
        public TordeniaOseProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// The settings of the warehouse an element (a warehouse, zone, storage location or
        /// production line) belongs to; null when the element has no warehouse.
        /// </summary>
        public TordeniaOseWarehouseInfo GetTordeniaWarehouseInfo(string elementCode)
        {
            string warehouseCode = new TordeniaOseGeneralProvider(Connection).GetWarehouseOfElement(elementCode);
            if (warehouseCode == null)
            {
                return null;
            }

            using (TordeniaOseWarehouse warehouse = new TordeniaOseWarehouseProvider(Connection).GetBO(warehouseCode))
            {
                return warehouse == null ? null : TordeniaOseWarehouseProvider.GetWarehouseInfo(warehouse);
            }
        }
    }
}
