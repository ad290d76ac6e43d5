/*
 * Declares how storage locations are suggested for goods going to a warehouse. With Connection
 * set, an implementation returns the suggested locations for a request type, and through out
 * values it reports whether suggestions are in use and a dictionary of location infos.
 */
namespace Fensanix.Sbo.Logex.Data.Generators.LocationController
{
    using System;
    using System.Collections.ObjectModel;
    using Foundation.Collections;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;
    using DataObjects;

    /// <summary>
    /// Suggests the storage locations to move goods to.
    /// </summary>
    public interface ILocationController
    {
        TordeniaDbConnection Connection { get; set; }

        Collection<LocationInfo> GetSuggestedLocations(TordeniaDictionary<String, TordeniaParameterValue> parameters, LocationRequestType locationRequestType, LocationSuggestionRequest request, String destinationTordeniaWhsCode, out Boolean usingSuggestions, out TordeniaDictionary<String, LocationInfo> listOfLocationInfosAsDictionary);
    }
}
