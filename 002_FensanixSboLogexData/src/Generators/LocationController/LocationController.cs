/*
 * Picks and orders destination storage locations for put-away and move requests.
 * GetSuggestedLocations reads controller parameters, checks that the destination warehouse uses
 * suggestions, and then runs several SQL queries built by SboCommands. These cover zone types, an
 * oldest-batch check, fixed locations, a put-away zone check and the main candidate query, whose
 * rows become LocationInfo objects. Three static caches are shared by all instances and refreshed
 * by SetCachedData, which must run before the item loop reads them.
 */
using System;
using System.Collections.ObjectModel;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using static Fensanix.Foundation.SlimScreen.Interfaces.Definitions.KnownDataSets;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;

namespace Fensanix.Sbo.Logex.Data.Generators.LocationController
{
	public class LocationController : SboProvider, ILocationController
	{
		private static readonly ILog s_log = LogProviderCommon.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Location codes that are zones; an item's default location-or-zone value found here is
		/// not treated as a fixed location.
		/// </summary>
		private static Collection<String> s_listOfZones;
		/// <summary>
		/// Quality status codes flagged CanBePutOnPickLocation; the item loop reads it, so
		/// SetCachedData must load it first.
		/// </summary>
		private static Collection<String> s_listOfQualityStatussesAllowedOnPickLocation;
		/// <summary>
		/// Maps a location code to the item codes fixed on it; a location whose rows carry no item
		/// code maps to an empty collection.
		/// </summary>
		private static TordeniaDictionary<String, Collection<String>> s_fixedItems;
		/// <summary>
		/// Time of the last refresh; it starts at type initialization and is moved forward only by
		/// SetQualityStatusAllowedOnPick, so the three caches expire together after two hours.
		/// </summary>
		private static DateTime s_dtCache = DateTime.Now;

		public LocationController()
		{ }

		public LocationController(TordeniaDbConnection conn)
		{
			Connection = conn;
		}

