using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the warehouse automation locations: each has an input location, an input
    /// location for boxes and an output location.
    /// </summary>
    public class TordeniaOseWarehouseAutomationProvider : TordeniaUserTableMasterDataProvider<TordeniaOseWarehouseAutomation>
    {
        private static readonly ConcurrentDictionary<string, Collection<string>> s_inputLocations = new ConcurrentDictionary<string, Collection<string>>();

        public TordeniaOseWarehouseAutomationProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        public Collection<string> GetAllWALocations()
        {
            return ProviderCommands.ReadStrings(Connection, "SELECT \"Code\" FROM \"TORDENIA_OSWA\"");
        }

        public TordeniaOseWarehouseAutomation GetWALocationInfo(string warehouseAutomationCode)
        {
            return GetBO(warehouseAutomationCode);
        }

        /// <summary>
        /// The input locations (with and without box) of all automation locations; with
        /// <paramref name="useCache"/> the list the company read last is reused.
        /// </summary>
        public Collection<string> GetAllInputLocationsForWA(bool useCache = true)
        {
            Collection<string> inputLocations;
            string company = Connection.ConnectionStringObject.CompanyDB;
            if (!useCache || !s_inputLocations.TryGetValue(company, out inputLocations))
            {
                inputLocations = ProviderCommands.ReadStrings(Connection, "SELECT \"InputCode\" FROM \"TORDENIA_OSWA\" WHERE \"InputCode\" IS NOT NULL UNION SELECT \"InputWithBoxCode\" FROM \"TORDENIA_OSWA\" WHERE \"InputWithBoxCode\" IS NOT NULL");
                s_inputLocations[company] = inputLocations;
            }

            return inputLocations;
        }

        /// <summary>
        /// The automation location that has the given location as input or output; null if none.
        /// </summary>
        public string GetWAFromLocationAsString(string locationCode)
        {
            object code = ProviderCommands.Scalar(Connection, "SELECT MIN(\"Code\") FROM \"TORDENIA_OSWA\" WHERE \"InputCode\" = @p0 OR \"InputWithBoxCode\" = @p0 OR \"OutputCode\" = @p0", locationCode);
            return code == null ? null : Convert.ToString(code);
        }
    }
}
