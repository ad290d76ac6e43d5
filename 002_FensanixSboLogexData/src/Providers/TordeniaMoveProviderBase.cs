/*
 * Validates, saves and builds stock move documents, and turns move requests into either one move
 * or stock transfers between warehouses. CheckBO and CheckBOLine override the inherited validation
 * hooks with location, carrier, automation, quality status, catch weight and stock lock rules.
 * AddBO, AddLine, DeleteBO and UpdateBO wrap the inherited persistence with transaction scopes,
 * base document consumption, reservations, notifications, queue exports and integration notices.
 * The builder methods gather lines from move orders, packed units, inventory records or caller
 * lists and hand them to AddBO or MakeMoveFromMoveItemInfoList. Static fields are shared across
 * instances: cached location and status lists refreshed every 30 minutes, a timestamp throttling
 * the logistic carrier clean-up, and extension types resolved once from configuration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Transactions;
using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.XmlSerializing;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Interfacing;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Generic;
using Fensanix.Sbo.Logex.Data.BusinessObjects.XmlSerializing;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Extensions.Interfacing;
using Fensanix.Sbo.Logex.Data.Generators.MoveController;
using Fensanix.Sbo.Logex.Data.SearchParams;
using Fensanix.Sbo.Logex.Data.ViewObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
	/// <summary>
	/// Provider for move documents and their lines. All static fields below belong to the class, so
	/// every instance and connection in the process sees the same cached lists, throttle timestamp
	/// and resolved extension types.
	/// </summary>
	public class TordeniaMoveProviderBase : TordeniaDocumentProvider<TordeniaMove, TordeniaMoveLine>
	{
		#region Private/Protected members

		/// <summary>
		/// Marker for a line's Information1. CheckBO skips the locked-location test on the
		/// destination of any line carrying exactly this text.
		/// MakeAdHocMoveForOneLUIDToLockedDestination passes it down to the ad hoc lines so a unit
		/// can be put on a locked location.
		/// </summary>
		private const string DO_NOT_CHECK_DESTINATION_LOCATION_FOR_LOCKING = "DoNotCheckDestinationLocationForLocking";

		private static readonly ILog s_log = LogProviderCommon.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// The four lists are filled lazily by SetCachedData and read by CheckQualityStatus. A null
		/// list means it is not loaded yet. ResetCache sets all four back to null, so the next
		/// SetCachedData reloads them.
		/// </summary>
		private static Collection<string> s_listOfProductionLines;
		private static Collection<string> s_listOfQualityStatusForPRD; /* qualityStatus*/
		private static Collection<string> s_listOfQualityStatusForPickLocation; /* qualityStatus*/
		private static Collection<string> s_listOfPickLocations;

		/// <summary>
		/// Together with s_cachedDate this drives the refresh in SetCachedData. Once the last load
		/// is more than 30 minutes old, all lists are dropped and reloaded on the next call.
		/// </summary>
		private static readonly TimeSpan s_cachedRefreshRate = new TimeSpan(0, 30, 0); /* 30 mins*/
		private static DateTime s_cachedDate = DateTime.Now;

		/// <summary>
		/// Time of the last run of the empty logistic carrier clean-up in AddBO; null until the
		/// first run. It is only stamped when all carriers are kept on one location, so otherwise
		/// the clean-up is retried on every save.
		/// </summary>
		private static DateTime? s_lastCheckForLogisticCarriers = null;

		private const int MINUTES_BETWEEN_CHECK_FOR_LOGISTIC_CARRIERS = 10;

		/// <summary>
		/// Must be assigned from outside before any move crosses warehouses. While it is null,
		/// MakeMoveFromMoveItemInfoList_AddStockTransfersXml throws WarehouseTransferNotAllowed.
		/// </summary>
		public static ITordeniaStockTransferProvider s_stockTransferProvider = null;
		/// <summary>
		/// Types resolved once from extension configuration and cached for the process. A new
		/// instance is created from them on each call to the matching getter.
		/// </summary>
		private static Type s_tordeniaMoveInterface = null;
		private static Type s_tordeniaStockQSChangeInterfaceType = null;

		private static Type s_moveControllerType = null;

		#endregion

		#region Constructor

		public TordeniaMoveProviderBase()
		{ }

		/// <summary>
		/// Binds the provider to the connection that every helper provider in this class is created
		/// with.
		/// </summary>
		public TordeniaMoveProviderBase(TordeniaDbConnection conn)
		{
			Connection = conn;
		}

		#endregion

		#region Must be overridden

		/// <summary>
		/// Runs the inherited checks, then document-wide rules, adding to errors rather than
		/// throwing. Rules run in this order: carrier placement, returnable item placement,
		/// per-location capacity, rounding, quality status, locked locations, warehouse automation
		/// paths and box codes. The heavier lock and master unit checks in CheckAllBoLines run only
		/// when all of these pass. A document with no lines gets a single no-rows error.
		/// </summary>
		protected override void CheckBO(Collection<FensanixError> errors, TordeniaMove bo, bool baseDocumentIsClosing)
		{
			base.CheckBO(errors, bo, baseDocumentIsClosing);
			if (bo.Lines.Count > 0)
			{
				// The warehouse-level lookups below (returnable items location, carrier location,
				// warehouse info) all start from the first line's destination, which is treated as
				// representative of the whole document.
				string destinationStorLocCode = bo.Lines[0].DestinationStorageLocationCode;
				TordeniaOseCompanyProvider oseCompanyProv = new TordeniaOseCompanyProvider(Connection);

				TordeniaOseStorageLocationGeneralProvider ossgp = new TordeniaOseStorageLocationGeneralProvider(Connection);
				Collection<string> listOfLinesAlreadyChecked = new Collection<string>();
				Collection<string> listOfLocationsAlreadyChecked = new Collection<string>();

				// Sums quantity per destination and item for the capacity check. For lines A→B of
				// item X with 3 and then 2, the entry for B, X becomes 5. A line whose source
				// equals its destination sets the entry to 0, overwriting any sum built so far,
				// because stock staying in place needs no extra room.
				TordeniaDictionary<string /* DestinationStorageLocationCode */ , TordeniaDictionary<string /* ItemCode */ , double /* Quantity */ >> dicDestinationStorageLocationCode2ItemCodes2Qty = new TordeniaDictionary<string, TordeniaDictionary<string, double>>();
				foreach (TordeniaMoveLine ml in bo.Lines)
				{
					// Despite its name, this collects the distinct item codes of the document so
					// item info can be loaded in one batched call.
					if (!listOfLinesAlreadyChecked.Contains(ml.ItemCode))
						listOfLinesAlreadyChecked.Add(ml.ItemCode);               //needed for optimization
					if (!dicDestinationStorageLocationCode2ItemCodes2Qty.ContainsKey(ml.DestinationStorageLocationCode))
					{
						TordeniaDictionary<string, double> dicItemCode2Qty = new TordeniaDictionary<string, double>();
						dicItemCode2Qty.Add(ml.ItemCode, (ml.DestinationStorageLocationCode == ml.SourceStorageLocationCode) ? 0 : ml.Quantity);
						dicDestinationStorageLocationCode2ItemCodes2Qty.Add(ml.DestinationStorageLocationCode, dicItemCode2Qty);
					}
					else
					{
						dicDestinationStorageLocationCode2ItemCodes2Qty[ml.DestinationStorageLocationCode][ml.ItemCode] = (ml.DestinationStorageLocationCode == ml.SourceStorageLocationCode) ? 0 : dicDestinationStorageLocationCode2ItemCodes2Qty[ml.DestinationStorageLocationCode].ContainsKey(ml.ItemCode) ? dicDestinationStorageLocationCode2ItemCodes2Qty[ml.DestinationStorageLocationCode][ml.ItemCode] + ml.Quantity : ml.Quantity;
					}
				}

				TordeniaItemAllConnectionsProvider itemProv = new TordeniaItemAllConnectionsProvider(Connection);
				// A null entry for an item code is reported below as item not found, and that line
				// is skipped by the checks that need the item info.
				TordeniaDictionary<string, TordeniaItemInfo> listOfItemInfo = itemProv.GetCachedItemInfoInDictionary(listOfLinesAlreadyChecked);

				var ovl = new TordeniaOseWarehouseProvider(Connection);
				TordeniaOseWarehouseInfo ownWarehouseInfo;
				// Besides the returnable items location, this fills ownWarehouseInfo for the
				// destination warehouse. It can come back null, and that case is handled further
				// down.
				string storageLocationForReturnableItems = ovl.GetStorageLocationForReturnableItems(destinationStorLocCode, out ownWarehouseInfo);

				string storageLocationForLogisticCarriers;
				// The carrier rules apply only when the company keeps all logistic carriers on one
				// location. A carrier in a unit may not go there. A carrier without a unit must go
				// there, unless warehouse info is known and the destination is its configured
				// lost-and-found location. Any other item without a unit may not go there.
				if (oseCompanyProv.AreAllLogisticCarriersStoredOnOneStorageLocation(destinationStorLocCode, out storageLocationForLogisticCarriers))
				{
					foreach (TordeniaMoveLine ml in bo.Lines)
					{
						TordeniaItemInfo itemInfo = listOfItemInfo[ml.ItemCode];
						if (itemInfo == null)
						{
							errors.Add(FensanixErrors.ItemNotFoundWithCode(s_log, ml.ItemCode));
							continue;
						}
						if (itemInfo.IsLogisticCarrier)
						{
							if (ml.DestinationLogisticUnitIdentKey != null && string.CompareOrdinal(ml.DestinationStorageLocationCode, storageLocationForLogisticCarriers) == 0)
								errors.Add(FensanixErrors.LogisticCarrierPartOfLogisticUnitCanNotBeStoredOnDefaultLocation(s_log, ml.ItemCode, ml.DestinationLogisticUnitIdentKey.Value, storageLocationForLogisticCarriers));
							if (ml.DestinationLogisticUnitIdentKey == null
								&& !(string.CompareOrdinal(ml.DestinationStorageLocationCode, storageLocationForLogisticCarriers) == 0)
								&& ownWarehouseInfo != null
								&& (string.IsNullOrEmpty(ownWarehouseInfo.StorageLocationCodeLostAndFound)
									|| string.CompareOrdinal(ml.DestinationStorageLocationCode, ownWarehouseInfo.StorageLocationCodeLostAndFound) != 0))
							{
								errors.Add(FensanixErrors.LogisticCarrierNotPartOfLogisticUnitMustBeStoredOnDefaultLocation(s_log, ml.ItemCode, storageLocationForLogisticCarriers, ml.DestinationStorageLocationCode));
							}
						}
						else
						{
							if (ml.DestinationLogisticUnitIdentKey == null &&
						   string.CompareOrdinal(ml.DestinationStorageLocationCode, storageLocationForLogisticCarriers) == 0)
								errors.Add(FensanixErrors.ItemCanNotBeStoredOnStorageLocationForLogisticCarriers(s_log, ml.ItemCode, storageLocationForLogisticCarriers));
						}
					}
				}
				// When the warehouse has a returnable items location, only items flagged as
				// returnable may be moved onto it.
				if (!string.IsNullOrEmpty(storageLocationForReturnableItems))
				{
					foreach (TordeniaMoveLine ml in bo.Lines)
					{
						if (ml.DestinationStorageLocationCode == storageLocationForReturnableItems)
						{
							TordeniaItemInfo itemInfo = listOfItemInfo[ml.ItemCode];
							if (itemInfo == null)
							{
								errors.Add(FensanixErrors.ItemNotFoundWithCode(s_log, ml.ItemCode));
								continue;
							}
							if (itemInfo.IsReturnableItem == false)
							{
								errors.Add(FensanixErrors.ItemCanNotBeStoredOnStorageLocationForReturnableItems(s_log, ml.ItemCode, storageLocationForReturnableItems));
							}
						}
					}
				}

				// The automation checks below read StorageLocationCodeLostAndFound from
				// ownWarehouseInfo, so a missing value is filled from the lost-and-found lookup,
				// whose return value is not needed.
				if (ownWarehouseInfo == null)
				{
					//return any warehouse info
					ovl.GetStorageLocationForLostAndFound(destinationStorLocCode, out ownWarehouseInfo);
				}

				var oslocprov = new TordeniaOseStorageLocationProvider(Connection);

				// Capacity is checked once per destination and item, using the summed quantity.
				// The location object is disposed after its items are checked.
				foreach (string storageLocationCode in dicDestinationStorageLocationCode2ItemCodes2Qty.Keys)
				{
					var oseStorageLocProv = new TordeniaOseStorageLocationProvider(Connection);
					using (var ossg = oseStorageLocProv.GetOseStorageLocationByCode(storageLocationCode))
					{
						TordeniaDictionary<string, double> dicItemCode2Qty = dicDestinationStorageLocationCode2ItemCodes2Qty[storageLocationCode];
						foreach (var itemCode in dicItemCode2Qty.Keys)
						{
							if (!oslocprov.CanItemBeStoredOnStorageLocation(ossg, itemCode, new TordeniaStorageLocationCanItemBeStoredInfo(dicItemCode2Qty[itemCode])))
							{
								errors.Add(FensanixErrors.ItemCanNotBeStoredOnStorageLocation(s_log, itemCode, storageLocationCode, dicItemCode2Qty[itemCode]));
							}
						}
					}
				}
				// Refreshes the cached lists before the loop, where CheckQualityStatus does the
				// same again for each line.
				SetCachedData();
				var osswaProv = new TordeniaOseWarehouseAutomationProvider(Connection);
				foreach (TordeniaMoveLine ml in bo.Lines)
				{
					TordeniaItemInfo itemInfo = listOfItemInfo[ml.ItemCode];
					if (itemInfo == null)
					{
						errors.Add(FensanixErrors.ItemNotFoundWithCode(s_log, ml.ItemCode));
					}
					else if (FormattingHelper.RoundSAPDecimal(ml.Quantity, 6) != FormattingHelper.RoundSAPDecimal(ml.Quantity, itemInfo.UomDecimals) && ml.QuantityPerUom == 1d)
					{
						errors.Add(FensanixErrors.QuantityNotRoundedCorrectly(s_log, ml.Quantity, itemInfo.UomDecimals, ml.ItemCode));
					}
					CheckQualityStatus(ml.DestinationStorageLocationCode, ml.DestinationQualityStatusCode, errors);

					// Lines based on TORDENIA_CYCO skip the locked-location test. Each location is
					// queried only once per document, because both codes go into
					// listOfLocationsAlreadyChecked whether or not they were locked.
					if (!SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_CYCO, ml.BaseType))
					{
						if (!listOfLocationsAlreadyChecked.Contains(ml.SourceStorageLocationCode) &&
							ossgp.IsLocationLocked(ml.SourceStorageLocationCode))
						{
							errors.Add(FensanixErrors.CannotMoveFromOrToLockedLocation(s_log, ml.SourceStorageLocationCode));
						}
						if (!listOfLocationsAlreadyChecked.Contains(ml.DestinationStorageLocationCode) &&
							(ml.Information1 == null || ml.Information1.Equals(DO_NOT_CHECK_DESTINATION_LOCATION_FOR_LOCKING) == false) &&
							ossgp.IsLocationLocked(ml.DestinationStorageLocationCode))
						{
							errors.Add(FensanixErrors.CannotMoveFromOrToLockedLocation(s_log, ml.DestinationStorageLocationCode));
						}
						listOfLocationsAlreadyChecked.Add(ml.SourceStorageLocationCode);
						listOfLocationsAlreadyChecked.Add(ml.DestinationStorageLocationCode);
					}

					// Warehouse automation paths for real relocations. A move into an automation
					// location must come from its input, its input-with-box or the lost-and-found
					// location. A move out of one must go to its output or to lost-and-found.
					// Lines with the same source and destination skip both rules.
					if (ml.SourceStorageLocationCode != ml.DestinationStorageLocationCode)
					{
						if ((osswaProv.GetAllWALocations().Contains(ml.DestinationStorageLocationCode)) &&
							osswaProv.GetWALocationInfo(ml.DestinationStorageLocationCode).InputCode != ml.SourceStorageLocationCode &&
							osswaProv.GetWALocationInfo(ml.DestinationStorageLocationCode).InputWithBoxCode != ml.SourceStorageLocationCode &&
							ownWarehouseInfo.StorageLocationCodeLostAndFound != ml.SourceStorageLocationCode)
						{
							errors.Add(FensanixErrors.DirectMoveToWALocationIsNotAllowed(s_log, ml.DestinationStorageLocationCode));
						}
						if (osswaProv.GetAllWALocations().Contains(ml.SourceStorageLocationCode) &&
							osswaProv.GetWALocationInfo(ml.SourceStorageLocationCode).OutputCode != ml.DestinationStorageLocationCode
							&& ownWarehouseInfo.StorageLocationCodeLostAndFound != ml.DestinationStorageLocationCode)
						{
							errors.Add(FensanixErrors.DirectMoveFromWALocationIsNotAllowed(s_log, ml.SourceStorageLocationCode));
						}
					}
					// A move into the location that is registered as its automation's
					// input-with-box location requires a box code on the line.
					if (osswaProv.GetAllInputLocationsForWA(false).Contains(ml.DestinationStorageLocationCode) && osswaProv.GetWALocationInfo(osswaProv.GetWAFromLocationAsString(ml.DestinationStorageLocationCode)).InputWithBoxCode == ml.DestinationStorageLocationCode)
					{

						//move into input withbox need scann boxcode
						if (string.IsNullOrEmpty(ml.BoxCode))
						{
							errors.Add(FensanixErrors.MoveToInputWithBoxRequiresBoxCode(s_log, ml.DestinationStorageLocationCode));
						}
					}
				}
				// The lock and master unit checks run extra queries per line, so they are skipped
				// once any earlier error exists.
				if (errors.Count > 0) return;
				CheckAllBoLines(bo, errors);
			}
			else
			{
				errors.Add(FensanixErrors.BusinessObjectHasNoRows(s_log, "Move"));
			}
		}




		/// <summary>
		/// Adds, per line, a lock error when the stock to move is not free, except when the source
		/// is the lost-and-found location. It also enforces the master unit rules: stock with a
		/// nonzero quantity may not be put onto a master unit, and a line taking from a master unit
		/// must keep the same unit, so the unit only moves whole.
		/// </summary>
		private void CheckAllBoLines(TordeniaMove bo, Collection<FensanixError> errors)
		{
			TordeniaDictionary<string /*BaseType | BaseEntry | BaseLine  */ , decimal> listOfLockedQuantityPerBase = GetListOfLockedQuantityPerBase(bo);
			List<int> listOfMasterLuid = GetListOfMasterLUID(bo);

			foreach (TordeniaMoveLine line in bo.Lines)
			{
				// A new provider and warehouse lookup are made for each line's source.
				TordeniaOseProvider oseProvider = new TordeniaOseProvider(Connection);
				TordeniaOseWarehouseInfo info = oseProvider.GetTordeniaWarehouseInfo(line.SourceStorageLocationCode);
				if (line.SourceStorageLocationCode != info.StorageLocationCodeLostAndFound && !CheckLockedItemsForMoveLine(line, listOfLockedQuantityPerBase))
				{
					errors.Add(FensanixErrors.ItemCanNotBeMovedBecauseItIsLocked(
					   s_log,
					   line.ItemCode,
					   line.ItemTransactionalInfoKey,
					   line.SourceStorageLocationCode,
					   line.SourceLogisticUnitIdentKey,
					   line.SourceQualityStatusCode));
				}

				if (line.DestinationLogisticUnitIdentKey != null &&
				 listOfMasterLuid.Contains(line.DestinationLogisticUnitIdentKey.Value)
				 && line.Quantity != 0)
					errors.Add(FensanixErrors.CannotMoveStockToMasterLuid(s_log, line.DestinationLogisticUnitIdentKey.Value));

				if (line.SourceLogisticUnitIdentKey.HasValue && listOfMasterLuid.Contains(line.SourceLogisticUnitIdentKey.Value) && line.SourceLogisticUnitIdentKey != line.DestinationLogisticUnitIdentKey)
					errors.Add(FensanixErrors.MoveOfMasterLogisticUnitCanOnlyBeFull(s_log, line.SourceLogisticUnitIdentKey.Value));
			}
		}

		/// <summary>
		/// Collects the distinct source and destination unit keys of all lines and asks the
		/// database which of them are master units. It returns those keys without duplicates, and
		/// an empty list without querying when no line names a unit.
		/// </summary>
		private List<int> GetListOfMasterLUID(TordeniaMove bo)
		{
			var result = new List<int>();

			List<int> listOfLuid = bo.Lines.Where(w => w.DestinationLogisticUnitIdentKey != null).Select(s => s.DestinationLogisticUnitIdentKey.Value).Distinct().ToList();
			listOfLuid.AddRange(bo.Lines.Where(w => (w.SourceLogisticUnitIdentKey != null && !listOfLuid.Contains(w.SourceLogisticUnitIdentKey.Value))).Select(s => s.SourceLogisticUnitIdentKey.Value).Distinct().ToList());
			if (listOfLuid.Count > 0)
			{
				string sqlQuery = SboCommands.GetMasterLuids(listOfLuid, Connection.DbTool);
				using (var recset = SboRecordsetHelperCommon.RunQuery(s_log, sqlQuery, Connection))
				{
					while (!recset.EoF)
					{
						int luid = recset.GetTypedValue<int>("MasterLUID");
						if (!result.Contains(luid))
							result.Add(luid);
						recset.MoveNext();
					}
				}
			}
			return result;
		}

		private TordeniaDictionary<string /*BaseType | BaseEntry | BaseLine  */ , decimal> GetListOfLockedQuantityPerBase(TordeniaMove bo)
		{
			var result = new TordeniaDictionary<string, decimal>();

			var dicBaseType2baseEntries = new TordeniaDictionary<string, List<int>>();
			var moveEntries = new List<int>();

			foreach (TordeniaMoveLine line in bo.Lines)
			{
				// Lines without a base entry are not tied to a document and so contribute no
				// locked quantity.
				if (line.BaseEntry == null) continue;

				if (line.BaseType == SboBusinessObjects.TORDENIA_MVHE)
				{
					if (!moveEntries.Contains(line.BaseEntry.Value))
						moveEntries.Add(line.BaseEntry.Value);
				}
				else
				{
					if (!dicBaseType2baseEntries.ContainsKey(line.BaseType))
						dicBaseType2baseEntries.Add(line.BaseType, new List<int>());
					if (!dicBaseType2baseEntries[line.BaseType].Contains(line.BaseEntry.Value))
						dicBaseType2baseEntries[line.BaseType].Add(line.BaseEntry.Value);
				}
			}
			if (dicBaseType2baseEntries.Count > 0)
			{
				string sqlQuery = SboCommands.GetLockedQuantityPerBase(dicBaseType2baseEntries, Connection.DbTool);
				using (var recset = SboRecordsetHelperCommon.RunQuery(s_log, sqlQuery, Connection))
				{
					while (!recset.EoF)
					{
						string baseKey = string.Format("{0}|{1}|{2}", recset.GetTypedValue<string>("BaseType"), recset.GetTypedValue<int>("BaseEntry"), recset.GetTypedValue<int>("BaseLine"));
						result.Add(baseKey, Convert.ToDecimal(recset.GetTypedValue<double>("Quantity")));
						recset.MoveNext();
					}
				}
			}

			if (moveEntries.Count > 0)
			{
				string sqlQuery = SboCommands.GetLockedQuantityPerBaseForMove(moveEntries, Connection.DbTool);
				using (var recset = SboRecordsetHelperCommon.RunQuery(s_log, sqlQuery, Connection))
				{
					while (!recset.EoF)
					{
						string baseKey = string.Format("{0}|{1}|{2}", SboBusinessObjects.TORDENIA_MVHE, recset.GetTypedValue<int>("MoveDocEntry"), recset.GetTypedValue<int>("MoveLineNum"));
						result.Add(baseKey, Convert.ToDecimal(recset.GetTypedValue<double>("Quantity")));
						recset.MoveNext();
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Adds an error when a production line location receives a status not allowed for
		/// production, and another when a pick location receives a status not allowed there. A
		/// location in both lists can produce both errors.
		/// </summary>
		public void CheckQualityStatus(string locationCode, string qualityStatus, Collection<FensanixError> errors)
		{
			SetCachedData();
			if (s_listOfProductionLines.Contains(locationCode) && !s_listOfQualityStatusForPRD.Contains(qualityStatus))
			{
				errors.Add(FensanixErrors.QualityStatusCodeNotAllowedOnProductionLine(s_log, locationCode, qualityStatus));
			}
			if (s_listOfPickLocations.Contains(locationCode) && !s_listOfQualityStatusForPickLocation.Contains(qualityStatus))
			{
				errors.Add(FensanixErrors.QualityStatusCodeNotAllowedOnPickLocation(s_log, locationCode, qualityStatus));
			}
		}

		/// <summary>
		/// Per-line validation after the inherited checks. It also changes the line: a zero second
		/// quantity on a non catch weight item is cleared to null before the later rule that
		/// forbids a second quantity on such items, so a plain 0 passes.
		/// </summary>
		protected override void CheckBOLine(Collection<FensanixError> errors, TordeniaMoveLine line)
		{
			base.CheckBOLine(errors, line);
			TordeniaItemAllConnectionsProvider itemAllConnProv = new TordeniaItemAllConnectionsProvider(Connection);

			TordeniaItemInfo info = itemAllConnProv.GetCachedItemInfo(line.ItemCode);

			//  check for Item number of additional UoM
			if (info.IsCatchWeightItem == false && line.QuantityUom2 == 0)
			{
				line.QuantityUom2 = null;
			}

			// A null BaseType is accepted. Any other base type must match one of the listed object
			// types, or the line gets a not-supported error.
			if (line.BaseType != null && !(SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_MOHE, line.BaseType) ||
			   SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_PLHE, line.BaseType) ||
			   SboHelperBase.IsSameObjectType(SboBusinessObjects.UNDO_TORDENIA_PLHE, line.BaseType) ||
			   SboHelperBase.IsSameObjectType(SboBusinessObjects.SKIP_PACK, line.BaseType) ||
			   SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_MVHE, line.BaseType) ||
			   SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_CYCO, line.BaseType) ||
			   SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_WOHE, line.BaseType) ||
			   SboHelperBase.IsSameObjectType(SboObjectType.Production_Order, line.BaseType) ||
			   SboHelperBase.IsSameObjectType("2147483000", line.BaseType) ||
			   SboHelperBase.IsSameObjectType(SboBusinessObjects.BEAS_QC, line.BaseType) ||
			   SboHelperBase.IsSameObjectType(SboBusinessObjects.BEAS_MV, line.BaseType) ||
			   SboHelperBase.IsSameObjectType("wo", line.BaseType)))
			{
				errors.Add(FensanixErrors.NotSupportedBaseTypeForMoveLine(s_log, line.DocEntry, line.LineNum, line.BaseType));
			}

			var oseProv = new TordeniaOseProvider(Connection);
			var ownWarehouseInfo = oseProv.GetTordeniaWarehouseInfo(line.SourceStorageLocationCode);

			TordeniaQualityStatusProvider qsProv = new TordeniaQualityStatusProvider(Connection);

			// A status change is checked only when source and destination statuses differ, against
			// the rules of the quality status provider.
			if (line.SourceQualityStatusCode != line.DestinationQualityStatusCode)
			{
				if (!qsProv.CanQualityStatusBeChanged(line.SourceQualityStatusCode, line.DestinationQualityStatusCode))
				{
					errors.Add(FensanixErrors.QualityStatusChangeNotAllowed(s_log, line.SourceQualityStatusCode, line.DestinationQualityStatusCode));
				}
			}
			// Catch weight items need a second quantity, and it must be within the item's
			// tolerance of the total Quantity × QuantityPerUom. The tolerance test is skipped when
			// either source or destination is the lost-and-found location of the source warehouse.
			if (info.IsCatchWeightItem)
			{
				if (line.QuantityUom2 == null)
				{
					errors.Add(FensanixErrors.QuantityUom2ShouldBeSetForCatchWeightItem(s_log, line.ItemCode, SboBusinessObjects.TORDENIA_MVHE));
				}
				else if (line.DestinationStorageLocationCode != ownWarehouseInfo.StorageLocationCodeLostAndFound && line.SourceStorageLocationCode != ownWarehouseInfo.StorageLocationCodeLostAndFound)
				{
					//lost and found is unable to determine all the uom2 information. If the customer accidently inputs 0 decided to delete all the uom2 information
					if (!TordeniaItemAllConnectionsProvider.IsCatchWeightWithinTolerance(line.Quantity * line.QuantityPerUom, line.QuantityUom2.Value, info))
					{
						errors.Add(FensanixErrors.WeightForCatchWeightIsNotWithinTolerance(s_log, line.ItemCode, SboBusinessObjects.TORDENIA_MVHE, line.QuantityUom2.Value, line.Quantity * line.QuantityPerUom, info.CatchWeightWeightTolerancePercentage));
					}
				}
			}
			if (info.IsCatchWeightItem == false && line.QuantityUom2 != null)
			{
				errors.Add(FensanixErrors.QuantityUom2CannotBeSetForNonCatchWeightItem(s_log, line.ItemCode, SboBusinessObjects.TORDENIA_MVHE));
			}

			// Serial numbered items whose serials are tracked by location must name a destination
			// unit.
			if (info.HasSerialNumber || info.HasSAPSerialNumber)
			{
				if (info.TrackLocationSerialNumber == true)
				{
					if (line.DestinationLogisticUnitIdentKey == null)
					{
						errors.Add(FensanixErrors.LUIDShouldBeSetForSerialNumberTrackingLocation(s_log, line.ItemCode));
					}
				}
			}
		}

		#endregion

		#region Add/Delete/Update Document

		/// <summary>
		/// The standard save keeps the logistic carrier clean-up enabled.
		/// </summary>
		public override string AddBO(TordeniaMove bo)
		{
			return AddBO(bo, false);
		}

		/// <summary>
		/// Saves the move and runs its follow-up work in one transaction scope: the inherited save,
		/// the Add notification, reading the destination warehouse code, an optional carrier
		/// clean-up, clearing the full pallet flag on split units, the automation queue export and
		/// integration notices. disableCheckForEmptyLogisticCarriers is true when the clean-up
		/// itself saves a move, which stops it from starting again.
		/// </summary>
		public string AddBO(TordeniaMove bo, bool disableCheckForEmptyLogisticCarriers)
		{
			string movekey;
			using (TransactionScope tranScope = TordeniaDbConnection.GetNewTransactionScope())
			{
				TordeniaDictionary<int /*original BEAS movedocEntry*/ , int /*original BEAS moveline in detail table*/ > listOfBeasLinesToUpdate = null;

				// The inherited save returns the new document key as a string. It is later
				// converted with Convert.ToInt32 for the queue entry and the integration line
				// lookup.
				movekey = base.AddBO(bo);
				RunTransactionNotification(bo, SboTransactionType.Add);

				string destWarehouseCode = null;
				if (bo.Lines.Count > 0)
				{
					string locationCode = bo.Lines[0].DestinationStorageLocationCode;
					TordeniaOseWarehouseProvider prov = new TordeniaOseWarehouseProvider(Connection);
					destWarehouseCode = prov.GetSboWarehouseCodeForTordeniaWarehouse(prov.GetWarehouseOfElement(locationCode));
					// Integration line numbers are read only when the startup values report the
					// integration as supported, the first line is based on TORDENIA_PLHE and its
					// destination is an input location of such a production line.
					if (Foundation.Data.Sbo.DataObjects.StartUpValues.GetStartUpValues(Connection).IsBeasVersionSupportedByWMS && bo.Lines[0].BaseType == SboBusinessObjects.TORDENIA_PLHE)
					{
						TordeniaOseProductionLineProvider plprov = new TordeniaOseProductionLineProvider(Connection);
						if (plprov.IsInputLocationOfBeasProductionLine(locationCode))
						{
							//get possible beas lines
							listOfBeasLinesToUpdate = GetBeasLinesToMoveLines(Convert.ToInt32(movekey));
						}
					}

					TordeniaOseCompanyProvider oseCompanyProv = new TordeniaOseCompanyProvider(Connection);
					if (disableCheckForEmptyLogisticCarriers == false)
					{
						// Throttles the clean-up to once per ten minutes across the process. After
						// a run at minute 0, a save at minute 7 skips it and a save at minute 11
						// runs it. The stamp is set before the clean-up work, so a failing
						// clean-up still counts as a run.
						bool checkedRecently = s_lastCheckForLogisticCarriers.HasValue && (s_lastCheckForLogisticCarriers.Value.AddMinutes(MINUTES_BETWEEN_CHECK_FOR_LOGISTIC_CARRIERS) >= DateTime.Now);
						if (!checkedRecently)
						{
							string storageLocationForLogisticCarriers;
							if (oseCompanyProv.AreAllLogisticCarriersStoredOnOneStorageLocation(locationCode, out storageLocationForLogisticCarriers))
							{
								s_lastCheckForLogisticCarriers = DateTime.Now;
								// Closes the move orders this move was based on, then moves units
								// holding only carriers to the carrier location. That second save
								// passes true, so it does not trigger this block again.
								CloseMoveOrdersWithOnlyLogisticCarriers(bo);
								CreateMoveForLogisticUnitsWithOnlyLogisticCarriers(storageLocationForLogisticCarriers);
							}
						}
					}
				}

				// Any source unit that a line takes stock out of, by moving to another unit or to
				// no unit, no longer counts as a full pallet. Each unit key is passed once.
				Collection<int> listOfMasterLuidToChange = new Collection<int>();
				foreach (TordeniaMoveLine line in bo.Lines)
				{
					if (line.SourceLogisticUnitIdentKey != null && line.DestinationLogisticUnitIdentKey != line.SourceLogisticUnitIdentKey &&
						 !listOfMasterLuidToChange.Contains(line.SourceLogisticUnitIdentKey.Value))
					{
						listOfMasterLuidToChange.Add(line.SourceLogisticUnitIdentKey.Value);
					}
				}
				if (listOfMasterLuidToChange.Count > 0)
				{
					var prov = new TordeniaLogisticUnitIDProvider(Connection);
					prov.SetFullPalletToFalse(listOfMasterLuidToChange);
				}

				// If at least one line goes to an automation input location, the whole move is
				// queued once for XML export under the document type "WA.MVHE".
				var osswaProv = new TordeniaOseWarehouseAutomationProvider(Connection);
				//get production lines with input locations for WA
				bool createXMLForProdOrderMaterialLines = false;
				foreach (var move in bo.Lines)
				{
					if (osswaProv.GetAllInputLocationsForWA().Contains(move.DestinationStorageLocationCode))
					{
						createXMLForProdOrderMaterialLines = true;
						break;
					}
				}
				if (createXMLForProdOrderMaterialLines)
				{
					ExportMovesToQueue(new DocumentRef("WA.MVHE", Convert.ToInt32(movekey)));
				}

				// For each line, the integration line comes from BaseLine when the base type is
				// 2147483000, otherwise from the map read earlier, keyed by move line number. Only
				// values above 0 send a notice. Serial managed items send one notice per stored
				// serial number with quantity 1. Other items send one notice with the line
				// quantity and, when present, the first batch number.
				if (Foundation.Data.Sbo.DataObjects.StartUpValues.GetStartUpValues(Connection).IsBeasVersionSupportedByWMS)
				{
					var iprov = new BeasIntegrationProviderBase(Connection);
					foreach (TordeniaMoveLine ml in bo.Lines)
					{
						int beasLine = -1;
						if (ml.BaseType == "2147483000") /* "BEAS_MV"*/
						{
							beasLine = ml.BaseLine ?? -1;
						}
						else if (listOfBeasLinesToUpdate != null && ml.LineNum != null && listOfBeasLinesToUpdate.ContainsKey(ml.LineNum.Value))
						{
							beasLine = listOfBeasLinesToUpdate[ml.LineNum.Value];
						}

						if (beasLine > 0)
						{
							var item = new TordeniaItemAllConnectionsProvider(Connection).GetItemInfo(ml.ItemCode);
							if (item.HasSAPSerialNumber && item.ManageMethod == SboItemManageMethod.SerialNumber)
							{
								// The serial number query needs the saved entry and line number,
								// so a line lacking either gets no notice.
								if (ml.DocEntry == null)
									continue;
								if (ml.LineNum == null)
									continue;
								var listOfSerialNumbers = new List<string>();

								string query = SboCommands.GetQueryGetSerialNumbersForMoveLine(ml.DocEntry.Value, ml.LineNum.Value, Connection.DbTool);
								var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection);
								while (!recordset.EoF)
								{
									string serialNumber = recordset.GetTypedValue<string>("SerialNumber");
									if (!string.IsNullOrEmpty(serialNumber))
									{
										listOfSerialNumbers.Add(serialNumber);
									}
									recordset.MoveNext();
								}
								foreach (var serialNr in listOfSerialNumbers)
								{
									iprov.SendNotificationOnMovedMaterial(ml.BaseType, ml.BaseEntry, ml.BaseLine, beasLine, ml.ItemCode, destWarehouseCode, ml.DestinationStorageLocationCode, 1, serialNr, ml.DestinationLogisticUnitIdentKey);
								}
								continue;

							}
							string batchNumber = null;
							if (item.HasBatchnumber && ml.ItemTransactionalInfoKey != null)
							{
								var itriProv = new TordeniaItemTransactionalInfoProviderBase(Connection);
								var itriInfo = itriProv.GetBO(ml.ItemTransactionalInfoKey.Value, false);
								batchNumber = itriInfo?.BatchNumber1;
							}

							iprov.SendNotificationOnMovedMaterial(ml.BaseType, ml.BaseEntry, ml.BaseLine, beasLine, ml.ItemCode, destWarehouseCode, ml.DestinationStorageLocationCode, ml.Quantity, batchNumber, ml.DestinationLogisticUnitIdentKey);
						}
					}
				}

				// Only a completed scope commits. An exception anywhere above leaves the scope
				// uncompleted, so the save and its follow-up work are not committed.
				tranScope.Complete();
			}

			return movekey;
		}


		/// <summary>
		/// Maps each line number of the given move to the integration line from the query's
		/// BaseLine column. Rows whose BaseLine is -1 are left out.
		/// </summary>
		private TordeniaDictionary<int /*original BEAS movedocEntry*/ , int /*original BEAS moveline in detail table*/ > GetBeasLinesToMoveLines(int mvKey)
		{
			var result = new TordeniaDictionary<int, int>();
			string sqlQuery = SboCommands.GetQueryGetBeasLinesToMoveLines(mvKey, -1, Connection.DbTool);
			using (var recset = SboRecordsetHelperCommon.RunQuery(s_log, sqlQuery, Connection))
			{
				while (!recset.EoF)
				{
					int beasLine = recset.GetTypedValue<int>("BaseLine");
					if (beasLine != -1)
					{
						result.Add(recset.GetTypedValue<int>("LineNum"), beasLine);
					}
					recset.MoveNext();
				}
			}
			return result;
		}


		/// <summary>
		/// Before the line is stored, it uses up its base move order, pick list or weigh order line
		/// and updates stock locking. For pick list lines whose proposal line has base type "202",
		/// the base reference is swapped to that proposal's reference so a reservation can be
		/// added, then restored before base.AddLine, so the stored line keeps its own base. After
		/// storing, pick list lines get a new link and move-based lines have their link updated
		/// again.
		/// </summary>
		protected override void AddLine(SboBusinessObject bo, TordeniaBusinessObjectLine line)
		{
			TordeniaLinkPickListLastMoveProvider prov = new TordeniaLinkPickListLastMoveProvider(Connection);
			var moveBO = bo as TordeniaMove;
			var moveLine = line as TordeniaMoveLine;
			if (moveBO != null)
			{
				if (moveLine?.BaseType != null)
				{
					if (SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_MOHE, moveLine.BaseType))
					{
						TordeniaMoveOrderProvider prov2 = new TordeniaMoveOrderProvider(Connection);
						prov2.ConsumeMoveOrderLineByMoveLine(moveLine);
					}

					if (SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_PLHE, moveLine.BaseType))
					{
						TordeniaPickListProvider prov2 = new TordeniaPickListProvider(Connection);
						prov2.ConsumePickListLineByMoveLine(moveLine);
					}

					if (SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_WOHE, moveLine.BaseType))
					{
						TordeniaWeighOrderProviderCommon prov2 = new TordeniaWeighOrderProviderCommon(Connection);
						prov2.ConsumeWeighOrderLineByMoveLine(moveLine);
					}

					if (SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_MVHE, moveLine.BaseType))
					{
						prov.UpdateLink(moveLine);
					}

					// The original base reference is kept here because the block below may
					// overwrite it with the proposal's reference.
					var oriBaseType = moveLine.BaseType;
					var oriBaseEntry = moveLine.BaseEntry;
					var oriBaseline = moveLine.BaseLine;

					// Locking details are updated only for lines with both a base entry and a base
					// line. The pick list lookup below needs both as well.
					if (moveLine.BaseEntry != null && moveLine.BaseLine != null)
					{
						// inventory locking system:
						// We cannot find during Add the moveline entry should be locked to production because of customer 
						// make a move from PLHE to an output location from the production order already 
						var prov2 = new TordeniaInventoryLockingDetailProvider(Connection);
						prov2.UpdateInventoryLockingDetailsByMove(moveLine);
						if (moveLine.BaseType == SboBusinessObjects.TORDENIA_PLHE)
						{
							// is there a link to a PRDHE?
							TordeniaPickList plHead = new TordeniaPickListProvider(Connection).GetBO(moveLine.BaseEntry.Value);
							var plLine = plHead.Lines.FirstOrDefault(x => x.LineNum == moveLine.BaseLine.Value);
							if (plLine?.BaseEntry != null && plLine.BaseLine != null)
							{
								var plProposalLine = new TordeniaPickListProposalProviderBase(Connection).GetBO(plLine.BaseEntry.Value).Lines.FirstOrDefault(x => x.LineNum == plLine.BaseLine.Value);
								if (plProposalLine != null && plProposalLine.BaseType == "202")
								{
									//change the moveline to be added with linked to the PRD
									moveLine.BaseType = plProposalLine.BaseType;
									moveLine.BaseEntry = plProposalLine.BaseEntry;
									moveLine.BaseLine = plProposalLine.BaseLine;
								}
							}
						}
					}

					// Reached with base type "202" either from the line itself or from the swap
					// above. A reservation is added only when the query returns a row for this
					// entry and destination. A row Type of "D" is passed on as disassembly.
					if (moveLine.BaseType == "202")
					{
						if (moveLine.BaseEntry != null)
						{
							string sqlQuery = SboCommands.GetProductionOrderForLockingStockOnPickingToPickToLocation(moveLine.BaseEntry.Value, moveLine.DestinationStorageLocationCode, Connection.DbTool);
							using (var recset = SboRecordsetHelperCommon.RunQuery(s_log, sqlQuery, Connection))
							{
								if (!recset.EoF)
								{
									AddLockingToPrdForMoveLine(moveLine, recset.GetTypedValue<string>("Type") == "D");
								}
							}
						}
					}


					// Restoring the base reference here keeps the swap local to the reservation
					// step. The stored line and the link updates after base.AddLine see the
					// original reference.
					moveLine.BaseType = oriBaseType;
					moveLine.BaseEntry = oriBaseEntry;
					moveLine.BaseLine = oriBaseline;
				}
			}
			base.AddLine(bo, line);

			if (SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_PLHE, moveLine.BaseType))
			{
				prov.AddLink(moveLine);
			}

			if (SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_MVHE, moveLine.BaseType))
			{
				prov.UpdateLink(moveLine);
			}
		}

		/// <summary>
		/// Creates a RESERVED locking detail at item detail level on the destination side of the
		/// line: its location, unit, status and warehouse. Quantity is in base units, so 4 × 6 per
		/// unit gives 24. Without a base line, the production order line is looked up by item and
		/// the disassembly flag, and the method throws when none is found.
		/// </summary>
		private void AddLockingToPrdForMoveLine(TordeniaMoveLine moveLine, bool isDisassembly)
		{
			var prdLockingProv = new TordeniaInventoryLockingDetailProvider(Connection);
			var oseProv = new TordeniaOseProvider(Connection);
			using (var detail = prdLockingProv.GetNewBO())
			{
				detail.BaseEntry = moveLine.BaseEntry.Value;

				if (moveLine.BaseLine != null)
				{
					detail.BaseLine = moveLine.BaseLine.Value;
				}
				else
				{
					string sqlQuery = SboCommands.GetProductionOrderLineForNonPickedGoods(moveLine.BaseEntry.Value, moveLine.ItemCode, isDisassembly, Connection.DbTool);
					using (var recset = SboRecordsetHelperCommon.RunQuery(s_log, sqlQuery, Connection))
					{
						if (recset.EoF)
						{
							throw new FensanixException(FensanixErrors.ProductionOrderLineNotFound(s_log, moveLine.BaseEntry.Value, moveLine.ItemCode));
						}

						detail.BaseLine = recset.GetTypedValue<int>("LineNum");
					}
				}

				detail.BaseType = moveLine.BaseType;
				detail.InventoryLockingLevel = TordeniaInventoryLockingLevel.ItemDetail;
				detail.InventoryLockStatusCode = "RESERVED";
				detail.ItemCode = moveLine.ItemCode;
				detail.ItemTransactionalInfoKey = moveLine.ItemTransactionalInfoKey;
				detail.LogisticUnitIdentKey = moveLine.DestinationLogisticUnitIdentKey;
				detail.TordeniaWhsCode = oseProv.GetTordeniaWarehouseInfo(moveLine.DestinationStorageLocationCode).TordeniaWarehouseCode;
				detail.QualityStatusCode = moveLine.DestinationQualityStatusCode;
				detail.Quantity = moveLine.Quantity * moveLine.QuantityPerUom;
				detail.QuantityUom2 = moveLine.QuantityUom2;
				detail.StorageLocationCode = moveLine.DestinationStorageLocationCode;
				detail.Uom2 = moveLine.Uom2;
				prdLockingProv.AddBO(detail);
			}
		}

		/// <summary>
		/// Move lines are never deleted: any TordeniaMoveLine throws here, so the inherited delete
		/// is reached only for other line types.
		/// </summary>
		protected override void DeleteLine(TordeniaBusinessObjectLine line)
		{
			TordeniaMoveLine moveLine = line as TordeniaMoveLine;
			if (moveLine != null)
			{
				throw new FensanixException(FensanixErrors.MoveLineCanNotBeDeleted(s_log, moveLine.DocEntry, moveLine.LineNum));
			}
			base.DeleteLine(line);
		}

		/// <summary>
		/// Cancelling runs the inherited delete and the Cancel notification in one scope, so
		/// neither is committed without the other.
		/// </summary>
		public override void DeleteBO(TordeniaMove bo)
		{
			using (TransactionScope tranScope = TordeniaDbConnection.GetNewTransactionScope())
			{
				base.DeleteBO(bo);
				RunTransactionNotification(bo, SboTransactionType.Cancel);
				tranScope.Complete();
			}
		}

		/// <summary>
		/// Update and its Update notification are committed together or not at all.
		/// </summary>
		public override void UpdateBO(TordeniaMove bo, bool onlyUpdateHeader, bool baseDocumentIsClosing)
		{
			using (TransactionScope tranScope = TordeniaDbConnection.GetNewTransactionScope())
			{
				base.UpdateBO(bo, onlyUpdateHeader, baseDocumentIsClosing);
				RunTransactionNotification(bo, SboTransactionType.Update);
				tranScope.Complete();
			}
		}

		#endregion


		#region Make move XML

		/// <summary>
		/// Moves one move order line with a quantity chosen by the user in base units. Passing that
		/// line number makes MakeMove stop after it.
		/// </summary>
		public void MakeMoveFromMoveOrderLine(int moDocEntry, int moLineNum, double quantity, double? quantityUom2, string destinationStorageLocationCode, int? destinationLogisticUnitIdentKey, ReasonInfo reasonInfo)
		{
			using (var mo = new TordeniaMoveOrderProvider(Connection).GetBO(moDocEntry))
			{
				MakeMove(mo, moLineNum, quantity, quantityUom2, destinationStorageLocationCode, destinationLogisticUnitIdentKey, reasonInfo);
			}
		}

		/// <summary>
		/// Moves every open line of the move order. A null line number and a zero quantity select
		/// the open quantity, or the put-away stock calculation, inside MakeMove.
		/// </summary>
		public void MakeMoveFromMoveOrder(int moDocEntry, string destinationStorageLocationCode, int? destinationLogisticUnitIdentKey, ReasonInfo reasonInfo)
		{
			using (var mo = new TordeniaMoveOrderProvider(Connection).GetBO(moDocEntry))
			{
				MakeMove(mo, null, 0, null, destinationStorageLocationCode, destinationLogisticUnitIdentKey, reasonInfo);
			}
		}

		/// <summary>
		/// Builds and saves one move from a move order, throwing for any other document type. Each
		/// open line is converted with a quantity chosen three ways: the caller's quantity, open
		/// quantity limited by actual stock for whole put-away orders moved in one go, or the open
		/// quantity. Lines without a quality status are split across the inventory records found
		/// for them.
		/// </summary>
		private void MakeMove(ITordeniaDocument doc, int? lineNum, double quantity, double? quantityUom2, string destinationStorageLocationCode, int? destLogUnitIdentKey, ReasonInfo reasonInfo)
		{
			bool extraLUIDOnDocumentLevel = false;
			using (TransactionScope tranScope = TordeniaDbConnection.GetNewTransactionScope())
			{
				var oseProv = new TordeniaOseStorageLocationProvider(Connection);
				using (TordeniaMove move = GetNewBO())
				{
					if (doc is TordeniaMoveOrder)
					{
						var invProv = new TordeniaInventoryProvider(Connection);
						TordeniaMoveOrder mo = (TordeniaMoveOrder)doc;
						// The stock-limited put-away mode applies only when the whole order is
						// moved (no line number), its type is put-away and its units can or must
						// move in one go.
						if (mo.MoveLogUnitIn1Time == TordeniaMoveInOneTime.CanBeInOneTime || mo.MoveLogUnitIn1Time == TordeniaMoveInOneTime.MustBeMovedInOneTime)
						{
							if (mo.MoveOrderType == TordeniaMoveOrderType.PutAway && lineNum == null)
							{
								extraLUIDOnDocumentLevel = true;
							}
						}
						foreach (TordeniaMoveOrderLine line in mo.Lines)
						{
							if (lineNum != null && line.LineNum != lineNum)
								continue;
							if (line.LineStatus == TordeniaDocumentLineStatus.Open)
							{
								TordeniaMoveLine moveLine = GetNewAddedLine(move);
								moveLine.BaseEntry = doc.DocEntry;
								moveLine.BaseLine = line.LineNum;
								moveLine.BaseType = doc.ObjType;
								
								if (reasonInfo != null)
								{
									moveLine.ReasonCode = reasonInfo.ReasonCode;
									moveLine.ReasonFreeText = reasonInfo.ReasonFreeText;
									moveLine.ReasonLocationCode = reasonInfo.ReasonLocationCode;
								}
								moveLine.ItemTransactionalInfoKey = line.ItemTransactionalInfoKey;
								moveLine.DestinationStorageLocationCode = destinationStorageLocationCode;
								moveLine.DestinationLogisticUnitIdentKey = destLogUnitIdentKey;
								moveLine.ItemCode = line.ItemCode;
								moveLine.ItemDescription = line.ItemDescription;
								moveLine.SourceLogisticUnitIdentKey = line.SourceLogisticUnitIdentKey;

								double quan;

								double? uom2 = null;

								// With a line number, the caller's quantity is in base units and
								// is divided by QuantityPerUom, so 24 with 6 per unit gives 4. In
								// put-away mode the stock found is converted the same way and the
								// smaller of it and the open quantity is used, with the second
								// unit limited likewise.
								if (lineNum != null)
								{
									//quantity via selectionscreen
									quan = quantity / line.QuantityPerUom;
									uom2 = quantityUom2;
								}
								else if (extraLUIDOnDocumentLevel)
								{
									//putaway with 1 destination luid => makemove will calculate move qty,source luid, destination ... temporary move if stock is not all in 1 bin
									double actualQty = invProv.GetStockQuantity(line.ItemCode, line.ItemTransactionalInfoKey, true, null, null, line.SourceStorageLocationCode, line.QualityStatusCode, line.SourceLogisticUnitIdentKey, false, true, true, out double? stockQuantityU2);
									actualQty /= line.QuantityPerUom;
									quan = Math.Min(line.OpenQuantity, actualQty);

									if (stockQuantityU2.HasValue && line.OpenQuantityUom2.HasValue)
										uom2 = Math.Min(line.OpenQuantityUom2.Value, stockQuantityU2.Value);
								}
								else
								{
									//"normal" makemove
									quan = line.OpenQuantity;
									uom2 = line.OpenQuantityUom2;
								} 
								moveLine.Uom2 = line.Uom2;
								moveLine.QuantityUom2 = uom2;
								moveLine.Quantity = quan;
								moveLine.SourceStorageLocationCode = line.SourceStorageLocationCode;
								moveLine.QuantityPerUom = line.QuantityPerUom;
								moveLine.Uom = line.Uom;

								// With no status on the order line, the inventory report decides
								// the statuses. The first record sets this line's statuses. If it
								// holds less than needed, the line takes that record's quantity
								// and extra lines are added from later records until the need is
								// covered. For 10 needed: a first record of 6 leaves 4, a second
								// record of 5 gives an extra line of 4, and the loop stops.
								if (string.IsNullOrEmpty(line.QualityStatusCode))
								{
									var invReport = new InventoryReportParams { AddIsColumnNull = true, IncludePurchaseDeliveryData = false, GroupBy = InventoryReportGroupByParameter.Detail };
									invReport.ItemCodeFrom = line.ItemCode;
									if (line.SourceLogisticUnitIdentKey != null)
										invReport.LUID = line.SourceLogisticUnitIdentKey.Value.ToString();
									invReport.StorageLocationFrom = line.SourceStorageLocationCode;
									if (line.ItemTransactionalInfoKey != null)
										invReport.ItemTransactionalInfoKey = line.ItemTransactionalInfoKey.Value.ToString();

									// The remaining need starts in base units (Quantity ×
									// QuantityPerUom), the same units as the inventory report
									// quantities it is reduced by.
									double availableMoveLogQtyNextLine = moveLine.Quantity * moveLine.QuantityPerUom;
									double? availableMoveLogQtyNextLineU2 = null;
									if (moveLine.QuantityUom2.HasValue)
									{
										// Ratio of base quantity to second-unit quantity. It is
										// used below to set QuantityPerUom on split lines when the
										// item has a second unit.
										availableMoveLogQtyNextLineU2 = availableMoveLogQtyNextLine / moveLine.QuantityUom2.Value;
									}

									using (TordeniaInventoryReportView inv = invProv.GetInventoryReport(invReport))
									{
										// Only handle 1 line on this level, the others will be "linked" with the status,uom2
										if (!inv.EoF)
										{
											// The destination status is mapped through the
											// destination location's configured status, starting
											// from the status of the stock record.
											moveLine.DestinationQualityStatusCode = oseProv.GetQualityStatusForLocation(moveLine.DestinationStorageLocationCode, inv.QualityStatusCode);
											moveLine.SourceQualityStatusCode = inv.QualityStatusCode;

											availableMoveLogQtyNextLine -= inv.Quantity;
											if (availableMoveLogQtyNextLine > 0)
											{
												moveLine.Quantity = inv.Quantity / moveLine.QuantityPerUom;
												if (availableMoveLogQtyNextLineU2.HasValue)
												{
													moveLine.QuantityPerUom = inv.Quantity / availableMoveLogQtyNextLineU2.Value;
												}

												inv.MoveNext();//breaks in next iteration

												while (!inv.EoF)
												{
													TordeniaMoveLine moveLine2 = GetNewAddedLine(move);
													moveLine2.BaseEntry = moveLine.BaseEntry;
													moveLine2.BaseLine = moveLine.BaseLine;
													moveLine2.BaseType = moveLine.BaseType;
													moveLine2.ReasonCode = moveLine.ReasonCode;
													moveLine2.ReasonFreeText = moveLine.ReasonFreeText;
													moveLine2.ReasonLocationCode = moveLine.ReasonLocationCode;

													moveLine2.ItemTransactionalInfoKey = moveLine.ItemTransactionalInfoKey;
													moveLine2.DestinationStorageLocationCode = moveLine.DestinationStorageLocationCode;
													moveLine2.DestinationLogisticUnitIdentKey = moveLine.DestinationLogisticUnitIdentKey;
													moveLine2.ItemCode = moveLine.ItemCode;
													moveLine2.ItemDescription = moveLine.ItemDescription;
													// The source unit is copied as is, so this split path
													// also works for an order line without a source unit.
													moveLine2.SourceLogisticUnitIdentKey = moveLine.SourceLogisticUnitIdentKey;

													moveLine2.Uom2 = moveLine.Uom2;
													moveLine2.SourceStorageLocationCode = moveLine.SourceStorageLocationCode;
													moveLine2.QuantityPerUom = moveLine.QuantityPerUom;
													moveLine2.Uom = moveLine.Uom;

													moveLine2.DestinationQualityStatusCode = oseProv.GetQualityStatusForLocation(moveLine.DestinationStorageLocationCode, inv.QualityStatusCode);
													moveLine2.SourceQualityStatusCode = inv.QualityStatusCode;

													double moveQty = Math.Min(inv.Quantity, availableMoveLogQtyNextLine);
													moveLine2.Quantity = moveQty; //QPU based on quantity of lines of the move
													if (availableMoveLogQtyNextLineU2.HasValue)
														moveLine2.QuantityPerUom = moveQty / availableMoveLogQtyNextLineU2.Value;

													availableMoveLogQtyNextLine -= moveQty;
													inv.MoveNext();
													if (availableMoveLogQtyNextLine <= 0)
														break;
												}
											}
										}
									}
								}
								else
								{
									moveLine.DestinationQualityStatusCode = oseProv.GetQualityStatusForLocation(moveLine.DestinationStorageLocationCode, line.QualityStatusCode);
									moveLine.SourceQualityStatusCode = line.QualityStatusCode;
								}
								// With a line number, only that order line is used, even if more
								// lines share it.
								if (lineNum != null)
									break;
							}
						}
						// Saved inside the outer scope, so the move and any carrier clean-up it
						// triggers commit together with it.
						AddBO(move);
					}
					else
					{
						throw new FensanixException(FensanixErrors.InvalidBaseTypeForMakingMove(s_log, doc));
					}
				}
				tranScope.Complete();
			}
		}

		/// <summary>
		/// Computes the same lines as MakeMove for a move order but returns them instead of saving.
		/// Differences from MakeMove: destination statuses copy the stock status without location
		/// mapping, and the remaining need starts from Quantity without multiplying by
		/// QuantityPerUom. Split lines are added to the result before the line they were split
		/// from.
		/// </summary>
		public List<MoveItemInfo> GetMoveItemInfoListFromMoveOrder(int docEntry, int? lineNum, double quantity, double? quantityUom2)
		{
			bool extraLUIDOnDocumentLevel = false;
			var result = new List<MoveItemInfo>();
			using (var mo = new TordeniaMoveOrderProvider(Connection).GetBO(docEntry))
			{
				var invProv = new TordeniaInventoryProvider(Connection);

				if (mo.MoveLogUnitIn1Time == TordeniaMoveInOneTime.CanBeInOneTime || mo.MoveLogUnitIn1Time == TordeniaMoveInOneTime.MustBeMovedInOneTime)
				{
					if (mo.MoveOrderType == TordeniaMoveOrderType.PutAway && lineNum == null)
					{
						extraLUIDOnDocumentLevel = true;
					}
				}

				foreach (TordeniaMoveOrderLine line in mo.Lines)
				{
					if (lineNum != null && line.LineNum != lineNum)
						continue;
					// Closed or otherwise non-open lines are skipped, so an order with no open
					// lines returns an empty list.
					if (line.LineStatus != TordeniaDocumentLineStatus.Open)
						continue;
					var moveLine = new MoveItemInfo();
					moveLine.BaseEntry = mo.DocEntry;
					moveLine.BaseLine = line.LineNum;
					moveLine.BaseType = mo.ObjType;
					moveLine.ItemTransactionalInfoKey = line.ItemTransactionalInfoKey;
					moveLine.ItemCode = line.ItemCode;
					moveLine.ItemDescription = line.ItemDescription;
					moveLine.SourceLogisticUnitIdentKey = line.SourceLogisticUnitIdentKey;

					double quan;

					double? uom2 = null;

					if (lineNum != null)
					{
						//quantity via selectionscreen
						quan = quantity / line.QuantityPerUom;
						uom2 = quantityUom2;
					}
					else if (extraLUIDOnDocumentLevel)
					{
						//putaway with 1 destination luid => makemove will calculate move qty,source luid, destination ... temporary move if stock is not all in 1 bin
						double actualQty = invProv.GetStockQuantity(line.ItemCode, line.ItemTransactionalInfoKey, true, null, null, line.SourceStorageLocationCode, line.QualityStatusCode, line.SourceLogisticUnitIdentKey, false, true, true, out double? stockQuantityU2);
						actualQty /= line.QuantityPerUom;
						quan = Math.Min(line.OpenQuantity, actualQty);
						if (stockQuantityU2.HasValue && line.OpenQuantityUom2.HasValue)
							uom2 = Math.Min(line.OpenQuantityUom2.Value, stockQuantityU2.Value);
					}
					else
					{
						//"normal" makemove
						quan = line.OpenQuantity;
						uom2 = line.OpenQuantityUom2;
					}
					moveLine.Uom2 = line.Uom2;
					moveLine.QuantityUom2 = uom2;
					moveLine.Quantity = quan;
					moveLine.SourceLocationCode = line.SourceStorageLocationCode;
					moveLine.QuantityPerUom = line.QuantityPerUom;
					moveLine.Uom = line.Uom;

					if (string.IsNullOrEmpty(line.QualityStatusCode))
					{
						var invReport = new InventoryReportParams { AddIsColumnNull = true, IncludePurchaseDeliveryData = false, GroupBy = InventoryReportGroupByParameter.Detail };
						invReport.ItemCodeFrom = line.ItemCode;
						if (line.SourceLogisticUnitIdentKey != null)
							invReport.LUID = line.SourceLogisticUnitIdentKey.Value.ToString();
						invReport.StorageLocationFrom = line.SourceStorageLocationCode;
						if (line.ItemTransactionalInfoKey != null)
							invReport.ItemTransactionalInfoKey = line.ItemTransactionalInfoKey.Value.ToString();

						double availableMoveLogQtyNextLine = moveLine.Quantity;
						double? availableMoveLogQtyNextLineU2 = null;
						if (moveLine.QuantityUom2.HasValue)
						{
							availableMoveLogQtyNextLineU2 = moveLine.Quantity / moveLine.QuantityUom2.Value;
						}
						using (TordeniaInventoryReportView inv = invProv.GetInventoryReport(invReport))
						{
							// Only handle 1 line on this level, the others will be "linked" with the status,uom2
							if (!inv.EoF)
							{
								moveLine.DestinationQualityStatusCode = inv.QualityStatusCode;
								moveLine.SourceQualityStatusCode = inv.QualityStatusCode;

								availableMoveLogQtyNextLine -= inv.Quantity;
								if (availableMoveLogQtyNextLine > 0)
								{
									moveLine.Quantity = inv.Quantity;
									if (availableMoveLogQtyNextLineU2.HasValue)
									{
										moveLine.QuantityPerUom = inv.Quantity / availableMoveLogQtyNextLineU2.Value;
									}

									inv.MoveNext();//breaks in next iteration

									while (!inv.EoF)
									{
										var moveLine2 = new MoveItemInfo();

										moveLine2.BaseEntry = moveLine.BaseEntry;
										moveLine2.BaseLine = moveLine.BaseLine;
										moveLine2.BaseType = moveLine.BaseType;

										moveLine2.ItemTransactionalInfoKey = moveLine.ItemTransactionalInfoKey;
										moveLine2.ItemCode = moveLine.ItemCode;
										moveLine2.ItemDescription = moveLine.ItemDescription;
										moveLine2.SourceLogisticUnitIdentKey = moveLine.SourceLogisticUnitIdentKey;

										moveLine2.Uom2 = moveLine.Uom2;
										moveLine2.SourceLocationCode = moveLine.SourceLocationCode;
										moveLine2.QuantityPerUom = moveLine.QuantityPerUom;
										moveLine2.Uom = moveLine.Uom;

										moveLine2.DestinationQualityStatusCode = inv.QualityStatusCode;
										moveLine2.SourceQualityStatusCode = inv.QualityStatusCode;

										double moveQty = Math.Min(inv.Quantity, availableMoveLogQtyNextLine);
										moveLine2.Quantity = moveQty; //QPU based on quantity of lines of the move
										if (availableMoveLogQtyNextLineU2.HasValue)
											moveLine2.QuantityPerUom = moveQty / availableMoveLogQtyNextLineU2.Value;

										availableMoveLogQtyNextLine -= moveQty;
										inv.MoveNext();
										result.Add(moveLine2);
										if (availableMoveLogQtyNextLine <= 0)
											break;
									}
								}
							}
						}
					}
					else
					{
						moveLine.DestinationQualityStatusCode = line.QualityStatusCode;
						moveLine.SourceQualityStatusCode = line.QualityStatusCode;
					}

					// The main line is appended after any split lines created for it, and the loop
					// stops here when one line number was asked for.
					result.Add(moveLine);
					if (lineNum != null)
						break;
				}
			}
			return result;
		}

		#endregion

		#region SSCC logic

		/// <summary>
		/// Runs the carrier clean-up only when the company keeps all carriers on one location,
		/// found from the warehouse of the given location. It returns true only when a move was
		/// actually saved.
		/// </summary>
		public bool CreateMoveForLogisticUnitsWithOnlyLogisticCarriersIfConfigured(string startStorageLocationCode)
		{
			Validate.IsNotNullOrEmpty(startStorageLocationCode, nameof(startStorageLocationCode));

			s_log.DebugFormat("Trying to create a move for logistic units with only logistic carriers on it for the warehouse where the storage location '{0}' is located.", startStorageLocationCode);

			var prov = new TordeniaOseCompanyProvider(Connection);
			string defaultStorageLocationCode;
			if (prov.AreAllLogisticCarriersStoredOnOneStorageLocation(startStorageLocationCode, out defaultStorageLocationCode) &&
				CreateMoveForLogisticUnitsWithOnlyLogisticCarriers(defaultStorageLocationCode))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Moves carriers off units that hold nothing else onto the default carrier location,
		/// without a destination unit. Stock locked on the same ITRI key, item, status, location
		/// and unit is subtracted first: 10 on stock with 4 locked moves 6, and 10 with 10 locked
		/// adds no line. The move is saved with the clean-up disabled, and true is returned only
		/// when it had lines.
		/// </summary>
		private bool CreateMoveForLogisticUnitsWithOnlyLogisticCarriers(string defaultStorageLocationCode)
		{
			s_log.DebugFormat("CreateMoveForLogisticUnitsWithOnlyLogisticCarriers-Trying to create a move for logistic units with only logistic carriers on it for the warehouse where the default storage location (the storage location where the logistic carriers must be stored) is '{0}'.", defaultStorageLocationCode);

			var ossWhs = new TordeniaOseProvider(Connection);
			var ossWhsInfo = ossWhs.GetTordeniaWarehouseInfo(defaultStorageLocationCode);
			var ossLoc = new TordeniaOseStorageLocationProvider(Connection);

			string query = SboCommands.GetQueryGetLogisticUnitsWithOnlyLogisticCarriers(ossWhsInfo.TordeniaWarehouseCode, ossWhsInfo.StorageLocationCodeLogisticCarriers, Connection.DbTool);


			using (var recset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
			{
				if (recset.RecordCount > 0)
				{
					var listOfLockedQuantityPerWarehouse = new TordeniaDictionary<string, double>();

					query = SboCommands.GetQueryGetLockingForLogisticUnitsWithOnlyLogisticCarriers(ossWhsInfo.TordeniaWarehouseCode, ossWhsInfo.StorageLocationCodeLogisticCarriers, Connection.DbTool);

					using (var recLock = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
					{
						while (!recLock.EoF)
						{
							// Key parts are ITRI key, item, status, location and unit, with -1
							// standing in for a missing ITRI key or unit so both queries build
							// matching keys.
							var lineKey = string.Format("{0}|{1}|{2}|{3}|{4}", recLock.GetTypedValue<int?>("ItemTransactionalInfoKey") ?? -1, recLock["ItemCode"], recLock["QualityStatusCode"], recLock["StorLocCode"], recLock.GetTypedValue<int?>("LogUnitIdentKey") ?? -1);
							if (!listOfLockedQuantityPerWarehouse.ContainsKey(lineKey))
							{
								listOfLockedQuantityPerWarehouse.Add(lineKey, 0);
							}
							// Several lock rows with the same key are summed.
							listOfLockedQuantityPerWarehouse[lineKey] += recLock["Quantity"];
							recLock.MoveNext();
						}
					}

					var oseProv = new TordeniaOseCompanyProvider(Connection);
					var oseCompanyInfo = oseProv.GetCompanyInfo();

					s_log.DebugFormat("CreateMoveForLogisticUnitsWithOnlyLogisticCarriers-Logistic units are found. So a move will be created.");
					using (TordeniaMove move = GetNewBO())
					{
						while (!recset.EoF)
						{
							double Quantity = recset["Quantity"];
							var lineKey = string.Format("{0}|{1}|{2}|{3}|{4}", recset.GetTypedValue<int?>("ItemTransactionalInfoKey") ?? -1, recset["ItemCode"], recset["QualityStatusCode"], recset["StorLocCode"], recset.GetTypedValue<int?>("LogUnitIdentKey") ?? -1);
							if (listOfLockedQuantityPerWarehouse.ContainsKey(lineKey))
							{
								Quantity -= listOfLockedQuantityPerWarehouse[lineKey];
							}
							if (Quantity > 0)
							{
								TordeniaMoveLine moveLine = GetNewAddedLine(move);
								moveLine.ItemTransactionalInfoKey = recset.GetTypedValue<int?>("ItemTransactionalInfoKey");
								moveLine.DestinationLogisticUnitIdentKey = null;
								moveLine.DestinationStorageLocationCode = defaultStorageLocationCode;
								moveLine.ItemCode = recset["ItemCode"];
								moveLine.ItemDescription = recset["ItemName"];
								// The move line takes the quantity left after subtracting locks,
								// so locked stock stays where it is.
								moveLine.Quantity = Quantity;
								moveLine.SourceLogisticUnitIdentKey = recset.GetTypedValue<int?>("LogUnitIdentKey");
								moveLine.SourceQualityStatusCode = recset["QualityStatusCode"];
								moveLine.SourceStorageLocationCode = recset["StorLocCode"];
								// The destination status is the company's carrier status, mapped
								// through the default location's configured status.
								moveLine.DestinationQualityStatusCode = ossLoc.GetQualityStatusForLocation(moveLine.DestinationStorageLocationCode, oseCompanyInfo.QualityStatusCodeForLogisticCarriers);

								moveLine.Uom = recset.GetTypedValue<string>("InvntryUom");
								moveLine.QuantityPerUom = 1;

								s_log.DebugFormat("CreateMoveForLogisticUnitsWithOnlyLogisticCarriers-The logistic unit '{0}' with item Code '{1}' and quantity '{2}' is added to the move and will be moved to the default storage location for logisic carriers.", moveLine.SourceLogisticUnitIdentKey, moveLine.ItemCode, moveLine.Quantity);
							}
							recset.MoveNext();
						}
						if (move.Lines.Count > 0)
						{
							AddBO(move, true);
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Asks the move order provider to close each move order referenced by the move, once per
		/// distinct entry. Whether one actually closes is decided by CloseMoveOrderIfPossible.
		/// </summary>
		private void CloseMoveOrdersWithOnlyLogisticCarriers(TordeniaMove move)
		{
			Collection<int> listOfMoveOrderEntries = new Collection<int>();
			foreach (TordeniaMoveLine moveLine in move.Lines)
			{
				if (SboHelperBase.IsSameObjectType(SboBusinessObjects.TORDENIA_MOHE, moveLine.BaseType))
				{
					if (moveLine.BaseEntry != null)
					{
						if (!listOfMoveOrderEntries.Contains(moveLine.BaseEntry.Value))
							listOfMoveOrderEntries.Add(moveLine.BaseEntry.Value);
					}
				}
			}
			foreach (int entry in listOfMoveOrderEntries)
			{
				var provider = new TordeniaMoveOrderProvider(Connection);
				provider.CloseMoveOrderIfPossible(entry);
			}
		}

		/// <summary>
		/// Runs the query from GetQueryGetAllMoveLines for one move and returns its rows as a view.
		/// </summary>
		public ViewObjects.TordeniaGetAllMoveLinesView GetAllMoveLines(int moveKey, ArchivingInfo archivingInfo)
		{
			s_log.Debug("Getting all move lines");
			TordeniaCommandProviderInternal bwProv = new TordeniaCommandProviderInternal(Connection);
			string sqlQuery = GetQueryGetAllMoveLines(moveKey, Connection.DbTool, archivingInfo);
			return bwProv.RunQuery<TordeniaGetAllMoveLinesView>(sqlQuery);
		}

		public static string GetQueryGetAllMoveLines(int? moveKey, Foundation.Data.DbClient.DbTool dbTool, ArchivingInfo archivingInfo)
		{
			return SboCommands.GetQueryGetAllMoveLines(moveKey, dbTool, archivingInfo);
		}

		/// <summary>
		/// Moves one unit while marking its lines so CheckBO does not reject a locked destination
		/// location.
		/// </summary>
		public void MakeAdHocMoveForOneLUIDToLockedDestination(int luid, string destinationLocationCode)
		{
			MakeAdHocMoveForLUIDs(new Collection<int> { luid }, destinationLocationCode, null, null, null, null, DO_NOT_CHECK_DESTINATION_LOCATION_FOR_LOCKING, null);
		}

		public void MakeAdHocMoveForLUIDs(IList<int> luids, string destinationLocationCode, string baseType, int? baseEntry)
		{
			MakeAdHocMoveForLUIDs(luids, destinationLocationCode, baseType, baseEntry, null);
		}

		public Collection<DocumentRef> MakeAdHocMoveForLUIDs(IList<int> luids, string destinationLocationCode, string baseType, int? baseEntry, TordeniaDictionary<int, Collection<MoveItemInfo>> listOfSerialNumbers)
		{
			return MakeAdHocMoveForLUIDs(luids, destinationLocationCode, baseType, baseEntry, listOfSerialNumbers, null, null, null);
		}


		/// <summary>
		/// Make a move for a collection of LUIDs.
		/// </summary>
		/// <param name="luids">The luids which must be moved to the new location.</param>
		/// <param name="destinationLocationCode">The destination location of the move.</param>
		/// <param name="baseType">The base type of the move (can be null).</param>
		/// <param name="baseEntry">The base entry of the move  (can be null).</param>
		/// <param name="listOfSerialNumbers">The list of serial numbers of type-> $"{TordeniaItemTransactionalInfoKey}|{LUID}", In the dictionary the LUID is the key. (can be null).</param>
		public Collection<DocumentRef> MakeAdHocMoveForLUIDs(IList<int> luids, string destinationLocationCode, string baseType, int? baseEntry, TordeniaDictionary<int, Collection<MoveItemInfo>> listOfSerialNumbers, int? masterLuid, string information1, ReasonInfo reasonInfo)
		{
			var createDocuments = new Collection<DocumentRef>();
			using (TransactionScope tranScope = TordeniaDbConnection.GetNewTransactionScope())
			{
				IList<MoveItemInfo> moveItemInfoList = new List<MoveItemInfo>();

				foreach (var luid in luids)
				{
					DocumentRef luidCreatedMove;

					if (!MovePickedLUIDToLocation(luid, destinationLocationCode, reasonInfo, out luidCreatedMove))
					{
						TordeniaOseProvider oseProvider = new TordeniaOseProvider(Connection);
						// Destination warehouse info is looked up again for each unit, although it
						// depends only on the destination.
						var warehouseInfo = oseProvider.GetTordeniaWarehouseInfo(destinationLocationCode);
						AddLuidsToMoveItemInfoList(destinationLocationCode, baseType, baseEntry, listOfSerialNumbers, masterLuid, luid, warehouseInfo, information1, reasonInfo, ref moveItemInfoList);
					}
					else
					{
						// A packed move that created a document is added to the result.
						if (luidCreatedMove != null)
							createDocuments.Add(luidCreatedMove);
					}
				}

				var createdMoves = MakeMoveFromMoveItemInfoList(moveItemInfoList);

				if (createdMoves != null)
				{
					foreach (var adHocCreatedMove in createdMoves)
					{
						createDocuments.Add(adHocCreatedMove);
					}
				}

				tranScope.Complete();
			}

			return createDocuments.Count == 0 ? null : createDocuments;
		}

		/// <summary>
		/// Appends one line per stock record on the unit, keeping the unit on both sides and the
		/// status unchanged, with quantities in base units. A null or empty list is replaced by a
		/// new list, so callers must use the list handed back through ref. A master unit different
		/// from the unit is validated, throwing when invalid. Serial numbers are taken from the
		/// first entry for the unit that matches ITRI key, source warehouse and item.
		/// </summary>
		private void AddLuidsToMoveItemInfoList(string destinationLocationCode, string baseType, int? baseEntry, TordeniaDictionary<int, Collection<MoveItemInfo>> listOfSerialNumbers, int? masterLuid, int luid, TordeniaOseWarehouseInfo destWhsInfo, string information1, ReasonInfo reasonInfo, ref IList<MoveItemInfo> list)
		{
			if (list == null || list.Count == 0)
			{
				list = new List<MoveItemInfo>();
			}

			var itemProv = new TordeniaItemAllConnectionsProvider(Connection);

			string query = SboCommands.GetProductOnSSCC(null, null, luid, Connection.DbTool);

			using (var recset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
			using (DataSet ds = SboRecordsetHelperCommon.ConvertRecordsetToDataSet(s_log, recset))
			{
				if (ds != null && ds.Tables.Count > 0)
				{
					foreach (System.Data.DataRow row in ds.Tables[0].Rows)
					{
						MoveItemInfo adHocMove = new MoveItemInfo();

						var productInfo = itemProv.GetCachedItemInfo(row["ItemCode"] as string);
						adHocMove.Reason = reasonInfo;

						adHocMove.ItemTransactionalInfoKey = Convertor.ConvertToInt32Nullable(row["ItemTransactionalInfoKey"]);
						adHocMove.DestinationLogisticUnitIdentKey = Convertor.ConvertToInt32Nullable(row["LogUnitIdentKey"]);
						adHocMove.SourceLogisticUnitIdentKey = adHocMove.DestinationLogisticUnitIdentKey;
						adHocMove.DestinationQualityStatusCode = row["QualityStatusCode"] as string;
						adHocMove.ItemCode = row["ItemCode"] as string;
						adHocMove.ItemDescription = row["ItemName"] as string;
						adHocMove.Quantity = Convert.ToDouble(row["Quantity"]);
						adHocMove.SourceLocationCode = row["StorLocCode"] as string;
						adHocMove.SourceTordeniaWhsCode = row["TordeniaWhsCode"] as string;
						adHocMove.SourceQualityStatusCode = row["QualityStatusCode"] as string;

						adHocMove.Uom = row["InvntryUom"] as string;
						adHocMove.QuantityPerUom = 1;
						if (productInfo.IsCatchWeightItem)
						{
							adHocMove.Uom2 = row["U_TORDENIA_UOM2"] as string;
							adHocMove.QuantityUom2 = Convertor.ConvertToDoubleNullable(row["QuantityUom2"]);
						}
						adHocMove.DestinationLocationCode = destinationLocationCode;
						adHocMove.DestinationTordeniaWhsCode = destWhsInfo.TordeniaWarehouseCode;
						adHocMove.Information1 = information1;
						if (masterLuid != null && masterLuid != adHocMove.DestinationLogisticUnitIdentKey)
						{
							var prov = new TordeniaLogisticUnitIDProvider(Connection);
							prov.CheckIfLuidIsValidMasterLuid(masterLuid.Value, throwExceptionIfInvalid: true);
							adHocMove.MasterLUID = masterLuid;
						}
						if (listOfSerialNumbers != null && listOfSerialNumbers.Count > 0 && listOfSerialNumbers.ContainsKey(luid))
						{
							foreach (MoveItemInfo itemInfo in listOfSerialNumbers[luid])
							{
								if (itemInfo.ItemTransactionalInfoKey == adHocMove.ItemTransactionalInfoKey && itemInfo.SourceTordeniaWhsCode == adHocMove.SourceTordeniaWhsCode && itemInfo.ItemCode == adHocMove.ItemCode)
								{
									adHocMove.ListOfSerialNumbers = itemInfo.ListOfSerialNumbers;
									break;
								}
							}
						}

						adHocMove.BaseType = baseType;
						adHocMove.BaseEntry = baseEntry;
						list.Add(adHocMove);
					}
				}
			}
		}

		/// <summary>
		/// Builds the same stock lines for several units in one query, without destination, base,
		/// reason or serial data, for callers that fill those in themselves.
		/// </summary>
		public List<MoveItemInfo> AddLuidsToMoveItemInfoList(IList<int> luids)
		{
			List<MoveItemInfo> result = new List<MoveItemInfo>();

			var itemProv = new TordeniaItemAllConnectionsProvider(Connection);
			string query = SboCommands.GetProductOnSSCC(null, null, luids, Connection.DbTool);

			using (var recset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
			using (DataSet ds = SboRecordsetHelperCommon.ConvertRecordsetToDataSet(s_log, recset))
			{
				if (ds != null && ds.Tables.Count > 0)
				{
					foreach (System.Data.DataRow row in ds.Tables[0].Rows)
					{
						MoveItemInfo adHocMove = new MoveItemInfo();

						var productInfo = itemProv.GetCachedItemInfo(row["ItemCode"] as string);

						adHocMove.ItemTransactionalInfoKey = Convertor.ConvertToInt32Nullable(row["ItemTransactionalInfoKey"]);
						adHocMove.DestinationLogisticUnitIdentKey = Convertor.ConvertToInt32Nullable(row["LogUnitIdentKey"]);
						adHocMove.SourceLogisticUnitIdentKey = adHocMove.DestinationLogisticUnitIdentKey;
						adHocMove.DestinationQualityStatusCode = row["QualityStatusCode"] as string;
						adHocMove.ItemCode = row["ItemCode"] as string;
						adHocMove.ItemDescription = row["ItemName"] as string;
						adHocMove.Quantity = Convert.ToDouble(row["Quantity"]);
						adHocMove.SourceLocationCode = row["StorLocCode"] as string;
						adHocMove.SourceTordeniaWhsCode = row["TordeniaWhsCode"] as string;
						adHocMove.SourceQualityStatusCode = row["QualityStatusCode"] as string;

						adHocMove.Uom = row["InvntryUom"] as string;
						adHocMove.QuantityPerUom = 1;
						if (productInfo.IsCatchWeightItem)
						{
							adHocMove.Uom2 = row["U_TORDENIA_UOM2"] as string;
							adHocMove.QuantityUom2 = Convertor.ConvertToDoubleNullable(row["QuantityUom2"]);
						}

						result.Add(adHocMove);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Puts each unit under a master unit. A new master unit is generated when none is given,
		/// and an existing master's location is used when no destination is given. Units are
		/// handled one by one, so each non-packed unit gets its own move or transfer documents. It
		/// returns null when nothing was created.
		/// </summary>
		public Collection<DocumentRef> MoveSubLuidsToNewOrExistingMasterLuid(IList<int> luids, int? masterLuid, string destinationLocationCode, string supplierPalletNumber, string baseType, int? baseEntry, TordeniaDictionary<int, Collection<MoveItemInfo>> listOfSerialNumbers, ReasonInfo reasonInfo)
		{
			var createDocuments = new Collection<DocumentRef>();
			using (TransactionScope tranScope = TordeniaDbConnection.GetNewTransactionScope())
			{
				TordeniaLogisticUnitIDProvider logUnitProvider = new TordeniaLogisticUnitIDProvider(Connection);
				TordeniaInventoryProvider invProvider = new TordeniaInventoryProvider(Connection);
				if (masterLuid == null)
				{
					masterLuid = logUnitProvider.GenerateNewLogisticUnit(supplierPalletNumber);
				}
				else if (String.IsNullOrEmpty(destinationLocationCode))
				{
					destinationLocationCode = invProvider.GetLocationOfLUID(masterLuid.Value);
				}


				foreach (var luid in luids)
				{
					DocumentRef luidCreatedMove;
					if (!MovePickedLUIDToLocation(luid, destinationLocationCode, reasonInfo, out luidCreatedMove, masterLUID: masterLuid))
					{
						TordeniaOseProvider oseProvider = new TordeniaOseProvider(Connection);
						var warehouseInfo = oseProvider.GetTordeniaWarehouseInfo(destinationLocationCode);
						IList<MoveItemInfo> moveItemInfoList = null;
						AddLuidsToMoveItemInfoList(destinationLocationCode, baseType, baseEntry, listOfSerialNumbers, masterLuid, luid, warehouseInfo, null, reasonInfo, ref moveItemInfoList);

						var moves = MakeMoveFromMoveItemInfoList(moveItemInfoList);
						if (moves != null)
						{
							foreach (var move in moves)
							{
								createDocuments.Add(move);
							}
						}
					}
					else
					{
						if (luidCreatedMove != null)
							createDocuments.Add(luidCreatedMove);
					}
				}

				tranScope.Complete();
			}
			return createDocuments.Count == 0 ? null : createDocuments;
		}

		/// <summary>
		/// With movePackedFullLogisticUnit, the first item's unit is treated as a packed unit when
		/// source and destination units match and it is based on a move order. That move order is
		/// closed only when the packed move succeeded. Otherwise the list goes through
		/// MakeMoveFromMoveItemInfoList, replacing the result collection. It returns null when
		/// nothing was created.
		/// </summary>
		public Collection<DocumentRef> MakeAdHocMove(IList<MoveItemInfo> list, int? luid, string destinationLocationCode, bool movePackedFullLogisticUnit = false)
		{
			int? moveOrderKey = null;
			Collection<DocumentRef> createDocuments = new Collection<DocumentRef>();
			using (TransactionScope tranScope = TordeniaDbConnection.GetNewTransactionScope())
			{
				if (movePackedFullLogisticUnit && list.Count > 0)
				{
					var firstItem = list[0];
					var sourceLUID = firstItem.SourceLogisticUnitIdentKey;
					var destinationLUID = firstItem.DestinationLogisticUnitIdentKey;
					var baseType = firstItem.BaseType;
					var baseEntry = firstItem.BaseEntry;
					if (sourceLUID == destinationLUID && SboHelperBase.IsSameObjectType(baseType, SboBusinessObjects.TORDENIA_MOHE))
					{
						luid = sourceLUID;
						moveOrderKey = baseEntry;
					}
				}

				bool movedAsPackedLuid = false;
				if (luid != null)
				{
					DocumentRef luidCreatedMove;
					if (MovePickedLUIDToLocation(luid.Value, destinationLocationCode, null, out luidCreatedMove))
					{
						movedAsPackedLuid = true;
						if (luidCreatedMove != null)
							createDocuments.Add(luidCreatedMove);
					}
				}

				if (!movedAsPackedLuid)
				{
					moveOrderKey = null;

					createDocuments = MakeMoveFromMoveItemInfoList(list);
				}

				if (moveOrderKey != null)
				{
					var moProv = new TordeniaMoveOrderProvider(Connection);
					var mo = moProv.GetBO(moveOrderKey.Value);
					moProv.CloseDocument(mo);
				}

				tranScope.Complete();
			}
			return createDocuments.Count == 0 ? null : createDocuments;
		}

		/// <summary>
		///	If the destinationLocationCode is null then you must give a masterLuid, the location of that masterLUID will be the destination of the created move.
		/// </summary>
		public bool MovePickedLUIDToLocation(int luid, string destinationLocationCode, ReasonInfo reasonInfo, out DocumentRef createdDocument, int? masterLUID = null)
		{
			createdDocument = null;
			bool done = false;
			int docEntry = 0;
			using (TransactionScope tranScope = TordeniaDbConnection.GetNewTransactionScope())
			{
				TordeniaCommandProviderInternal prov = new TordeniaCommandProviderInternal(Connection);
				string query = SboCommands.GetQueryInventoryForPackedLuid(luid, Connection.DbTool);
				using (var recset = prov.RunQuery<TordeniaPackingInventoryView>(query))
				{
					if (!recset.EoF)
					{
						var packedLuid = recset.LUID.Value;
						TordeniaOseWarehouseAutomationProvider prov2 = new TordeniaOseWarehouseAutomationProvider(Connection);
						if (prov2.GetAllInputLocationsForWA().Contains(destinationLocationCode))
						{
							throw new FensanixException(FensanixErrors.PickedSSCCCannotBeMovedToWAL(s_log, luid, destinationLocationCode));
						}

						string query2 = SboCommands.GetWarehousesOfLuidAndLocation(packedLuid, destinationLocationCode, Connection.DbCultureInfo);
						using (var rsWhs = SboRecordsetHelperCommon.RunQuery(s_log, query2, Connection))
						{
							// The query returns the warehouses of the unit and the destination.
							// Comparing its first and last rows detects a move across warehouses.
							rsWhs.MoveFirst();
							string warehouseCode1 = rsWhs.GetTypedValue<string>("TordeniaWhsCode");
							rsWhs.MoveLast();
							var warehouseCode2 = rsWhs.GetTypedValue<string>("TordeniaWhsCode");
							if (warehouseCode1 != warehouseCode2)
							{
								throw new FensanixException(FensanixErrors.PackedSSCCCannotBeMovedToAnotherWarehouse(s_log, luid));
							}
						}

						string query3 = SboCommands.GetQueryGetLoadedLuid(luid, Connection.DbCultureInfo, Connection.DbTool);
						using (var rsWhs = SboRecordsetHelperCommon.RunQuery(s_log, query3, Connection))
						{
							if (rsWhs.RecordCount > 0)
							{
								throw new FensanixException(FensanixErrors.LoadedSSCCCannotBeMoved(s_log, luid));
							}
						}

						// A record may name its own unit as master, which means the unit itself is
						// the master. Any other master means a sub-unit is being taken out of a
						// packed master unit.
						do
						{
							if (recset.MasterLUID != null && recset.MasterLUID > 0)
							{
								if (recset.MasterLUID.Value != luid)
								{
									throw new FensanixException(FensanixErrors.CannotMoveSubLUIDOutOfPackedMasterLUID(s_log, luid, recset.MasterLUID.Value));
								}
							}
							recset.MoveNext();
						} while (!recset.EoF);
					}

					// Rewinds after the validation pass so the same records can build the lines.
					recset.MoveFirst();

					using (TordeniaMove move = GetNewBO())
					{
						while (!recset.EoF)
						{
							done = true;

							TordeniaMoveLine moveLine = GetNewAddedLine(move);

							moveLine.BaseEntry = recset.MoveDocEntry;
							moveLine.BaseLine = recset.MoveLineNum;
							moveLine.BaseType = SboBusinessObjects.TORDENIA_MVHE;
							moveLine.ItemTransactionalInfoKey = recset.ItemTransactionalInfoKey;
							moveLine.DestinationLogisticUnitIdentKey = recset.LUID;
							moveLine.DestinationQualityStatusCode = recset.QualityStatusCode;
							moveLine.DestinationStorageLocationCode = destinationLocationCode;
							moveLine.ItemCode = recset.ItemCode;
							moveLine.ItemDescription = recset.ItemName;
							moveLine.Quantity = recset.Quantity;
							moveLine.QuantityUom2 = recset.QuantityUom2;

							moveLine.SourceLogisticUnitIdentKey = recset.LUID;
							moveLine.SourceQualityStatusCode = recset.QualityStatusCode;
							moveLine.SourceStorageLocationCode = recset.StorLocCode;
							moveLine.Uom = recset.Uom;
							moveLine.Uom2 = recset.Uom2;
							moveLine.QuantityPerUom = recset.QuantityPerUom;

							// The master unit stored on the record wins over the one passed in,
							// and a value of 0 or less counts as none.
							if (recset.MasterLUID != null && recset.MasterLUID > 0)
							{
								moveLine.MasterLUID = recset.MasterLUID;
							}
							else if (masterLUID != null && masterLUID > 0)
							{
								moveLine.MasterLUID = masterLUID;
							}
							if (reasonInfo != null)
							{
								moveLine.ReasonCode = reasonInfo.ReasonCode;
								moveLine.ReasonFreeText = reasonInfo.ReasonFreeText;
								moveLine.ReasonLocationCode = reasonInfo.ReasonLocationCode;
							}
							recset.MoveNext();
						}

						if (move.Lines.Count > 0)
						{
							docEntry = Convert.ToInt32(AddBO(move));
						}
					}
				}
				tranScope.Complete();
			}
			if (done)
			{
				createdDocument = new DocumentRef(SboBusinessObjects.TORDENIA_MVHE, docEntry);
			}

			return done;
		}

		/// <summary>
		/// Throws when the first packed inventory record of the unit lies on a location other than
		/// the given source. Otherwise, including when no record exists, it returns true.
		/// </summary>
		public bool CheckIfStockExistsOnLUIDLocation(int luid, string sourceLocationCode)
		{
			using (TransactionScope tranScope = TordeniaDbConnection.GetNewTransactionScope())
			{
				TordeniaCommandProviderInternal prov = new TordeniaCommandProviderInternal(Connection);
				string query = SboCommands.GetQueryInventoryForPackedLuid(luid, Connection.DbTool);
				var exists = false;
				string ssccNumber = null;
				using (var recset = prov.RunQuery<TordeniaPackingInventoryView>(query))
				{
					if (!recset.EoF)
					{
						if (recset.StorLocCode != sourceLocationCode)
						{
							ssccNumber = recset.SSCC;
							exists = true;
						}
					}
				}
				if (exists)
				{
					throw new FensanixException(FensanixErrors.StockNotExistsOnLUIDLocation(s_log, ssccNumber, sourceLocationCode));
				}

				tranScope.Complete();
			}
			return true;
		}

		public void ExportMovesToQueue(DocumentRef move)
		{
			ExportMovesToQueue(new List<DocumentRef>() { move });
		}

		/// <summary>
		/// Queues one XML export action per document with source WA and an empty extra argument.
		/// </summary>
		public void ExportMovesToQueue(IList<DocumentRef> moves)
		{
			var notifProv = new Foundation.Data.Sbo.Providers.TordeniaNotificationQueueProvider(Connection);
			foreach (var move in moves)
			{
				notifProv.Enqueue(TordeniaNotificationQueueAction.ExportXml, move.DocType, move.DocEntry.ToString(), TordeniaNotificationQueueSource.WA, "");
			}
		}

		/// <summary>
		/// Validates destination status changes, fills missing warehouse codes, then splits
		/// requests. Same-warehouse lines become one move with serial number links. Others are
		/// grouped by the source warehouse's SBO code and become one stock transfer per group.
		/// Everything runs in one scope, and the returned collection is empty rather than null when
		/// nothing was made.
		/// </summary>
		public Collection<DocumentRef> MakeMoveFromMoveItemInfoList(IList<MoveItemInfo> list)
		{
			Collection<DocumentRef> createDocuments = new Collection<DocumentRef>();
			Validate.IsNotNull(list, "MoveItemInfoList");
			using (TransactionScope tranScope = TordeniaDbConnection.GetNewTransactionScope())
			{
				var listOfMovesByWhs = new TordeniaDictionary<string /*warehouseCode*/ , Collection<MoveItemInfo>>();
				Collection<MoveItemInfo> listOfMovesWithinWhs = new Collection<MoveItemInfo>();

				TordeniaOseProvider osssProv = new TordeniaOseProvider(Connection);
				TordeniaItemTransactionalInfoProviderBase itriProv = new TordeniaItemTransactionalInfoProviderBase(Connection);
				TordeniaItemAllConnectionsProvider itemProv = new TordeniaItemAllConnectionsProvider(Connection);
				TordeniaOseStorageLocationProvider osslProv = new TordeniaOseStorageLocationProvider(Connection);
				TordeniaSerialNumberProvider serProv = new TordeniaSerialNumberProvider(Connection);
				TordeniaSerialNumberLinkToDocumentProvider serLinkProv = new TordeniaSerialNumberLinkToDocumentProvider(Connection);
				TordeniaDictionary<int, Collection<SerialNumberDetails>> listOfProcessedSerialNumberKeysGlobal = new TordeniaDictionary<int, Collection<SerialNumberDetails>>();
				var listOfProcessedSerialNumbers = new Collection<string>();
				var dicQs = osslProv.GetQualityStatusForLocationList();
				foreach (MoveItemInfo move in list)
				{
					string requestedQSC = "";
					if (dicQs.ContainsKey(move.DestinationLocationCode))
					{
						requestedQSC = dicQs[move.DestinationLocationCode];
					}
					// When the destination location requires a status, the change from the
					// requested status to it must be allowed, or the whole call throws before
					// anything is saved.
					if (!string.IsNullOrEmpty(requestedQSC))
					{
						if (move.DestinationQualityStatusCode != requestedQSC)
						{
							if (!new TordeniaQualityStatusProvider(Connection).CanQualityStatusBeChanged(move.DestinationQualityStatusCode, requestedQSC))
							{
								throw new FensanixException(FensanixErrors.QualityStatusChangeNotAllowed(s_log, move.DestinationQualityStatusCode, requestedQSC));
							}
						}
					}

					if (string.IsNullOrEmpty(move.SourceTordeniaWhsCode))
					{
						move.SourceTordeniaWhsCode = osssProv.GetTordeniaWarehouseInfo(move.SourceLocationCode).TordeniaWarehouseCode;
					}
					if (string.IsNullOrEmpty(move.DestinationTordeniaWhsCode))
					{
						move.DestinationTordeniaWhsCode = osssProv.GetTordeniaWarehouseInfo(move.DestinationLocationCode).TordeniaWarehouseCode;
					}

					// Lines whose source and destination warehouse match go on the single move,
					// all others to the transfer groups.
					if (move.DestinationTordeniaWhsCode == move.SourceTordeniaWhsCode)
					{
						listOfMovesWithinWhs.Add(move);
					}
					else
					{
						TordeniaOseWarehouseInfo osseWhsInfo = osssProv.GetTordeniaWarehouseInfo(move.SourceTordeniaWhsCode);
						if (!listOfMovesByWhs.ContainsKey(osseWhsInfo.SboWarehouseCode))
						{
							listOfMovesByWhs.Add(osseWhsInfo.SboWarehouseCode, new Collection<MoveItemInfo>());
						}
						listOfMovesByWhs[osseWhsInfo.SboWarehouseCode].Add(move);
					}
				}
				using (TordeniaMove move = GetNewBO())
				{
					foreach (MoveItemInfo adHocMove in listOfMovesWithinWhs)
					{
						TordeniaMoveLine moveLine = GetNewAddedLine(move, true);
						moveLine.ItemTransactionalInfoKey = adHocMove.ItemTransactionalInfoKey;
						moveLine.DestinationLogisticUnitIdentKey = adHocMove.DestinationLogisticUnitIdentKey;
						moveLine.DestinationStorageLocationCode = adHocMove.DestinationLocationCode;
						moveLine.DestinationQualityStatusCode = osslProv.GetQualityStatusForLocation(moveLine.DestinationStorageLocationCode, adHocMove.DestinationQualityStatusCode);
						moveLine.ItemCode = adHocMove.ItemCode;
						moveLine.ItemDescription = adHocMove.ItemDescription;
						moveLine.Quantity = adHocMove.Quantity;
						moveLine.QuantityUom2 = adHocMove.QuantityUom2;
						moveLine.SourceLogisticUnitIdentKey = adHocMove.SourceLogisticUnitIdentKey;
						moveLine.SourceQualityStatusCode = adHocMove.SourceQualityStatusCode;
						moveLine.SourceStorageLocationCode = adHocMove.SourceLocationCode;
						moveLine.Uom = adHocMove.Uom;
						moveLine.Uom2 = adHocMove.Uom2;
						moveLine.QuantityPerUom = adHocMove.QuantityPerUom;
						moveLine.IsLogisticCarrier = adHocMove.IsLogisticCarrier;
						moveLine.BaseType = adHocMove.BaseType;
						moveLine.BaseEntry = adHocMove.BaseEntry;
						moveLine.BaseLine = adHocMove.BaseLine;
						moveLine.Information1 = adHocMove.Information1;
						moveLine.BoxCode = adHocMove.BoxCode;
						moveLine.Compartment = adHocMove.Compartment;
						moveLine.MasterLUID = adHocMove.MasterLUID;
						if (adHocMove.Reason != null)
						{
							moveLine.ReasonCode = adHocMove.Reason.ReasonCode;
							moveLine.ReasonFreeText = adHocMove.Reason.ReasonFreeText;
							moveLine.ReasonLocationCode = adHocMove.Reason.ReasonLocationCode;
						}

						var listOfSerialNumbers = adHocMove.ListOfSerialNumbers;
						TordeniaItemInfo ii = itemProv.GetCachedItemInfo(moveLine.ItemCode);

						// With no serials given, a location-tracked item changing units takes all
						// serials found on its source unit.
						if (listOfSerialNumbers == null || listOfSerialNumbers.Count == 0)
						{
							if (ii.TrackLocationSerialNumber && moveLine.SourceLogisticUnitIdentKey != moveLine.DestinationLogisticUnitIdentKey)
							{
								if (moveLine.SourceLogisticUnitIdentKey != null)
								{
									TordeniaDictionary<string /*SerialNumber*/ , SerialNumberDetails> dic = serProv.GetSerialNumberKeyList(moveLine.ItemCode, (Collection<SerialNumberInfo>)null, adHocMove.ItemTransactionalInfoKey, true, null, adHocMove.SourceLogisticUnitIdentKey);
									if (dic != null)
									{
										listOfSerialNumbers = new Collection<string>();
										foreach (string serialKey in dic.Keys)
											listOfSerialNumbers.Add(serialKey);
									}
								}
							}
						}
						if (listOfSerialNumbers != null && listOfSerialNumbers.Count > 0)
						{
							// The Serial number flow in WMS is not using Sap sterilenumbers, but ONLY Fensanix serialnumbers!
							var result = serProv.IsSerialNumberAllowed(SboBusinessObjects.TORDENIA_MVHE, null, null, listOfSerialNumbers, adHocMove.ItemTransactionalInfoKey, true, adHocMove.SourceTordeniaWhsCode, adHocMove.DestinationTordeniaWhsCode, adHocMove.SourceLocationCode, adHocMove.DestinationLocationCode, moveLine.BaseEntry, moveLine.BaseType, moveLine.ItemCode, adHocMove.SourceLogisticUnitIdentKey, adHocMove.DestinationLogisticUnitIdentKey);
							if (result != null)
							{
								throw new FensanixException(FensanixErrors.SerialNumberNotValidForMove(s_log, adHocMove.BaseEntry, adHocMove.BaseType, (listOfSerialNumbers.Count == 1) ? listOfSerialNumbers[0] : "LIST", result));
							}

							// A line must cover at least one unit per serial number: two serials
							// on a quantity of 1 throws.
							if (moveLine.Quantity < listOfSerialNumbers.Count)
							{
								throw new FensanixException(FensanixErrors.SerialNumberQuantityDoesNotMatch(s_log, adHocMove.ItemCode, adHocMove.Quantity, listOfSerialNumbers.Count, result));
							}

							if (!listOfProcessedSerialNumberKeysGlobal.ContainsKey(moveLine.LineNum.Value))
							{
								listOfProcessedSerialNumberKeysGlobal.Add(moveLine.LineNum.Value, new Collection<SerialNumberDetails>());
							}

							var dictionary = serProv.GetCreateSerialNumberKeyList(adHocMove.ItemCode, listOfSerialNumbers, adHocMove.ItemTransactionalInfoKey, true, true, (ii.TrackLocationSerialNumber) ? adHocMove.DestinationLogisticUnitIdentKey : null, adHocMove.DestinationTordeniaWhsCode, null);
							foreach (var serialNumber in dictionary.Keys)
							{
								if (!listOfProcessedSerialNumberKeysGlobal[moveLine.LineNum.Value].Contains(dictionary[serialNumber]))
								{
									listOfProcessedSerialNumberKeysGlobal[moveLine.LineNum.Value].Add(dictionary[serialNumber]);
								}

								if (!listOfProcessedSerialNumbers.Contains(serialNumber))
								{
									listOfProcessedSerialNumbers.Add(serialNumber);
								}
							}
						}
					}

					int? docEntry = null;
					if (move.Lines.Count > 0)
					{
						// A move of a single carrier line is saved with the carrier clean-up
						// disabled.
						bool extraLogUnit = move.Lines.Count == 1 && move.Lines[0].IsLogisticCarrier;
						docEntry = Convert.ToInt32(AddBO(move, extraLogUnit));
					}

					if (docEntry != null)
						createDocuments.Add(new DocumentRef(SboBusinessObjects.TORDENIA_MVHE, docEntry.Value));

					// Serial links need the saved entry, so they are written after AddBO. The
					// lists are cleared afterwards so the transfer step starts without this move's
					// serials.
					if (listOfProcessedSerialNumberKeysGlobal.Count > 0 && docEntry != null)
					{
						foreach (int lineNum in listOfProcessedSerialNumberKeysGlobal.Keys)
						{
							foreach (SerialNumberDetails detail in listOfProcessedSerialNumberKeysGlobal[lineNum])
							{
								using (var d = serLinkProv.GetNewBO())
								{
									d.BaseEntry = docEntry.Value;
									d.BaseLine = lineNum;
									d.BaseType = SboBusinessObjects.TORDENIA_MVHE;
									d.SerialKey = detail.TordeniaInternalKey;
									serLinkProv.AddBO(d);
								}
							}
						}
						var doc = new DocumentRef(SboBusinessObjects.TORDENIA_MVHE, docEntry.Value);
						serProv.SerialNumbersAdded(listOfProcessedSerialNumbers, doc);

						listOfProcessedSerialNumberKeysGlobal.Clear();
						listOfProcessedSerialNumbers.Clear();
					}
				}

				if (listOfMovesByWhs.Count > 0)
				{
					MakeMoveFromMoveItemInfoList_AddStockTransfers(listOfMovesByWhs, osssProv, osslProv, itemProv, itriProv, serProv, listOfProcessedSerialNumberKeysGlobal, listOfProcessedSerialNumbers, createDocuments, serLinkProv);
				}

				tranScope.Complete();
			}
			return createDocuments;
		}

		/// <summary>
		/// Forwards to the XML transfer builder with the same shared lists.
		/// </summary>
		private void MakeMoveFromMoveItemInfoList_AddStockTransfers(TordeniaDictionary<string /*warehouseCode*/ , Collection<MoveItemInfo>> listOfMovesByWhs, TordeniaOseProvider oseProv, TordeniaOseStorageLocationProvider osslProv, TordeniaItemAllConnectionsProvider itemProv, TordeniaItemTransactionalInfoProviderBase itriProv, TordeniaSerialNumberProvider serProv, TordeniaDictionary<int, Collection<SerialNumberDetails>> listOfProcessedSerialNumberKeys, Collection<string> listOfProcessedSerialNumbers, Collection<DocumentRef> listOfDocuments, TordeniaSerialNumberLinkToDocumentProvider serLinkProv)
		{
			MakeMoveFromMoveItemInfoList_AddStockTransfersXml(listOfMovesByWhs, oseProv, osslProv, itemProv, itriProv, serProv, listOfProcessedSerialNumberKeys, listOfProcessedSerialNumbers, listOfDocuments, serLinkProv);
		}

		/// <summary>
		/// Requires an SBO connection and the static transfer provider, and points that provider at
		/// this connection. For each source warehouse group it builds one transfer with its
		/// destination taken from the first entry. Each entry becomes a line with unit, location,
		/// status, quantity, reason, batch, best-before, base reference, source data, master unit
		/// and serials. Move order lines it carries out are consumed after saving.
		/// </summary>
		private void MakeMoveFromMoveItemInfoList_AddStockTransfersXml(TordeniaDictionary<string /*warehouseCode*/ , Collection<MoveItemInfo>> listOfMovesByWhs, TordeniaOseProvider oseProv, TordeniaOseStorageLocationProvider osslProv, TordeniaItemAllConnectionsProvider itemProv, TordeniaItemTransactionalInfoProviderBase itriProv, TordeniaSerialNumberProvider serProv, TordeniaDictionary<int, Collection<SerialNumberDetails>> listOfProcessedSerialNumberKeys, Collection<string> listOfProcessedSerialNumbers, Collection<DocumentRef> listOfDocuments, TordeniaSerialNumberLinkToDocumentProvider serLinkProv)
		{
			if (!(Connection is ISboConnection) || s_stockTransferProvider == null)
			{
				throw new FensanixException(FensanixErrors.WarehouseTransferNotAllowed(s_log));
			}
			s_stockTransferProvider.Connection = SboConnection as TordeniaDbConnection;
			
			foreach (string sboWarehouseCode in listOfMovesByWhs.Keys)
			{
				var stockTransfer = new TordeniaXmlStockTransfer();
				var stHead = stockTransfer.BO;
				stHead.Head.FromWarehouse = sboWarehouseCode;
				if (listOfMovesByWhs[sboWarehouseCode].Count > 0)
				{
					// The head destination comes from the group's first entry. Each line below
					// also sets its own WarehouseCode from its entry's destination.
					stHead.Head.ToWarehouse = oseProv.GetTordeniaWarehouseInfo(listOfMovesByWhs[sboWarehouseCode][0].DestinationTordeniaWhsCode).SboWarehouseCode;
				}

				foreach (MoveItemInfo stLine in listOfMovesByWhs[sboWarehouseCode])
				{
					TordeniaStockTransferBOMBOLinesRow line = stHead.GetNewAddedStockTransferLine();
					if (stLine.DestinationLogisticUnitIdentKey != null)
						line.U_TORDENIA_LUID = stLine.DestinationLogisticUnitIdentKey.Value.ToString();
					line.U_TORDENIA_LOCO = stLine.DestinationLocationCode;
					// The status on the transfer line is mapped through the destination location's
					// configured status.
					line.U_TORDENIA_QYSC = osslProv.GetQualityStatusForLocation(line.U_TORDENIA_LOCO, stLine.DestinationQualityStatusCode);

					line.ItemCode = stLine.ItemCode;
					line.Quantity = stLine.Quantity;
					var productInfo = itemProv.GetCachedItemInfo(line.ItemCode);
					if (stLine.QuantityUom2 != null && productInfo.IsCatchWeightItem)
					{
						line.U_TORDENIA_QTY2 = stLine.QuantityUom2.Value;
						line.U_TORDENIA_PQY2 = stLine.QuantityUom2.Value.ToString(Connection.DbCultureInfo);
					}
					line.U_TORDENIA_QUAN = stLine.Quantity.ToString(Connection.DbCultureInfo);
					if (stLine.Reason != null)
					{
						line.U_TORDENIA_RSNC = stLine.Reason.ReasonCode;
						line.U_TORDENIA_UFTX = stLine.Reason.ReasonFreeText;
						line.U_TORDENIA_RLCO = stLine.Reason.ReasonLocationCode;
					}

					if (stLine.ItemTransactionalInfoKey != null)
					{
						using (var itri = itriProv.GetBO(stLine.ItemTransactionalInfoKey.Value))
						{
							TordeniaStockTransferBOMBOBatchNumbersRow batchNumber = null;
							if (string.IsNullOrEmpty(itri.BatchNumber1) == false)
							{
								line.U_TORDENIA_BATC = itri.BatchNumber1;
								batchNumber = stHead.GetNewAddedBatchNumber(line);
								batchNumber.BatchNumber = itri.BatchNumber1;
								batchNumber.Quantity = stLine.Quantity;
							}
							if (string.IsNullOrEmpty(itri.BatchNumber2) == false)
							{
								line.U_TORDENIA_BAT2 = itri.BatchNumber2;
							}
							if (itri.BestBeforeDate != null)
							{
								if (batchNumber != null)
								{
									batchNumber.ExpiryDate = TordeniaXmlBOHelper.DateAsString(itri.BestBeforeDate.Value);
								}
								// The best-before date goes in as year, month and day digits.
								line.U_TORDENIA_BBDT = itri.BestBeforeDate.Value.ToString("yyyyMMdd");
							}
						}
					}

					if (!string.IsNullOrEmpty(stLine.BaseType))
					{
						if (stLine.BaseEntry != null)
						{
							line.TordeniaBaseEntry = stLine.BaseEntry.Value;
							if (stLine.BaseLine != null)
							{
								line.TordeniaBaseLine = stLine.BaseLine.Value;
							}
						}
						line.TordeniaBaseType = stLine.BaseType;
						line.U_TORDENIA_BATY = stLine.BaseType;
						if (line.TordeniaBaseEntry != null)
						{
							line.U_TORDENIA_BAEN = line.TordeniaBaseEntry.Value;
							if (line.TordeniaBaseLine != null) line.U_TORDENIA_BALI = line.TordeniaBaseLine.Value;
						}
					}

					var destinationWarehouse = oseProv.GetTordeniaWarehouseInfo(stLine.DestinationTordeniaWhsCode);
					line.WarehouseCode = destinationWarehouse.SboWarehouseCode;

					line.U_TORDENIA_SLOC = stLine.SourceLocationCode;

					if (stLine.SourceLogisticUnitIdentKey != null)
						line.U_TORDENIA_SLUI = stLine.SourceLogisticUnitIdentKey.Value.ToString();
					line.U_TORDENIA_SQSC = stLine.SourceQualityStatusCode;
					if (stLine.MasterLUID != null)
						line.U_TORDENIA_MLUI = stLine.MasterLUID.Value.ToString();

					var listOfSerialNumbers = stLine.ListOfSerialNumbers;

					if (listOfSerialNumbers == null || listOfSerialNumbers.Count == 0)
					{
						if (productInfo.TrackLocationSerialNumber)
						{
							var result = serProv.GetSerialNumberKeyList(line.ItemCode, (Collection<SerialNumberInfo>)null, stLine.ItemTransactionalInfoKey, true, true, stLine.SourceLogisticUnitIdentKey);
							if (result != null)
							{
								listOfSerialNumbers = new Collection<string>();
								foreach (var serialKey in result.Keys)
									listOfSerialNumbers.Add(serialKey);
							}
						}
					}
					
					// The same serial rules as on the move apply: the serials must be allowed and
					// the line quantity must reach their count. Items that also carry SAP serial
					// numbers get serial rows in the transfer XML.
					if (listOfSerialNumbers != null)
					{
						// The Serial number flow in WMS is not using Sap sterilenumbers, but ONLY Fensanix serialnumbers!
						var result = serProv.IsSerialNumberAllowed(SboBusinessObjects.TORDENIA_MVHE, null, null, listOfSerialNumbers, stLine.ItemTransactionalInfoKey, true, stLine.SourceTordeniaWhsCode, stLine.DestinationTordeniaWhsCode, stLine.SourceLocationCode, stLine.DestinationLocationCode, (int?)line.TordeniaBaseEntry, line.TordeniaBaseType, line.ItemCode, stLine.SourceLogisticUnitIdentKey, stLine.DestinationLogisticUnitIdentKey);
						if (result != null)
						{
							throw new FensanixException(FensanixErrors.SerialNumberNotValidForMove(s_log, stLine.BaseEntry, stLine.BaseType, (listOfSerialNumbers.Count == 1) ? listOfSerialNumbers[0] : "LIST", result));
						}

						if (line.Quantity < listOfSerialNumbers.Count)
						{
							throw new FensanixException(FensanixErrors.SerialNumberQuantityDoesNotMatch(s_log, stLine.ItemCode, stLine.Quantity, listOfSerialNumbers.Count, result));
						}
						var keyList = serProv.GetCreateSerialNumberKeyList(stLine.ItemCode, listOfSerialNumbers, stLine.ItemTransactionalInfoKey, true, true, (productInfo.TrackLocationSerialNumber) ? stLine.DestinationLogisticUnitIdentKey : null, stLine.DestinationTordeniaWhsCode, null);
						// Serial details are grouped by the transfer line's number for the links
						// written after saving.
						if (!listOfProcessedSerialNumberKeys.ContainsKey((int)line.LineNum))
						{
							listOfProcessedSerialNumberKeys.Add((int)line.LineNum, new Collection<SerialNumberDetails>());
						}
						foreach (var serialNumber in keyList.Keys)
						{
							if (!listOfProcessedSerialNumberKeys[(int)line.LineNum].Contains(keyList[serialNumber]))
							{
								listOfProcessedSerialNumberKeys[(int)line.LineNum].Add(keyList[serialNumber]);
							}

							if (!listOfProcessedSerialNumbers.Contains(serialNumber))
							{
								listOfProcessedSerialNumbers.Add(serialNumber);
							}
							if (productInfo.HasSAPSerialNumber)
							{
								TordeniaStockTransferBOMBOSerialNumbersRow bsn = stHead.GetNewAddedSerialNumber(line);
								bsn.InternalSerialNumber = serialNumber;
								if (keyList[serialNumber].SystemSerialNumber != null)
									bsn.SystemSerialNumber = keyList[serialNumber].SystemSerialNumber.Value;
							}
						}
					}
				}
				int? stDocEntry = null;
				if (stHead.StockTransfer_Lines.Count > 0)
				{
					// Saves the transfer through the XML path, using the stock transfer object
					// type as text and the serializer of this transfer object.
					stDocEntry = Convert.ToInt32(s_stockTransferProvider.AddBOXml(stHead.Head, stHead.StockTransfer_Lines, ((int)SboObjectType.Stock_Transfer).ToString(CultureInfo.InvariantCulture), stockTransfer.Serialize));

					// The transfer uses up the move order lines it carries out, as a move does.
					var moveOrderProv = new TordeniaMoveOrderProvider(Connection);
					foreach (MoveItemInfo stLine in listOfMovesByWhs[sboWarehouseCode])
					{
						moveOrderProv.ConsumeMoveOrderLineByMoveLine(new TordeniaMoveLine { BaseType = stLine.BaseType, BaseEntry = stLine.BaseEntry, BaseLine = stLine.BaseLine, Quantity = stLine.Quantity, QuantityPerUom = stLine.QuantityPerUom, QuantityUom2 = stLine.QuantityUom2 });
					}
				}

				if (stDocEntry != null)
					listOfDocuments.Add(new DocumentRef(SboObjectType.Stock_Transfer, stDocEntry.Value));

				//save serial numbers on the stock transfer document
				if (listOfProcessedSerialNumberKeys != null && listOfProcessedSerialNumberKeys.Count > 0 && stDocEntry != null)
				{
					foreach (int lineNum in listOfProcessedSerialNumberKeys.Keys)
					{
						foreach (SerialNumberDetails detail in listOfProcessedSerialNumberKeys[lineNum])
						{
							using (var d = serLinkProv.GetNewBO())
							{
								d.BaseEntry = stDocEntry.Value;
								d.BaseLine = lineNum;
								d.BaseType = ((int)SboObjectType.Stock_Transfer).ToString(CultureInfo.InvariantCulture);
								d.SerialKey = detail.TordeniaInternalKey;
								serLinkProv.AddBO(d);
							}
						}
					}
					var doc = new DocumentRef(((int)SboObjectType.Stock_Transfer).ToString(CultureInfo.InvariantCulture), stDocEntry.Value);
					serProv.SerialNumbersAdded(listOfProcessedSerialNumbers, doc);

					listOfProcessedSerialNumberKeys.Clear();
					listOfProcessedSerialNumbers.Clear();
				}
			}
		}

		/// <summary>
		/// Returns whether the line's base quantity (Quantity × QuantityPerUom, rounded to the
		/// item's decimals) can be moved given locks. Stock locked for the line's own base counts
		/// as usable: 10 needed with 10 locked passes at once. Otherwise free plus own-locked
		/// detail stock must reach the need. 5 × 2 = 10 needed with 4 locked and 5 free gives 9 and
		/// fails.
		/// </summary>
		private bool CheckLockedItemsForMoveLine(TordeniaMoveLine line, TordeniaDictionary<string /*BaseType | BaseEntry | BaseLine  */ , decimal> listOfLockedQuantityPerBase)
		{
			var itemProv = new TordeniaItemAllConnectionsProvider(Connection);
			var itemInfo = itemProv.GetCachedItemInfo(line.ItemCode);

			var whsProv = new TordeniaOseProvider(Connection);
			var sourceWhsInfo = whsProv.GetTordeniaWarehouseInfo(line.SourceStorageLocationCode);
			decimal oriQuan = Convert.ToDecimal(FormattingHelper.RoundSAPDecimal(line.Quantity * line.QuantityPerUom, itemInfo?.UomDecimals ?? 6));
			decimal lockedQuantity = decimal.Zero;
			// The key matches GetListOfLockedQuantityPerBase. If the dictionary is null, the
			// locked quantity stays zero.
			if (!string.IsNullOrEmpty(line.BaseType))
				listOfLockedQuantityPerBase?.TryGetValue($"{line.BaseType}|{line.BaseEntry.Value}|{line.BaseLine}", out lockedQuantity);
			if (lockedQuantity > 0)
			{
				if (Convert.ToDecimal(lockedQuantity) >= oriQuan)
					return true;
			}

			string query = SboCommands.GetFreeStockFromViewForMove(line.ItemCode, sourceWhsInfo.TordeniaWarehouseCode, line.SourceStorageLocationCode, line.SourceLogisticUnitIdentKey, line.ItemTransactionalInfoKey, line.SourceQualityStatusCode, Connection.DbTool);

			decimal freeQtyDetail = decimal.Zero;
			decimal freeQtyLuid = decimal.Zero;
			decimal invQtyLuid = decimal.Zero;
			decimal lockedQtyLuid = decimal.Zero;
			decimal freeQtyBatch = decimal.Zero;
			decimal freeQtyItem = decimal.Zero;

			using (var recset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
			{
				// Without a row all free quantities stay zero, so any positive quantity fails the
				// next test.
				if (!recset.EoF)
				{
					freeQtyDetail = Convert.ToDecimal(recset.GetTypedValue<double>("FreeQuantityDetail"));
					freeQtyLuid = Convert.ToDecimal(recset.GetTypedValue<double>("FreeQuantityLUID"));
					invQtyLuid = Convert.ToDecimal(recset.GetTypedValue<double>("InventoryQuantityLUID"));
					lockedQtyLuid = Convert.ToDecimal(recset.GetTypedValue<double>("LockedQuantityLUID"));
					freeQtyBatch = Convert.ToDecimal(recset.GetTypedValue<double>("FreeQuantityBatch"));
					freeQtyItem = Convert.ToDecimal(recset.GetTypedValue<double>("FreeQuantityItem"));
				}
			}

			if (Convert.ToDecimal(freeQtyDetail + lockedQuantity) < oriQuan)
			{
				return false;
			}
			// Applies when the unit changes, or stays the same but only part of its stock moves.
			// Stock on the unit minus locks held by other bases must cover the need: 12 on the
			// unit with 6 locked, 4 of them this line's, gives 12 − 2 = 10, which is enough for
			// 10.
			if (line.SourceLogisticUnitIdentKey != null)
			{
				if (line.DestinationLogisticUnitIdentKey == null || line.SourceLogisticUnitIdentKey.Value != line.DestinationLogisticUnitIdentKey.Value || (!(oriQuan == invQtyLuid)))
				{
					if (Convert.ToDecimal(invQtyLuid - (lockedQtyLuid - lockedQuantity)) < oriQuan)
					{
						return false;
					}
				}
			}
			// A status change may not touch locked stock at all, and free stock must cover it at
			// unit, batch and item level.
			if (line.SourceQualityStatusCode != line.DestinationQualityStatusCode) //move to other QualityStatusCode
			{
				if (lockedQuantity > 0)
				{
					return false;
				}
				if (freeQtyLuid < oriQuan)
				{
					return false;
				}
				if (freeQtyBatch < oriQuan)
				{
					return false;
				}
				if (freeQtyItem < oriQuan)
				{
					return false;
				}
			}
			return true;
		}

		public void MakeMoveFromReplenishOrder(Collection<MoveItemInfo> moveItems)
		{
			MakeMoveFromMoveItemInfoList(moveItems);
		}

		/// <summary>
		/// Changes the status of whole inventory records by passing null quantities for each key.
		/// </summary>
		public void ChangeQualityStatus(Collection<int> inventoryKeyCollection, string newQualityStatusCode, ReasonInfo reasonInfo)
		{
			var newCustomList = new TordeniaDictionary<int, KeyValuePair<double?, double?>>();
			foreach (var item in inventoryKeyCollection)
			{
				newCustomList.Add(item, new KeyValuePair<double?, double?>(null, null));
			}

			ChangeQualityStatus(newCustomList, newQualityStatusCode, reasonInfo);
		}

		/// <summary>
		/// Changes the quality status of the inventory records, one move per record.
		/// </summary>
		/// <param name="inventoryKeyCollection">Inventory keys with optional quantity and quantity in the second unit of measure.</param>
		/// <param name="newQualityStatusCode">The destination quality status code.</param>
		/// <param name="baseDocLineRef">Reference to the base document.</param>
		/// <returns></returns>
		public Collection<DocumentRef> ChangeQualityStatus(TordeniaDictionary<int, KeyValuePair<double?, double?>> inventoryKeyCollection, string newQualityStatusCode, ReasonInfo reasonInfo, DocumentLineRef baseDocLineRef = null)
		{
			var newDocRefs = new Collection<DocumentRef>();
			var inventoryKeys = new Collection<int>();
			foreach (var item in inventoryKeyCollection.Keys)
			{
				inventoryKeys.Add(item);
			}
			string query = SboCommands.GetQueryGetInventoryForKey(inventoryKeys, Connection.DbTool);

			using (var recset = GetViewProvider().RunQuery(query))
			{
				while (!recset.EoF)
				{
					using (TordeniaMove move = GetNewBO())
					{
						var moveLine = GetNewAddedLine(move);
						var invKey = recset.GetTypedValue<int>("InternalKey");
						moveLine.ItemTransactionalInfoKey = recset.GetTypedValue<int?>("ItemTransactionalInfoKey");
						moveLine.DestinationLogisticUnitIdentKey = recset.GetTypedValue<int?>("LogUnitIdentKey");
						moveLine.DestinationStorageLocationCode = recset.GetTypedValue<string>("StorLocCode");
						moveLine.ItemCode = recset.GetTypedValue<string>("ItemCode");
						moveLine.ItemDescription = recset.GetTypedValue<string>("ItemName");
						moveLine.Quantity = recset.GetTypedValue<double>("Quantity");
						moveLine.SourceLogisticUnitIdentKey = recset.GetTypedValue<int?>("LogUnitIdentKey");
						moveLine.SourceQualityStatusCode = recset.GetTypedValue<string>("QualityStatusCode");
						moveLine.SourceStorageLocationCode = recset.GetTypedValue<string>("StorLocCode");
						moveLine.QuantityPerUom = 1;
						moveLine.Uom = recset.GetTypedValue<string>("InvntryUom");
						moveLine.DestinationQualityStatusCode = newQualityStatusCode;
						// Replaces the record quantity set above: pair (3, null) against a record
						// of 10 moves 3, and (null, null) moves all 10.
						moveLine.Quantity = inventoryKeyCollection[invKey].Key ?? recset.GetTypedValue<double>("Quantity");
						moveLine.QuantityUom2 = inventoryKeyCollection[invKey].Value == null ? recset.GetTypedValue<double?>("QuantityUom2") : inventoryKeyCollection[invKey].Value.Value;
						moveLine.Uom2 = recset.GetTypedValue<string>("U_TORDENIA_UOM2");
						if (moveLine.Quantity == 0)
						{
							throw new Exception("Zero quantity not allowed!");
						}
						if (moveLine.Quantity == recset.GetTypedValue<double>("Quantity"))
						{
							if (moveLine.SourceLogisticUnitIdentKey != null)
							{
								if (moveLine.DestinationLogisticUnitIdentKey != null)
								{
									// Source and destination both come from the same record, so
									// this holds whenever the record has a unit.
									if (moveLine.SourceLogisticUnitIdentKey.Value == moveLine.DestinationLogisticUnitIdentKey.Value
										&& moveLine.SourceStorageLocationCode == moveLine.DestinationStorageLocationCode)
									{
										moveLine.MasterLUID = recset.GetTypedValue<int?>("MasterLUID");
									}
								}
							}
						}
						if (baseDocLineRef != null)
						{
							moveLine.BaseType = baseDocLineRef.DocType;
							moveLine.BaseEntry = baseDocLineRef.DocEntry;
							moveLine.BaseLine = baseDocLineRef.LineNum;
						}
						if (reasonInfo != null)
						{
							moveLine.ReasonCode = reasonInfo.ReasonCode;
							moveLine.ReasonFreeText = string.IsNullOrEmpty(reasonInfo.ReasonFreeText) ? null : reasonInfo.ReasonFreeText;
							moveLine.ReasonLocationCode = string.IsNullOrEmpty(reasonInfo.ReasonLocationCode) ? null : reasonInfo.ReasonLocationCode;
						}
						
						if (move.Lines.Count > 0)
						{
							newDocRefs.Add(new DocumentRef(SboBusinessObjects.TORDENIA_MVHE, Convert.ToInt32(AddBO(move))));
						}

						recset.MoveNext();
					}
				}
			}
			return newDocRefs;
		}

		/// <summary>
		/// Moves the interinventory record to a new location
		/// </summary>
		/// <param name="inventoryKeyList">List of Inventory keys to move.</param>
		/// <param name="dstStorLocCode">The destination storage location code.</param>
		public void MoveInventoryByKey(IList<int> inventoryKeyList, string dstStorLocCode)
		{
			var testList = new TordeniaDictionary<int, MoveItemInfo>();
			foreach (var item in inventoryKeyList)
			{
				testList.Add(item, new MoveItemInfo());
			}
			MoveInventoryByKey(testList, dstStorLocCode);
		}

		/// <summary>
		/// Moves the interinventory record to a new location
		/// </summary>
		/// <param name="inventoryKeyList">List of Inventory keys to move.</param>
		/// <param name="dstStorLocCode">The destination storage location code.</param>
		public DocumentRef MoveInventoryByKey(TordeniaDictionary<int, MoveItemInfo> inventoryKeyList, string dstStorLocCode)
		{
			var oseProv = new TordeniaOseStorageLocationProvider(Connection);
			using (TordeniaMove move = GetNewBO())
			{
				Collection<int> inventoryKeys = new Collection<int>();
				foreach (var item in inventoryKeyList.Keys)
				{
					inventoryKeys.Add(item);
				}
				string query = SboCommands.GetQueryGetInventoryForKey(inventoryKeys, Connection.DbTool);
				using (var cmd = Connection.CreateCommand(query))
				using (System.Data.Common.DbDataReader recset = cmd.ExecuteReader())
				{
					while (recset.Read())
					{
						var moveLine = GetNewAddedLine(move);
						int invKey = Convert.ToInt32(recset["InternalKey"]);
						
						if (!string.IsNullOrEmpty(inventoryKeyList[invKey].BaseType))
						{
							if (inventoryKeyList[invKey].BaseEntry != null && inventoryKeyList[invKey].BaseLine != null)
							{
								moveLine.BaseType = inventoryKeyList[invKey].BaseType;
								moveLine.BaseEntry = inventoryKeyList[invKey].BaseEntry;
								moveLine.BaseLine = inventoryKeyList[invKey].BaseLine;
							}
						}

						moveLine.ItemCode = Convert.ToString(recset["ItemCode"]);
						moveLine.ItemDescription = Convertor.ConvertToStringOrNull(recset["ItemName"]);
						moveLine.ItemTransactionalInfoKey = Convertor.ConvertToInt32Nullable(recset["ItemTransactionalInfoKey"]);

						moveLine.SourceQualityStatusCode = Convert.ToString(recset["QualityStatusCode"]);
						moveLine.SourceLogisticUnitIdentKey = Convertor.ConvertToInt32Nullable(recset["LogUnitIdentKey"]);
						moveLine.SourceStorageLocationCode = Convert.ToString(recset["StorLocCode"]);

						moveLine.DestinationStorageLocationCode = dstStorLocCode;
						moveLine.DestinationQualityStatusCode = oseProv.GetQualityStatusForLocation(moveLine.DestinationStorageLocationCode, moveLine.SourceQualityStatusCode);
						moveLine.DestinationLogisticUnitIdentKey = inventoryKeyList[invKey].DestinationLogisticUnitIdentKey;
						if (!inventoryKeyList[invKey].ClearDestinationLUID)
						{
							moveLine.DestinationLogisticUnitIdentKey = moveLine.SourceLogisticUnitIdentKey;
						}
						moveLine.MasterLUID = Convertor.ConvertToInt32Nullable(recset["MasterLUID"]);

						moveLine.QuantityPerUom = 1;
						moveLine.Quantity = inventoryKeyList[invKey].Quantity > 0 ? inventoryKeyList[invKey].Quantity : Convert.ToDouble(recset["Quantity"]);
						moveLine.QuantityUom2 = inventoryKeyList[invKey].QuantityUom2 == null ? Convertor.ConvertToDoubleNullable(recset["QuantityUom2"]) : inventoryKeyList[invKey].QuantityUom2.Value;

						moveLine.Uom = Convertor.ConvertToStringOrNull(recset["InvntryUom"]);
						moveLine.Uom2 = Convertor.ConvertToStringOrNull(recset["U_TORDENIA_UOM2"]);
					}
				}
				if (move.Lines.Count > 0)
				{
					return new DocumentRef(SboBusinessObjects.TORDENIA_MVHE, Convert.ToInt32(AddBO(move)));
				}
				return null;
			}
		}

		#endregion

		/// <summary>
		/// Drops all four cached lists so the next SetCachedData reloads them from the database.
		/// </summary>
		public static void ResetCache()
		{
			s_listOfProductionLines = null;
			s_listOfQualityStatusForPRD = null;
			s_listOfQualityStatusForPickLocation = null;
			s_listOfPickLocations = null;
		}

		/// <summary>
		/// Loads any list that is null and stamps the load time. If the last stamp is over 30
		/// minutes old, all lists are dropped first: a load at minute 0 is reused at minute 20 and
		/// reloaded at minute 31.
		/// </summary>
		public void SetCachedData()
		{
			if (DateTime.Now - s_cachedDate > s_cachedRefreshRate)
			{
				ResetCache();
			}

			if (s_listOfProductionLines == null)
			{
				TordeniaOseProductionLineProvider prov = new TordeniaOseProductionLineProvider(Connection);
				s_listOfProductionLines = prov.GetActiveProductionLinesAsCollection();
				s_cachedDate = DateTime.Now;
			}

			if (s_listOfQualityStatusForPRD == null)
			{
				TordeniaQualityStatusProvider prov = new TordeniaQualityStatusProvider(Connection);
				s_listOfQualityStatusForPRD = prov.GetQualityStatusesCanBeUsedForProductionAsCollection();
				s_cachedDate = DateTime.Now;
			}

			if (s_listOfQualityStatusForPickLocation == null)
			{
				TordeniaQualityStatusProvider prov = new TordeniaQualityStatusProvider(Connection);
				s_listOfQualityStatusForPickLocation = prov.GetQualityStatusesAsCollection("CanBePutOnPickLocation");
				s_cachedDate = DateTime.Now;
			}

			if (s_listOfPickLocations == null)
			{
				TordeniaOseStorageLocationProvider prov = new TordeniaOseStorageLocationProvider(Connection);
				s_listOfPickLocations = prov.GetActivePickLocationsAsCollection();
				s_cachedDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Imports move files. Three folders are read from configuration and created if missing,
		/// and the move interface extension is resolved. Each file gets an interface monitor
		/// record, is imported in its own retried transaction, then moved to the archive folder on
		/// success or the error folder on failure. The monitor is saved last. Any error before the
		/// file loop is only logged.
		/// </summary>
		public void ImportMove(int? intfLogDocEntry)
		{
			string errorPath;
			try
			{
				TordeniaDbConnection conn = Connection;
				TordeniaConfigProvider cp = new TordeniaConfigProvider(conn);
				var config = cp.GetBO("IM_I_PTH"); //Import folder
				var convProvider = new TordeniaConvertorProvider(conn);
				var convertor = convProvider.GetConvertor(config.ConvertorCode);
				var inputPath = Convert.ToString(convertor.ConvertStringToObject(config.ConfigValue));
				config = cp.GetBO("IM_I_A_P"); //Archive folder
				var archivePath = Convert.ToString(convertor.ConvertStringToObject(config.ConfigValue));
				config = cp.GetBO("IM_I_E_P"); //Error folder
				errorPath = Convert.ToString(convertor.ConvertStringToObject(config.ConfigValue));

				ITordeniaMoveInterface intf = GetTordeniaMoveInterface(conn);

				System.IO.Directory.CreateDirectory(inputPath);
				System.IO.Directory.CreateDirectory(archivePath);
				System.IO.Directory.CreateDirectory(errorPath);

				// When reprocessing, the loop runs once with a placeholder name, and the file is
				// taken from the monitor record's name inside the error folder.
				foreach (var fileInfo in intfLogDocEntry != null ? new[] { "REPROCESSING" } : intf.GetFiles(inputPath))
				{
					var intfMonProv = new TordeniaInterfaceMonitorProviderBase(conn);
					TordeniaInterfaceMonitor intfMon = null;
					var fi = new System.IO.FileInfo(fileInfo);

					conn.InvokeMethodInTransactionWithRetries<bool>((c, parameters) =>
					{
						if (intfLogDocEntry == null)
						{
							intfMon = intfMonProv.GetNewBO();
							intfMon.InterfaceStatus = TordeniaInterfaceMonitorStatus.New;
							intfMon.Direction = TordeniaInterfaceMonitorDirection.Import;
							intfMon.InterfaceTypeCode = "TORDENIA_MVHE";
							intfMon.FileName = fi.Name;
							intfMonProv.AddBO(intfMon);
						}
						else
						{
							intfMon = intfMonProv.GetBO(intfLogDocEntry.Value);
							fi = new System.IO.FileInfo(System.IO.Path.Combine(errorPath, intfMon.FileName));
							intfMon.NumberOfRetries++;
						}
						return true;
					});

					try
					{
						Collection<DocumentRef> linkedDocEntries = null;
						conn.InvokeMethodInTransactionWithRetries<bool>((connInDelegate, parameters) =>
						{
							linkedDocEntries = intf.ImportMove(fi.FullName, connInDelegate);
							return true;
						});

						// A linked document is recorded only when exactly one was created, and its
						// entry is stored as both entry and number.
						if (linkedDocEntries != null && linkedDocEntries.Count == 1)
						{
							intfMon.LinkedDocEntry = linkedDocEntries[0].DocEntry;
							intfMon.LinkedDocNum = linkedDocEntries[0].DocEntry;
						}

						intfMon.InterfaceStatus = TordeniaInterfaceMonitorStatus.Processed;
						TordeniaInterfaceMonitorLine newLine = intfMonProv.GetNewAddedLine(intfMon, true);
						newLine.CreateDateTime = DateTime.Now;
						newLine.ProcessType = TordeniaInterfaceMonitorProcessType.Processed;
						string newFileName = System.IO.Path.Combine(archivePath, fi.Name);
						if (System.IO.File.Exists(fi.FullName))
						{
							System.IO.File.Move(fi.FullName, newFileName);
						}
						else
						{
							throw new FensanixException(FensanixErrors.FileNotFound(s_log, fi.FullName));
						}
					}
					catch (Exception ex)
					{
						// If recording the error or moving the file fails too, that second message
						// is written to the monitor instead.
						s_log.Error(string.Empty, ex);
						try
						{
							intfMon.InterfaceStatus = TordeniaInterfaceMonitorStatus.Error;
							TordeniaInterfaceMonitorLine newLine = intfMonProv.GetNewAddedLine(intfMon, true);
							newLine.CreateDateTime = DateTime.Now;
							newLine.ProcessType = TordeniaInterfaceMonitorProcessType.Error;
							newLine.Message = SboProvider.GetErrorMessage(ex);
							string newFileName = System.IO.Path.Combine(errorPath, fi.Name);
							if (System.IO.File.Exists(fi.FullName))
							{
								System.IO.File.Move(fi.FullName, newFileName);
							}
							else
							{
								throw new FensanixException(FensanixErrors.FileNotFound(s_log, fi.FullName));
							}
						}
						catch (Exception moveEx)
						{
							s_log.Error(string.Empty, moveEx);
							intfMon.InterfaceStatus = TordeniaInterfaceMonitorStatus.Error;
							TordeniaInterfaceMonitorLine newLine2 = intfMonProv.GetNewAddedLine(intfMon, true);
							newLine2.CreateDateTime = DateTime.Now;
							newLine2.ProcessType = TordeniaInterfaceMonitorProcessType.Error;
							newLine2.Message = moveEx.Message;
						}
					}

					conn.InvokeMethodInTransactionWithRetries<bool>((c, parameters) =>
					{
						intfMonProv.UpdateBO(intfMon, false, false);
						return true;
					});
				}
			}
			catch (Exception e)
			{
				s_log.Error(string.Empty, e);
			}
		}


		/// <summary>
		/// Resolves the type named by the extension of property IPMXMV once, using double-checked
		/// locking on s_log, and creates a new instance per call. Failures to find the extension or
		/// type are logged only.
		/// </summary>
		private static ITordeniaMoveInterface GetTordeniaMoveInterface(TordeniaDbConnection conn)
		{
			if (s_tordeniaMoveInterface == null)
			{
				lock (s_log)
				{
					if (s_tordeniaMoveInterface == null)
					{
						TordeniaPropertyProvider propProv = new TordeniaPropertyProvider(conn);
						var config = propProv.GetBO("IPMXMV");

						TordeniaExtensionProvider extProv = new TordeniaExtensionProvider(conn);
						using (TordeniaExtension extension = extProv.GetBO(config.ExtensionCode))
						{
							if (extension != null)
							{
								var typeName = extension.Type;
								s_tordeniaMoveInterface = TypeResolver.GetType(typeName, false);
								if (s_tordeniaMoveInterface == null)
								{
									s_log.ErrorFormat("The controller of type '{0}' can NOT be found.", typeName);
								}
							}
							else
							{
								s_log.ErrorFormat("Move interface: No controller is set.");
							}
						}
					}
				}
			}
			return (ITordeniaMoveInterface)Activator.CreateInstance(s_tordeniaMoveInterface);
		}

		/// <summary>
		/// Same resolution for property IPSTKQSC, but it returns null when the property, extension
		/// or type is missing. A successfully resolved type is cached for later calls.
		/// </summary>
		private static ITordeniaStockQSChangeInterface GetTordeniaStockQSChangeInterface(TordeniaDbConnection conn)
		{
			if (s_tordeniaStockQSChangeInterfaceType == null)
			{
				lock (s_log)
				{
					if (s_tordeniaStockQSChangeInterfaceType == null)
					{
						TordeniaPropertyProvider propProv = new TordeniaPropertyProvider(conn);
						var config = propProv.GetBO("IPSTKQSC");
						if (config == null)
						{
							s_log.ErrorFormat("Interfacing extension - Property '{0}' NOT found.", "IPSTKQSC");
							return null;
						}

						TordeniaExtensionProvider extProv = new TordeniaExtensionProvider(conn);
						using (TordeniaExtension extension = extProv.GetBO(config.ExtensionCode))
						{
							if (extension != null)
							{
								var typeName = extension.Type;
								s_tordeniaStockQSChangeInterfaceType = TypeResolver.GetType(typeName, false);
								if (s_tordeniaStockQSChangeInterfaceType == null)
								{
									s_log.ErrorFormat("Interfacing extension - The extension of type '{0}' can NOT be found.", typeName);
									return null;
								}
							}
							else
							{
								s_log.ErrorFormat("Interfacing extension - No extension is set");
								return null;
							}
						}
					}
				}
			}
			return (ITordeniaStockQSChangeInterface)Activator.CreateInstance(s_tordeniaStockQSChangeInterfaceType);
		}


		/// <summary>
		/// Hands a handler bound to this provider to the interface, which drives the import and
		/// calls back into Process. Any exception is logged and not rethrown.
		/// </summary>
		public void ImportStockQSChange(int? intfLogDocEntry)
		{
			try
			{
				ITordeniaStockQSChangeInterface intf = GetTordeniaStockQSChangeInterface(Connection);
				var handler = new ImportStockQSChangeHandler(this, intf, intfLogDocEntry);

				intf.ImportStockQSChange(handler);
			}
			catch (Exception e)
			{
				s_log.Error(string.Empty, e);
			}
		}

		/// <summary>
		/// Callback object given to the quality status change interface. It records each processed
		/// file on an interface monitor record and moves the file to the archive or error folder.
		/// SetDefaultPaths or SetPaths must run before Process, because Process reads ArchivePath
		/// and ErrorPath.
		/// </summary>
		public class ImportStockQSChangeHandler : IInterfaceImportHandler
		{
			public TordeniaMoveProviderBase Provider { get; private set; }
			public ITordeniaStockQSChangeInterface Interface { get; private set; }
			public int? IntfLogDocEntry { get; private set; }
			public object Data { get; set; }

			public ImportStockQSChangeHandler(TordeniaMoveProviderBase provider, ITordeniaStockQSChangeInterface intf, int? intfLogDocEntry)
			{
				Provider = provider;
				Interface = intf;
				IntfLogDocEntry = intfLogDocEntry;
			}

			/// <summary>
			/// Holds the file open for shared reading while it is processed, and closes it just
			/// before moving it. The import, the success status and the archive move share one
			/// retried transaction. On failure the file goes to the error folder, and the monitor
			/// is saved in a separate transaction at the end.
			/// </summary>
			public void Process(string filePath, object data)
			{
				var intfMonProv = new TordeniaInterfaceMonitorProviderBase(Provider.Connection);
				TordeniaInterfaceMonitor intfMon = null;
				var fi = new System.IO.FileInfo(filePath);

				using (var fsLockFile = System.IO.File.Open(fi.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
				{
					Provider.Connection.InvokeMethodInTransactionWithRetries<bool>((c, parameters) =>
					{
						if (IntfLogDocEntry == null)
						{
							intfMon = intfMonProv.GetNewBO();
							intfMon.InterfaceStatus = TordeniaInterfaceMonitorStatus.New;
							intfMon.Direction = TordeniaInterfaceMonitorDirection.Import;
							intfMon.InterfaceTypeCode = "PINVTQSC";
							intfMon.FileName = fi.Name;
							intfMonProv.AddBO(intfMon);
						}
						else
						{
							intfMon = intfMonProv.GetBO(IntfLogDocEntry.Value);
							// On reprocessing, fi points at the copy in the error folder, while
							// the import still receives filePath as given.
							fi = new System.IO.FileInfo(System.IO.Path.Combine(ErrorPath, intfMon.FileName));
							intfMon.NumberOfRetries++;
						}
						return true;
					});

					try
					{
						Provider.Connection.InvokeMethodInTransactionWithRetries<bool>((connInDelegate, parameters) =>
						{
							intfMon.LinkedDocEntry = Interface.ImportStockQSChangeFile(this, filePath, data, connInDelegate);
							intfMon.InterfaceStatus = TordeniaInterfaceMonitorStatus.Processed;
							TordeniaInterfaceMonitorLine newLine = intfMonProv.GetNewAddedLine(intfMon, true);
							newLine.CreateDateTime = DateTime.Now;
							newLine.ProcessType = TordeniaInterfaceMonitorProcessType.Processed;
							string newFileName = System.IO.Path.Combine(ArchivePath, fi.Name);
							if (fi.Exists)
							{
								fsLockFile.Close();
								fi.MoveTo(newFileName);
							}
							else
							{
								throw new FensanixException(FensanixErrors.FileNotFound(s_log, fi.FullName + " ~ after processing"));
							}
							return true;
						});
					}
					catch (Exception ex)
					{
						s_log.Error(string.Empty, ex);
						try
						{
							intfMon.InterfaceStatus = TordeniaInterfaceMonitorStatus.Error;
							TordeniaInterfaceMonitorLine newLine = intfMonProv.GetNewAddedLine(intfMon, true);
							newLine.CreateDateTime = DateTime.Now;
							newLine.ProcessType = TordeniaInterfaceMonitorProcessType.Error;
							newLine.Message = SboProvider.GetErrorMessage(ex);
							string newFileName = System.IO.Path.Combine(ErrorPath, fi.Name);
							if (fi.Exists)
							{
								fsLockFile.Close();
								fi.MoveTo(newFileName);
							}
							else
							{
								throw new FensanixException(FensanixErrors.FileNotFound(s_log, fi.FullName + " ~ after processing"));
							}
						}
						catch (Exception moveEx)
						{
							s_log.Error(string.Empty, moveEx);
							intfMon.InterfaceStatus = TordeniaInterfaceMonitorStatus.Error;
							TordeniaInterfaceMonitorLine newLine2 = intfMonProv.GetNewAddedLine(intfMon, true);
							newLine2.CreateDateTime = DateTime.Now;
							newLine2.ProcessType = TordeniaInterfaceMonitorProcessType.Error;
							newLine2.Message = moveEx.Message;
						}
					}
				}

				Provider.Connection.InvokeMethodInTransactionWithRetries<bool>((c, parameters) =>
				{
					intfMonProv.UpdateBO(intfMon, false, false);
					return true;
				});
			}

			public string InputPath { get; private set; }
			public string ArchivePath { get; private set; }
			public string ErrorPath { get; private set; }

			/// <summary>
			/// Reads the import, archive and error folders from the same configuration keys as
			/// ImportMove and creates them if missing.
			/// </summary>
			public void SetDefaultPaths()
			{
				TordeniaDbConnection conn = Provider.Connection;
				TordeniaConfigProvider cp = new TordeniaConfigProvider(conn);
				var config = cp.GetBO("IM_I_PTH"); //Import folder
				var convProvider = new TordeniaConvertorProvider(conn);
				var convertor = convProvider.GetConvertor(config.ConvertorCode);
				InputPath = Convert.ToString(convertor.ConvertStringToObject(config.ConfigValue));

				config = cp.GetBO("IM_I_A_P"); //Archive folder
				ArchivePath = Convert.ToString(convertor.ConvertStringToObject(config.ConfigValue));

				config = cp.GetBO("IM_I_E_P"); //Error folder
				ErrorPath = Convert.ToString(convertor.ConvertStringToObject(config.ConfigValue));

				System.IO.Directory.CreateDirectory(InputPath);
				System.IO.Directory.CreateDirectory(ArchivePath);
				System.IO.Directory.CreateDirectory(ErrorPath);
			}

			/// <summary>
			/// Uses caller-chosen folders instead of configuration and creates them if missing.
			/// </summary>
			public void SetPaths(string inputPath, string archivePath, string errorPath)
			{
				this.InputPath = inputPath;
				this.ArchivePath = archivePath;
				this.ErrorPath = errorPath;

				System.IO.Directory.CreateDirectory(InputPath);
				System.IO.Directory.CreateDirectory(ArchivePath);
				System.IO.Directory.CreateDirectory(ErrorPath);
			}
		}

		/// <summary>
		/// Resolves the type of the MVCONTR extension once and caches it for the process. It
		/// returns a new controller bound to this connection, or null when the type could not be
		/// resolved. The lock is taken on this instance, not on shared state.
		/// </summary>
		public IMoveController GetMoveController()
		{
			if (s_moveControllerType == null)
			{
				lock (this)
				{
					if (s_moveControllerType == null)
					{
						TordeniaPropertyProvider propProv = new TordeniaPropertyProvider(Connection);
						var config = propProv.GetBO("MVCONTR");

						TordeniaExtensionProvider extProv = new TordeniaExtensionProvider(Connection);
						using (TordeniaExtension extension = extProv.GetBO(config.ExtensionCode))
						{
							if (extension != null)
							{
								var typeName = extension.Type;
								s_moveControllerType = TypeResolver.GetType(typeName, false);
								if (s_moveControllerType == null)
								{
									s_log.ErrorFormat("Move controller - The Move controller of type '{0}' can NOT be found.", typeName);
								}
							}
							else
							{
								s_log.ErrorFormat("Move controller - No Move controller is set.");
							}
						}
					}
				}
			}

			if (s_moveControllerType != null)
			{
				IMoveController controller = (IMoveController)Activator.CreateInstance(s_moveControllerType);
				controller.Connection = Connection;
				return controller;
			}
			return null;
		}

		/// <summary>
		/// Returns the parameter values stored under MVCONTR as a dictionary, for use with the move
		/// controller.
		/// </summary>
		public TordeniaDictionary<string, TordeniaParameterValue> GetParametersMoveController()
		{
			TordeniaParameterValueProvider pvprov = new TordeniaParameterValueProvider(Connection);
			var param = pvprov.GetParameterValuesAsDictionary("MVCONTR", true);
			return param;
		}
	}
}