		/// <summary>
		/// Returns null, and also sets the dictionary out value to null, when suggestions are off
		/// through LC-USL or through the destination warehouse. Otherwise it returns candidates
		/// ordered as empty fixed locations, then general locations, then locations in
		/// ListOfUsedLocationCodes, then the move's own source locations. The dictionary is filled
		/// with every accepted location, keyed by code.
		/// </summary>
		public Collection<LocationInfo> GetSuggestedLocations(TordeniaDictionary<String, TordeniaParameterValue> parameters, LocationRequestType locationRequestType, LocationSuggestionRequest request, String destinationTordeniaWhsCode, out Boolean usingSuggestions, out TordeniaDictionary<String, LocationInfo> listOfLocationInfosAsDictionary)
		{
			Collection<LocationInfo> localSortedLocationInfoCollection = null;
			listOfLocationInfosAsDictionary = null;

			// The list is created on the caller's request object, so the exclusion checks below
			// never meet a null list.
			if (request.ListOfExcludedLocationCodes == null)
			{
				request.ListOfExcludedLocationCodes = new Collection<String>();
			}

			// Default sort puts locations with no inventory rows first, then zone sequence with
			// missing values pushed to 999999999, then location sequence (negated when the zone
			// sorts descending), then code.
			String defaultOrderByClause = $"CASE COUNT( \"TORDENIA_INVT\".\"InternalKey\" ) WHEN 0 THEN 0 ELSE 1 END, ISNULL(\"PAZ\".\"Sequence\", 999999999),CASE WHEN \"PAZ\".\"SortPickSequenceDescending\" = 'Y' THEN \"TORDENIA_OSSL\".\"Sequence\" *-1 ELSE \"TORDENIA_OSSL\".\"Sequence\"  END,\"TORDENIA_OSSL\".\"Code\"";
			// HANA has no ISNULL, so the same clause is rebuilt with IFNULL.
			if (Connection.ConnectionStringObject.ServerType == SboServerType.SLHana)
			{
				defaultOrderByClause = $"CASE COUNT( \"TORDENIA_INVT\".\"InternalKey\" ) WHEN 0 THEN 0 ELSE 1 END, IFNULL(\"PAZ\".\"Sequence\", 999999999),CASE WHEN \"PAZ\".\"SortPickSequenceDescending\" = 'Y' THEN \"TORDENIA_OSSL\".\"Sequence\" *-1 ELSE \"TORDENIA_OSSL\".\"Sequence\"  END,\"TORDENIA_OSSL\".\"Code\"";
			}

			usingSuggestions = TordeniaParameterValueProvider.GetParameterValue(parameters, "LC-USL", false);

			// Defaults to true; it is one of the gates for emptyLocationsCanBeSuggested below.
			Boolean forceFirstLocationForLogUnits = TordeniaParameterValueProvider.GetParameterValue(parameters, "LC-ASEFP", true);
			Boolean allowToSuggestPickLocations = false;
			Boolean usedLocationNonAllowedItems = false;
			Boolean forceFirstLocationByParameter = true;
			String orderByClause = null;
			// Moves read the ASPM, FFSLM and OBM parameters, and put-away reads the ASPP, FFSLP
			// and OBPA set. Any other request type keeps pick locations off, leaves forcing on and
			// passes a null order clause.
			switch (locationRequestType)
			{
				case LocationRequestType.AdHocMove:
				case LocationRequestType.AdHocPartialMove:
				case LocationRequestType.MoveOrder:
					allowToSuggestPickLocations = TordeniaParameterValueProvider.GetParameterValue(parameters, "LC-ASPM", false);
					forceFirstLocationByParameter = TordeniaParameterValueProvider.GetParameterValue(parameters, "LC-FFSLM", true);
					orderByClause = TordeniaParameterValueProvider.GetParameterValue(parameters, "LC-OBM", defaultOrderByClause);
					break;
				default:
					{
						if (locationRequestType == LocationRequestType.PutAway)
						{
							allowToSuggestPickLocations = TordeniaParameterValueProvider.GetParameterValue(parameters, "LC-ASPP", false);
							forceFirstLocationByParameter = TordeniaParameterValueProvider.GetParameterValue(parameters, "LC-FFSLP", true);
							orderByClause = TordeniaParameterValueProvider.GetParameterValue(parameters, "LC-OBPA", defaultOrderByClause);
						}
					}
					break;
			}

			if (usingSuggestions)
			{
				var tordeniaOsePrv = new TordeniaOseProvider(Connection);
				TordeniaOseWarehouseInfo warehouseInfo = tordeniaOsePrv.GetTordeniaWarehouseInfo(destinationTordeniaWhsCode);
				usingSuggestions = warehouseInfo.UseLocationSuggestions;
			}

			if (usingSuggestions)
			{
				var tordeniaOseLocationProvider = new TordeniaOseStorageLocationProvider(Connection);
				var tordeniaItemProvider = new TordeniaItemAllConnectionsProvider(Connection);
				var sortedLocationInfoCollectionExceptEmptyLocations = new Collection<LocationInfo>();
				listOfLocationInfosAsDictionary = new TordeniaDictionary<String, LocationInfo>();

				var collectionOfDistinctItemCodesToBeMoved = new Collection<String>();
				var collectionOfDistinctSourceLocationCodes = new Collection<String>();
				var collectionOfLocationCodesWhereItemsFromCurrentTransferCouldBePlaced = new Collection<LocationInfo>();
				var collectionOfDistinctDestinationLogisticUnitKeys = new Collection<int>();

				var destinationLocationsWithAssignedItems = new Collection<String>();
				var sourceLocationsWhereSomeItemsWereTaken = new Collection<LocationInfo>();
				var locationsWhereUnitsWereTaken = new Collection<LocationInfo>();

				var assignedFixedLocations = new Collection<String>();
				var storageLocationTypesOfExactItemsOnTransfer = new Collection<String>();

				// Must run before the loop below, which reads the quality status cache.
				SetCachedData();

				foreach (MoveItemInfo onMoveItem in request.ListOfItemsToMove)
				{
					if (!collectionOfDistinctItemCodesToBeMoved.Contains(onMoveItem.ItemCode))
					{
						collectionOfDistinctItemCodesToBeMoved.Add(onMoveItem.ItemCode);
					}

					if (!collectionOfDistinctSourceLocationCodes.Contains(onMoveItem.SourceLocationCode))
					{
						collectionOfDistinctSourceLocationCodes.Add(onMoveItem.SourceLocationCode);
					}

					// A line without a destination unit uses key -1, which counts as one distinct
					// key alongside real unit keys; the count is passed to the main location
					// query.
					int destinationLogisticUnitKey = onMoveItem.DestinationLogisticUnitIdentKey ?? -1;

					if (!collectionOfDistinctDestinationLogisticUnitKeys.Contains(destinationLogisticUnitKey))
					{
						// For a partial ad hoc move, lines without a destination unit add nothing
						// to the count.
						if (locationRequestType == LocationRequestType.AdHocPartialMove && destinationLogisticUnitKey == -1)
						{
							//skip this
						}
						else
						{
							collectionOfDistinctDestinationLogisticUnitKeys.Add(destinationLogisticUnitKey);
						}
					}

					// A single line whose destination quality status is not allowed on pick
					// locations turns off pick location suggestions and the empty fixed location
					// path for the whole request.
					if (!String.IsNullOrEmpty(onMoveItem.DestinationQualityStatusCode) && !s_listOfQualityStatussesAllowedOnPickLocation.Contains(onMoveItem.DestinationQualityStatusCode))
					{
						usedLocationNonAllowedItems = true;
					}
				}

				TordeniaDictionary<String, TordeniaItemInfo> itemInfoDictionary = tordeniaItemProvider.GetCachedItemInfoInDictionary(collectionOfDistinctItemCodesToBeMoved);

				String exactLogUnitStoraLocTypeCode = null;
				MoveItemInfo singleItemOfExactLogUnit = null;

				// Storage location types are collected only from items that are not logistic
				// carriers.
				foreach (TordeniaItemInfo tordeniaItemInfo in itemInfoDictionary.Values)
				{
					if (!String.IsNullOrEmpty(tordeniaItemInfo.ItemStorageLocationType))
					{
						if (!tordeniaItemInfo.IsLogisticCarrier && !storageLocationTypesOfExactItemsOnTransfer.Contains(tordeniaItemInfo.ItemStorageLocationType))
						{
							storageLocationTypesOfExactItemsOnTransfer.Add(tordeniaItemInfo.ItemStorageLocationType);
						}
					}

					if (!tordeniaItemInfo.IsLogisticCarrier)
					{
						// Keeps the item code while non-carrier codes agree and clears it when a
						// different code follows; for codes A then B it ends null. It holds an
						// item code and is used as a key into itemInfoDictionary.
						if (String.IsNullOrEmpty(exactLogUnitStoraLocTypeCode) || tordeniaItemInfo.ItemCode == exactLogUnitStoraLocTypeCode)
						{
							exactLogUnitStoraLocTypeCode = tordeniaItemInfo.ItemCode;
						}
						else
						{
							exactLogUnitStoraLocTypeCode = null;
						}
					}
				}

				// Holds the request line only when exactly one line is a non-carrier item; a
				// second such line clears it and ends the loop, even if that line repeats the same
				// item code.
				foreach (MoveItemInfo singleMovedItem in request.ListOfItemsToMove)
				{
					if (!itemInfoDictionary[singleMovedItem.ItemCode].IsLogisticCarrier)
					{
						if (singleItemOfExactLogUnit == null)
						{
							singleItemOfExactLogUnit = singleMovedItem;
						}
						else
						{
							singleItemOfExactLogUnit = null;
							break;
						}
					}
				}

				String allowedZoneTypeCodesForItem = SboCommands.GetZoneTypesForItems(collectionOfDistinctItemCodesToBeMoved, Connection.DbTool);

				Collection<String> collectionOfZoneTypes = new Collection<String>();
				using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, allowedZoneTypeCodesForItem, Connection))
				{
					while (!rst.EoF)
					{
						collectionOfZoneTypes.Add(rst.GetTypedValue<String>("ZoneTypeCode"));
						rst.MoveNext();
					}
				}

				Boolean emptyLocationsCanBeSuggested = false;
				// Empty fixed locations may be suggested only when ASEFP is on, both single-item
				// checks above held, and no quality status blocks pick locations.
				if (forceFirstLocationForLogUnits && !String.IsNullOrEmpty(exactLogUnitStoraLocTypeCode) && singleItemOfExactLogUnit != null && !usedLocationNonAllowedItems)
				{
					// For items tracked by batch, second batch or best-before date, the line
					// qualifies if the oldest-batch query returns no row, or if that row's
					// InternalKey equals the line's ItemTransactionalInfoKey. Untracked items
					// qualify directly.
					if (itemInfoDictionary[exactLogUnitStoraLocTypeCode].HasBatchnumber || itemInfoDictionary[exactLogUnitStoraLocTypeCode].HasSecondBatchNumber || itemInfoDictionary[exactLogUnitStoraLocTypeCode].HasBestBeforeDate)
					{
						allowedZoneTypeCodesForItem = SboCommands.GetOldestBatchOnBulkLocationForLocationSuggestions(destinationTordeniaWhsCode, exactLogUnitStoraLocTypeCode, Connection.DbTool);
						using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, allowedZoneTypeCodesForItem, Connection))
						{
							if (!rst.EoF)
							{
								// The null test and the compared key are both from the single
								// non-carrier line; if the query row exists and
								// the keys differ, the flag stays false.
								if (singleItemOfExactLogUnit.ItemTransactionalInfoKey != null)
								{
									if (rst.GetTypedValue<Int32>("InternalKey") == singleItemOfExactLogUnit.ItemTransactionalInfoKey.Value)
									{
										emptyLocationsCanBeSuggested = true;
									}
								}
								else
								{
									emptyLocationsCanBeSuggested = false;
								}

							}
							else
							{
								emptyLocationsCanBeSuggested = true;
							}
						}
					}
					else
					{
						emptyLocationsCanBeSuggested = true;
					}
				}

				allowedZoneTypeCodesForItem = SboCommands.GetFixedLocations(destinationTordeniaWhsCode, collectionOfDistinctItemCodesToBeMoved, Connection.DbTool);
				using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, allowedZoneTypeCodesForItem, Connection))
				{
					while (!rst.EoF)
					{
						var locationCode = rst.GetTypedValue<String>("Code");
						// A fixed location row with no item code that is not excluded becomes a
						// preferred candidate; the code of every row still counts as a fixed
						// location.
						if (emptyLocationsCanBeSuggested && String.IsNullOrEmpty(rst.GetTypedValue<String>("ItemCode")) && !request.ListOfExcludedLocationCodes.Contains(locationCode))
						{
							destinationLocationsWithAssignedItems.Add(locationCode);
						}

						assignedFixedLocations.Add(locationCode);
						rst.MoveNext();
					}
				}

				// True only while no preferred candidate exists; it is set false once a general
				// location is accepted, and it decides AllowedSuggestedLocation for each location
				// as that location is created.
				Boolean useOnlyDestinationLocationsWithAssignedItems = destinationLocationsWithAssignedItems.Count == 0;

				// Without fixed locations, each item's default entry for the destination warehouse
				// is used instead, unless that entry is a zone code.
				if (assignedFixedLocations.Count == 0)
				{
					foreach (String movedItemCode in collectionOfDistinctItemCodesToBeMoved)
					{
						String defaultWhsLocOUZone;

						if (itemInfoDictionary[movedItemCode].DefaultWarehouseLocationOrZone.TryGetValue(destinationTordeniaWhsCode, out defaultWhsLocOUZone))
						{
							if (!s_listOfZones.Contains(defaultWhsLocOUZone))
							{
								assignedFixedLocations.Add(defaultWhsLocOUZone);
							}
						}
					}
				}

				// If the put-away zone query returns no row for these locations, they are dropped
				// and the main query receives none.
				if (assignedFixedLocations.Count > 0)
				{
					allowedZoneTypeCodesForItem = SboCommands.GetFirstPutAwayZone(assignedFixedLocations, Connection.DbTool);

					using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, allowedZoneTypeCodesForItem, Connection))
					{
						if (rst.EoF)
						{
							assignedFixedLocations.Clear();
						}
					}
				}

				// Applies the quality status rule again after the parameter switch, overriding the
				// ASPM or ASPP value.
				if (usedLocationNonAllowedItems)
				{
					allowToSuggestPickLocations = false;
				}

				allowedZoneTypeCodesForItem = SboCommands.GetStorageLocationForSuggestedLocations(destinationTordeniaWhsCode, collectionOfZoneTypes, allowToSuggestPickLocations, orderByClause, destinationLocationsWithAssignedItems, assignedFixedLocations, collectionOfDistinctDestinationLogisticUnitKeys.Count, storageLocationTypesOfExactItemsOnTransfer, Connection.DbTool);

				using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, allowedZoneTypeCodesForItem, Connection))
				{
					while (!rst.EoF)
					{
						String locationCode = rst.GetTypedValue<String>(LocationDataSet.Columns.CODE.Name);
						Int32? freeSpaceForLogUnits = rst.GetTypedValue<Int32?>(LocationDataSet.Columns.FREE_SPACE_FOR_LOG_UNITS.Name);

						if (!listOfLocationInfosAsDictionary.ContainsKey(locationCode) && !request.ListOfExcludedLocationCodes.Contains(locationCode) && IsLocationAllowedForFixedItems(locationCode, itemInfoDictionary))
						{
							var singleLocationInfo = new LocationInfo();
							// With forcing on and no preferred candidates, locations up to and
							// including the first accepted general one get true and later ones
							// false. With forcing off, every location gets true.
							singleLocationInfo.AllowedSuggestedLocation = useOnlyDestinationLocationsWithAssignedItems || !forceFirstLocationByParameter;
							singleLocationInfo.BlockMoveWhenNotEmpty = rst.GetTypedValue<String>("BlockMoveWhenNotEmpty") == "Y";
							singleLocationInfo.FreeSpaceForLogUnits = freeSpaceForLogUnits;
							singleLocationInfo.IsEmpty = Convert.ToString(rst[LocationDataSet.Columns.IS_EMPTY.Name]) == "1";
							singleLocationInfo.LocationCode = locationCode;
							singleLocationInfo.LocationName = rst.GetTypedValue<String>(LocationDataSet.Columns.DESCRIPTION.Name);
							singleLocationInfo.TordeniaWhsCode = rst.GetTypedValue<String>(LocationDataSet.Columns.WAREHOUSECODE.Name);
							singleLocationInfo.TordeniaWhsName = rst.GetTypedValue<String>(LocationDataSet.Columns.WAREHOUSENAME.Name);
							singleLocationInfo.SboWhsCode = rst.GetTypedValue<String>("SboWhsCode");
							var locationIsAllowed = true;
							// The storage check runs only until the first general location is
							// accepted; later rows are kept without it.
							if (sortedLocationInfoCollectionExceptEmptyLocations.Count == 0)
							{
								if (!tordeniaOseLocationProvider.CanItemsBeStoredOnStorageLocation(singleLocationInfo.LocationCode, request.ListOfItemsToMove))
								{
									locationIsAllowed = false;
								}
							}

							if (locationIsAllowed)
							{
								listOfLocationInfosAsDictionary.Add(singleLocationInfo.LocationCode, singleLocationInfo);
								// Branch order matters: being a preferred candidate wins over
								// being a source location, and being a source location wins over
								// being listed in ListOfUsedLocationCodes.
								if (destinationLocationsWithAssignedItems.Contains(singleLocationInfo.LocationCode))
								{
									singleLocationInfo.AllowedSuggestedLocation = true;
									collectionOfLocationCodesWhereItemsFromCurrentTransferCouldBePlaced.Add(singleLocationInfo);
								}
								else if (collectionOfDistinctSourceLocationCodes.Contains(singleLocationInfo.LocationCode))
								{
									locationsWhereUnitsWereTaken.Add(singleLocationInfo);
								}
								else if (request.ListOfUsedLocationCodes != null && request.ListOfUsedLocationCodes.Contains(singleLocationInfo.LocationCode))
								{
									sourceLocationsWhereSomeItemsWereTaken.Add(singleLocationInfo);
								}
								else
								{
									useOnlyDestinationLocationsWithAssignedItems = false;
									sortedLocationInfoCollectionExceptEmptyLocations.Add(singleLocationInfo);
								}
							}
						}

						rst.MoveNext();
					}
				}

				// Concatenates the four groups in the returned order; within each group, the order
				// from the SQL query is kept.
				localSortedLocationInfoCollection = new Collection<LocationInfo>();
				foreach (LocationInfo singleLocationInfo in collectionOfLocationCodesWhereItemsFromCurrentTransferCouldBePlaced)
				{
					localSortedLocationInfoCollection.Add(singleLocationInfo);
				}

				foreach (LocationInfo singleLocationInfo in sortedLocationInfoCollectionExceptEmptyLocations)
				{
					localSortedLocationInfoCollection.Add(singleLocationInfo);
				}

				foreach (LocationInfo singleLocationInfo in sourceLocationsWhereSomeItemsWereTaken)
				{
					localSortedLocationInfoCollection.Add(singleLocationInfo);
				}

				foreach (LocationInfo singleLocationInfo in locationsWhereUnitsWereTaken)
				{
					localSortedLocationInfoCollection.Add(singleLocationInfo);
				}
			}

			return localSortedLocationInfoCollection;
		}

		/// <summary>
		/// A location missing from the fixed items cache is allowed. Otherwise every non-carrier
		/// item in the transfer must be fixed to it, so a location mapped to an empty collection
		/// rejects any non-carrier item.
		/// </summary>
		private static Boolean IsLocationAllowedForFixedItems(String locationCode, TordeniaDictionary<String, TordeniaItemInfo> listOfItemInfos)
		{
			if (s_fixedItems.ContainsKey(locationCode))
			{
				foreach (TordeniaItemInfo singleItem in listOfItemInfos.Values)
				{
					if (!singleItem.IsLogisticCarrier && !s_fixedItems[locationCode].Contains(singleItem.ItemCode))
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// The quality status refresh goes last because only it resets s_dtCache; if it ran first,
		/// it would reset the time before the other two caches saw that it had expired.
		/// </summary>
		private void SetCachedData()
		{
			SetFixedItems();
			SetZones();
			SetQualityStatusAllowedOnPick();
		}

		/// <summary>
		/// Reloads when the list is empty or when two hours have passed since s_dtCache; it resets
		/// the time only when it has expired, so a first load keeps the type-initialization time.
		/// </summary>
		private void SetQualityStatusAllowedOnPick()
		{
			if (s_listOfQualityStatussesAllowedOnPickLocation == null || ((s_dtCache.AddHours(2) < DateTime.Now)))
			{
				var tordeniaQualityStatusProvider = new TordeniaQualityStatusProvider(Connection);
				s_listOfQualityStatussesAllowedOnPickLocation = tordeniaQualityStatusProvider.GetQualityStatusesAsCollection("CanBePutOnPickLocation");

				if ((s_dtCache.AddHours(2) < DateTime.Now))
				{
					s_dtCache = DateTime.Now;
				}
			}
		}

		private void SetFixedItems()
		{
			if (s_fixedItems == null || ((s_dtCache.AddHours(2) < DateTime.Now)))
			{
				var allFixedItemsQuery = SboCommands.GetAllFixedItems(Connection.DbTool);

				using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, allFixedItemsQuery, Connection))
				{
					// The old cache is replaced by a new dictionary before any row is read, and
					// the new one is then filled in place.
					s_fixedItems = new TordeniaDictionary<String, Collection<String>>();
					while (!rst.EoF)
					{
						var locationCode = rst.GetTypedValue<String>("Code");
						var itemCode = rst.GetTypedValue<String>("ItemCode");

						if (!s_fixedItems.ContainsKey(locationCode))
						{
							// Every location row creates a key, even one with an empty item code;
							// that empty collection is what IsLocationAllowedForFixedItems treats
							// as fixed to no item.
							s_fixedItems.Add(locationCode, new Collection<String>());
						}

						if (!String.IsNullOrEmpty(itemCode))
						{
							s_fixedItems[locationCode].Add(itemCode);
						}

						rst.MoveNext();
					}
				}
			}
		}

		private void SetZones()
		{
			if (s_listOfZones == null || ((s_dtCache.AddHours(2) < DateTime.Now)))
			{
				var allZonesQuery = SboCommands.GetAllZones(Connection.DbTool);

				using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, allZonesQuery, Connection))
				{
					s_listOfZones = new Collection<String>();
					while (!rst.EoF)
					{
						s_listOfZones.Add(rst.GetTypedValue<String>("Code"));

						rst.MoveNext();
					}
				}
			}
		}

		public static class Grouping
		{
			public const String General = "General";
		}

		public static class IDs
		{
			public const String ExtCode = "LOCCONTR";

			public const String ExtParamUseSuggestedLocations = ExtCode + ".LC-USL";

			public const String ExtParamForceFirstSuggestedLocationDuringPutAway = ExtCode + ".LC-FFSLP";

			public const String ExtParamForceFirstSuggestedLocationDuringMoves = ExtCode + ".LC-FFSLM";

			public const String ExtParamAllowToSuggestEmptyFixedPickLocation = ExtCode + ".LC-ASEFP";

			public const String ExtParamAllowToSuggestPickLocationsDuringPutAway = ExtCode + ".LC-ASPP";

			public const String ExtParamAllowToSuggestPickLocationsDuringMoves = ExtCode + ".LC-ASPM";

			public const String ExtParamOrderByClausePutAway = ExtCode + ".LC-OBPA";

			public const String ExtParamOrderByClauseMoves = ExtCode + ".LC-OBM";
		}
	}
}
