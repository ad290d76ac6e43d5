/*
 * Carries out stock moves and quality-status changes by turning each incoming parameter object
 * into MoveItemInfo entries or an inventory-key map, then handing them to TordeniaMoveProvider.
 * Each public method runs its database work in a delegate passed to ConnectionHelper and converts
 * the returned document reference or references through Mapper into a shared result object.
 * Quality changes and move-order moves use a direct connection, while ad hoc moves and warehouse
 * transfers use an SBO connection. The helpers FillMissingDataInMoveItemInfo, GetLocationForLuid
 * and FillSourceTordeniaWhsCodeByLuidInMoveItemInfo complete a MoveItemInfo from the database, so
 * they are called inside the delegate, before the move call, on that same connection. Where one
 * document is expected, the first entry of the returned collection becomes the result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Fensanix.Foundation;
using Fensanix.Sbo.Logex.Shared.Interfaces;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Sbo.Logex.Data;
using Mapper = Fensanix.Sbo.Logex.Data.DataObjects.Mapper;
using ReasonInfo = Fensanix.Sbo.Logex.Data.DataObjects.ReasonInfo;
using ItemTransactionalInfoType = Fensanix.Sbo.Logex.Data.DataObjects.ItemTransactionalInfoType;
using Localization = Fensanix.Sbo.Logex.Data.SboCommands.Localization;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
  /// <summary>
  /// Service facade that turns shared parameter objects into MoveItemInfo entries or inventory-key
  /// maps and hands them to TordeniaMoveProvider inside a connection opened by ConnectionHelper. Each
  /// public method builds its own providers on the connection it is given, so nothing is kept
  /// between calls.
  /// </summary>
  public class MoveProvider : ITordeniaMoveProvider
  {
    /// <summary>
    /// Logger named after the declaring type, found through reflection at type load. It is the only
    /// static state. It is handed to SboRecordsetHelper when the LUID location query runs, and to
    /// FensanixErrors when a move order yields no rows.
    /// </summary>
    private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    #region ITordeniaMoveProvider Members

    /// <summary>
    /// Changes the quality status of every inventory line in InventoryKeyCollection to
    /// NewQualityStatusCode with one reason. Nothing is returned to the caller.
    /// </summary>
    public void ChangeQualityStatus(DataObjects.ConnectionParams connectionParams, DataObjects.ChangeQualityStatusParams changeQualityStatusParams)
    {
      // The delegate runs on the connection that ConnectionHelper builds from connectionParams.
      // The TordeniaMoveProvider created inside is used only for this one call.
      ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
        delegate(TordeniaDbConnection conn)
        {
          var moveProvider = new TordeniaMoveProvider(conn);
          // The key list is wrapped in a new Collection<int> to match the provider overload. The
          // shared ReasonInfo is cast to the data-layer ReasonInfo named by the alias at the top
          // of the file.
          moveProvider.ChangeQualityStatus(new Collection<int>(changeQualityStatusParams.InventoryKeyCollection), changeQualityStatusParams.NewQualityStatusCode, (ReasonInfo)changeQualityStatusParams.ReasonInfo);
        }
      );
    }

    /// <summary>
    /// Changes the quality status of part of one stock line. It builds a one-entry map from
    /// inventory key to a quantity pair, confirms that the line exists, and then calls the
    /// dictionary overload of TordeniaMoveProvider.ChangeQualityStatus. The first document it
    /// returns becomes the result.
    /// </summary>
    public DataObjects.ChangeQualityPartialStockLineResult ChangeQualityPartialStockLine(DataObjects.ConnectionParams connectionParams, DataObjects.ChangeQualityPartialStockLineParams changeQualityPartialStockLineParams)
    {
      var result = new DataObjects.ChangeQualityPartialStockLineResult();
      {
        // The delegate returns a single data-layer DocumentRef, or null, and
        // Mapper.SharedDocumentRef converts it into the shared document type stored on the result.
        result.Document = Mapper.SharedDocumentRef(ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
          delegate(TordeniaDbConnection conn)
          {
            var entries = new TordeniaDictionary<int, KeyValuePair<double?, double?>>(); // pair X - source quantity that will be converted, pair Y - destination quantity in lower UoM (uom in P file SECONDARYQUANTITY)
            // Example: a Quantity of 5 with a null QuantityUom2 adds the entry InventoryKey → (5,
            // null). The map always holds exactly this one key.
            entries.Add(changeQualityPartialStockLineParams.InventoryKey, new KeyValuePair<double?, double?>(changeQualityPartialStockLineParams.MoveItemInfoForChangeQualityPartialStockLine.Quantity, changeQualityPartialStockLineParams.MoveItemInfoForChangeQualityPartialStockLine.QuantityUom2));

            var inventoryProvider = new TordeniaInventoryProvider(conn);

            // The view is read only to check that a row exists for the key. The quantities sent on
            // come from the parameters, not from the view.
            var inventoryView = inventoryProvider.GetInventoryForKeys(new List<int>() { changeQualityPartialStockLineParams.InventoryKey });
            // EoF means no inventory row matched. The exception is thrown before any provider
            // changes data, so an unknown key leaves stock unchanged.
            if (inventoryView.EoF)
              throw new Exception(string.Format("Inventory line with key: {0} not found!", changeQualityPartialStockLineParams.InventoryKey));

            var tordeniaMoveProvider = new TordeniaMoveProvider(conn);
            var docs = tordeniaMoveProvider.ChangeQualityStatus(entries, changeQualityPartialStockLineParams.MoveItemInfoForChangeQualityPartialStockLine.DestinationQualityStatus, (ReasonInfo)changeQualityPartialStockLineParams.MoveItemInfoForChangeQualityPartialStockLine.ReasonInfo);

            // A null or empty document list produces a null document instead of an exception. Any
            // documents after the first are dropped.
            return docs != null && docs.Count > 0 ? docs[0] : null;
          })
        );
      }

      return result;
    }

    /// <summary>
    /// Works like ChangeQualityPartialStockLine, with two additions. The new document is tied to a
    /// base document line, and it can also move reservations held under a lock key before the
    /// status change runs.
    /// </summary>
    public DataObjects.ChangeQualityPartialStockLineResult ChangeQualityPartialStockLineWithBaseDoc(DataObjects.ConnectionParams connectionParams, DataObjects.ChangeQualityPartialStockLineWithBaseDocParams changeQualityPartialStockLineWithBaseDocParams)
    {
      var result = new DataObjects.ChangeQualityPartialStockLineResult();
      {
        result.Document = Mapper.SharedDocumentRef(ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
          delegate(TordeniaDbConnection conn)
          {
            var entries = new TordeniaDictionary<int, KeyValuePair<double?, double?>>(); // pair X - source quantity that will be converted, pair Y - destination quantity in lower UoM (uom in P file SECONDARYQUANTITY)
            entries.Add(changeQualityPartialStockLineWithBaseDocParams.InventoryKey, new KeyValuePair<double?, double?>(changeQualityPartialStockLineWithBaseDocParams.MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc.Quantity, changeQualityPartialStockLineWithBaseDocParams.MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc.QuantityUom2));

            var provider = new TordeniaInventoryProvider(conn);
            var inventoryView = provider.GetInventoryForKeys(new List<int>() { changeQualityPartialStockLineWithBaseDocParams.InventoryKey });
            if (inventoryView.EoF)
              throw new Exception(string.Format("Inventory line with key: {0} not found!", changeQualityPartialStockLineWithBaseDocParams.InventoryKey));

            // Reservations are moved only when both conditions hold: a lock key was supplied, and
            // the startup values read on this connection report the version as supported.
            // Otherwise reservations are left untouched.
            if (changeQualityPartialStockLineWithBaseDocParams.BeasLockInternalKey != null && StartUpValues.GetStartUpValues(conn).IsBeasVersionSupportedByWMS)
            {
              var beasIntegrationProvider = new BeasIntegrationProviderBase(conn);
              // Uses the inventory view fetched above and the same Quantity that is being
              // converted. Reading .Value is valid here because the null check above has already
              // passed.
              beasIntegrationProvider.MoveBeasReservationsOfInventoryLine(inventoryView, changeQualityPartialStockLineWithBaseDocParams.MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc.Quantity,
                changeQualityPartialStockLineWithBaseDocParams.BeasLockInternalKey.Value);
            }

            var moveProvider = new TordeniaMoveProvider(conn);
            // BaseType, BaseEntry and BaseLine from the parameters are packed into a
            // DocumentLineRef. This is passed alongside the quantity map, the destination status
            // and the reason.
            var docs = moveProvider.ChangeQualityStatus(entries, changeQualityPartialStockLineWithBaseDocParams.MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc.DestinationQualityStatus, 
              (ReasonInfo)changeQualityPartialStockLineWithBaseDocParams.MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc.ReasonInfo, 
              new DocumentLineRef(changeQualityPartialStockLineWithBaseDocParams.MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc.BaseType,
                changeQualityPartialStockLineWithBaseDocParams.MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc.BaseEntry, changeQualityPartialStockLineWithBaseDocParams.MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc.BaseLine));

            return docs != null && docs.Count > 0 ? docs[0] : null;        
          })
        );
      }

      return result;
    }

    /// <summary>
    /// Moves a whole LUID to DestinationLocationCode. Item code, transactional key and serial
    /// numbers per item come from the parameters, and the source warehouse is filled from the
    /// LUID's current location.
    /// </summary>
    public DataObjects.MoveFullLuidResult MoveFullLuid(DataObjects.ConnectionParams connectionParams, DataObjects.MoveFullLuidParams moveFullLuidsParams)
    {
      // Maps a LUID to the MoveItemInfo entries moved with it. Here it gets one key,
      // moveFullLuidsParams.LUID.
      var moveItemInfosByLuid = new TordeniaDictionary<int, Collection<MoveItemInfo>>();

      var moveItemInfos = new Collection<MoveItemInfo>();
      // When the list is null, the collection stays empty but is still registered under the LUID
      // below. The move call then receives the LUID with no item entries.
      if (moveFullLuidsParams.MoveItemInfosForMoveFullLuid != null)
      {
        foreach (var item in moveFullLuidsParams.MoveItemInfosForMoveFullLuid)
        {
          var moveItemInfo = new MoveItemInfo();
          moveItemInfo.ItemCode = item.ItemCode;
          moveItemInfo.ItemTransactionalInfoKey = item.ItemTransactionalInfoKey;
          // The Collection<string>(IList<string>) constructor wraps the given list and throws
          // ArgumentNullException on null, so each item needs a non-null ListOfSerialNumbers.
          moveItemInfo.ListOfSerialNumbers = new Collection<string>(item.ListOfSerialNumbers);

          moveItemInfos.Add(moveItemInfo);
        }
      }
      
      // The map is built before the connection opens. Only the warehouse code, which needs a
      // database query, is filled inside the delegate.
      moveItemInfosByLuid.Add(moveFullLuidsParams.LUID, moveItemInfos);

      var documents = Mapper.SharedCollectionOfDocumentRefs(ConnectionHelper.InvokeMethodWithSboConnection(connectionParams,
        delegate(TordeniaDbConnection conn)
        {
          // Must run before MakeAdHocMoveForLUIDs so that every entry already carries
          // SourceTordeniaWhsCode when the move is made.
          FillSourceTordeniaWhsCodeByLuidInMoveItemInfo(moveFullLuidsParams.LUID, conn, moveItemInfosByLuid);
          // The LUID list and the map hold the same single LUID.
          return new TordeniaMoveProvider(conn).MakeAdHocMoveForLUIDs(new List<int>() { moveFullLuidsParams.LUID }, moveFullLuidsParams.DestinationLocationCode, null, null, moveItemInfosByLuid);
        }));

      var result = new DataObjects.MoveFullLuidResult();
      // A null collection leaves Document null. Otherwise the first document is taken.
      result.Document = documents == null ? null : documents[0];

      return result;
    }

    /// <summary>
    /// Fills SourceTordeniaWhsCode by loaction of LUID in MoveItemInfo.
    /// </summary>
    private static void FillSourceTordeniaWhsCodeByLuidInMoveItemInfo(int luid, TordeniaDbConnection conn, TordeniaDictionary<int, Collection<MoveItemInfo>> moveItemInfosByLuid)
    {
      // Stays null when the query finds no row for the LUID. It is then passed on unchanged to the
      // storage location lookup.
      string sourceLocationCode = null;

      // SboCommands builds the query text using the connection's DbCultureInfo.
      string queryLocationOfLuid = SboCommands.GetLocationOfLuid(luid, conn.DbCultureInfo);
      // The using block disposes the recordset once the single StorLocCode value has been read.
      // Only the first row is looked at.
      using (ISboRecordset rs = SboRecordsetHelper.RunQuery(s_log, queryLocationOfLuid, conn))
      {
        if (!rs.EoF)
          sourceLocationCode = rs.GetTypedValue<string>("StorLocCode");
      }

      var oseProvider = new TordeniaOseStorageLocationProvider(conn);
      // The storage location record is fetched only to get the warehouse it belongs to.
      TordeniaOseStorageLocation location = oseProvider.GetOseStorageLocationByCode(sourceLocationCode);

      // This warehouse code becomes the source warehouse of every entry in the map.
      string newSourceWhsCode = location.TordeniaWarehouseCode;

      // Every entry under every key receives the same code, found from the luid argument alone.
      // Callers therefore pass a map that holds only that LUID.
      foreach (var keyValuePair in moveItemInfosByLuid)
      {
        foreach (var moveItemInfo in keyValuePair.Value)
        {
          moveItemInfo.SourceTordeniaWhsCode = newSourceWhsCode;
        }
      }
    }

    /// <summary>
    /// Moves part of an item's stock to a location. Source location, LUID, quality status and
    /// serial numbers are copied from the parameters, item description and UoM are added from the
    /// item record, and a new destination LUID is optionally generated.
    /// </summary>
    public DataObjects.MovePartialItemToLocationResult MovePartialItemToLocation(DataObjects.ConnectionParams connectionParams, DataObjects.MovePartialItemToLocationParams movePartialItemToLocationParams)
    {
      var result = new DataObjects.MovePartialItemToLocationResult();
      {
        var adHocMoveDocumentKeyCollection = Mapper.SharedCollectionOfDocumentRefs(ConnectionHelper.InvokeMethodWithSboConnection(connectionParams,
          delegate(TordeniaDbConnection conn)
          {
            var moveItemInfo = new MoveItemInfo();

            moveItemInfo.DestinationLocationCode = movePartialItemToLocationParams.DestinationLocationCode;
            moveItemInfo.DestinationQualityStatusCode = movePartialItemToLocationParams.MoveItemInfoForMovePartialItemToLocation.DestinationQualityStatusCode;
            moveItemInfo.ItemCode = movePartialItemToLocationParams.MoveItemInfoForMovePartialItemToLocation.ItemCode;
            moveItemInfo.ItemTransactionalInfoKey = movePartialItemToLocationParams.MoveItemInfoForMovePartialItemToLocation.ItemTransactionalInfoKey;
            moveItemInfo.ListOfSerialNumbers = movePartialItemToLocationParams.MoveItemInfoForMovePartialItemToLocation.ListOfSerialNumbers;
            moveItemInfo.Quantity = movePartialItemToLocationParams.MoveItemInfoForMovePartialItemToLocation.Quantity;
            moveItemInfo.QuantityUom2 = movePartialItemToLocationParams.MoveItemInfoForMovePartialItemToLocation.QuantityUom2;
            moveItemInfo.SourceLocationCode = movePartialItemToLocationParams.MoveItemInfoForMovePartialItemToLocation.SourceLocationCode;
            moveItemInfo.SourceLogisticUnitIdentKey = movePartialItemToLocationParams.MoveItemInfoForMovePartialItemToLocation.SourceLogisticUnitIdentKey;
            moveItemInfo.SourceQualityStatusCode = movePartialItemToLocationParams.MoveItemInfoForMovePartialItemToLocation.SourceQualityStatusCode;
            // Every MoveItemInfo built in the partial-move methods sets this flag to true.
            moveItemInfo.ClearDestinationLUID = true;

            // Every partial-move method in this class fixes this at 1, whatever UoM the item has.
            moveItemInfo.QuantityPerUom = 1;
            // Fills ItemDescription and Uom from the item record. If no item is found for
            // ItemCode, both are left unset.
            FillMissingDataInMoveItemInfo(moveItemInfo, conn);

            // With NewSSCC set, a freshly generated logistic unit key becomes the destination
            // LUID. This has to happen before MakeAdHocMove reads the entry.
            if (movePartialItemToLocationParams.MoveItemInfoForMovePartialItemToLocation.NewSSCC)
            {
              var provider = new TordeniaLogisticUnitIDProvider(conn);
              moveItemInfo.DestinationLogisticUnitIdentKey = provider.GenerateNewLogisticUnit();
            }

            var provider1 = new TordeniaMoveProvider(conn);
            // The entry is wrapped in a one-element list. Null goes where the LUID-based methods
            // pass a LUID, and the destination location goes both on the entry and as an argument.
            return provider1.MakeAdHocMove(
              new List<MoveItemInfo>()
                        {
                            moveItemInfo
                        }
              , null, movePartialItemToLocationParams.DestinationLocationCode, false
              );
          }));

        // A null collection leaves Document null. Otherwise only the first document is returned.
        if (adHocMoveDocumentKeyCollection != null)
          result.Document = adHocMoveDocumentKeyCollection[0];
      }

      return result;
    }

    /// <summary>
    /// Moves part of an item's stock onto an existing LUID. The destination location is not
    /// supplied by the caller; it is looked up from where that LUID currently sits. There is no
    /// NewSSCC option and no item description lookup.
    /// </summary>
    public DataObjects.MovePartialItemToLuidResult MovePartialItemToLuid(DataObjects.ConnectionParams connectionParams, DataObjects.MovePartialItemToLuidParams movePartialItemToLuidParams)
    {
      var result = new DataObjects.MovePartialItemToLuidResult();
      {
        var adHocMoveDocumentKeyCollection = Mapper.SharedCollectionOfDocumentRefs(ConnectionHelper.InvokeMethodWithSboConnection(connectionParams,
          delegate(TordeniaDbConnection conn)
          {
            var moveItemInfo = new MoveItemInfo();

            moveItemInfo.DestinationLogisticUnitIdentKey = movePartialItemToLuidParams.DestinationLogisticUnitIdentKey;
            moveItemInfo.DestinationQualityStatusCode = movePartialItemToLuidParams.MoveItemInfoForMovePartialItemToLuid.DestinationQualityStatusCode;
            moveItemInfo.ItemCode = movePartialItemToLuidParams.MoveItemInfoForMovePartialItemToLuid.ItemCode;
            moveItemInfo.ItemTransactionalInfoKey = movePartialItemToLuidParams.MoveItemInfoForMovePartialItemToLuid.ItemTransactionalInfoKey;
            moveItemInfo.ListOfSerialNumbers = movePartialItemToLuidParams.MoveItemInfoForMovePartialItemToLuid.ListOfSerialNumbers;
            moveItemInfo.Quantity = movePartialItemToLuidParams.MoveItemInfoForMovePartialItemToLuid.Quantity;            
            moveItemInfo.QuantityUom2 = movePartialItemToLuidParams.MoveItemInfoForMovePartialItemToLuid.QuantityUom2;
            moveItemInfo.SourceLocationCode = movePartialItemToLuidParams.MoveItemInfoForMovePartialItemToLuid.SourceLocationCode;
            moveItemInfo.SourceLogisticUnitIdentKey = movePartialItemToLuidParams.MoveItemInfoForMovePartialItemToLuid.SourceLogisticUnitIdentKey;
            moveItemInfo.SourceQualityStatusCode = movePartialItemToLuidParams.MoveItemInfoForMovePartialItemToLuid.SourceQualityStatusCode;
            moveItemInfo.ClearDestinationLUID = true;
            moveItemInfo.QuantityPerUom = 1;
            // Passing false makes the helper read DestinationLogisticUnitIdentKey.Value and write
            // DestinationLocationCode. The destination LUID must therefore be set, or reading
            // .Value throws InvalidOperationException.
            GetLocationForLuid(moveItemInfo, conn, false);

            var provider = new TordeniaMoveProvider(conn);
            // The destination LUID and the location just resolved for it are passed alongside the
            // entry.
            return provider.MakeAdHocMove(
              new List<MoveItemInfo>()
                        {
                            moveItemInfo
                        }
              , movePartialItemToLuidParams.DestinationLogisticUnitIdentKey, moveItemInfo.DestinationLocationCode, false
              );
          }));

        if (adHocMoveDocumentKeyCollection != null)
          result.Document = adHocMoveDocumentKeyCollection[0];
      }

      return result;
    }

    /// <summary>
    /// Moves part of a LUID's content to a location. The source location is resolved from the LUID
    /// rather than taken from the parameters, and the source warehouse is filled from that LUID
    /// before the move.
    /// </summary>
    public DataObjects.MovePartialLuidToLocationResult MovePartialLuidToLocation(DataObjects.ConnectionParams connectionParams, DataObjects.MovePartialLuidToLocationParams movePartialLuidToLocationParams)
    {
      var result = new DataObjects.MovePartialLuidToLocationResult();
      {
        var adHocMoveDocumentKeyCollection = Mapper.SharedCollectionOfDocumentRefs(ConnectionHelper.InvokeMethodWithSboConnection(connectionParams,
          delegate(TordeniaDbConnection conn)
          {
            var moveItemInfo = new MoveItemInfo();

            moveItemInfo.DestinationLocationCode = movePartialLuidToLocationParams.DestinationLocationCode;
            moveItemInfo.DestinationQualityStatusCode = movePartialLuidToLocationParams.MoveItemInfoForMovePartialLuidToLocation.DestinationQualityStatusCode;
            moveItemInfo.ItemCode = movePartialLuidToLocationParams.MoveItemInfoForMovePartialLuidToLocation.ItemCode;
            moveItemInfo.ItemTransactionalInfoKey = movePartialLuidToLocationParams.MoveItemInfoForMovePartialLuidToLocation.ItemTransactionalInfoKey;
            moveItemInfo.ListOfSerialNumbers = movePartialLuidToLocationParams.MoveItemInfoForMovePartialLuidToLocation.ListOfSerialNumbers;
            moveItemInfo.Quantity = movePartialLuidToLocationParams.MoveItemInfoForMovePartialLuidToLocation.Quantity;
            moveItemInfo.SourceLogisticUnitIdentKey = movePartialLuidToLocationParams.MoveItemInfoForMovePartialLuidToLocation.SourceLogisticUnitIdentKey;
            moveItemInfo.SourceQualityStatusCode = movePartialLuidToLocationParams.MoveItemInfoForMovePartialLuidToLocation.SourceQualityStatusCode;
            moveItemInfo.ClearDestinationLUID = true;
            moveItemInfo.QuantityUom2 = movePartialLuidToLocationParams.MoveItemInfoForMovePartialLuidToLocation.QuantityUom2;

            moveItemInfo.QuantityPerUom = 1;
            // Passing true reads SourceLogisticUnitIdentKey.Value and overwrites
            // SourceLocationCode with the location where that LUID currently sits.
            GetLocationForLuid(moveItemInfo, conn, true);

            if (movePartialLuidToLocationParams.MoveItemInfoForMovePartialLuidToLocation.NewSSCC)
            {
              var provider = new TordeniaLogisticUnitIDProvider(conn);
              moveItemInfo.DestinationLogisticUnitIdentKey = provider.GenerateNewLogisticUnit();
            }

            var collection = new Collection<MoveItemInfo>();
            var moveItemInfosByLuid = new TordeniaDictionary<int, Collection<MoveItemInfo>>();

            collection.Add(moveItemInfo);
            // The single entry is keyed by its own source LUID, giving the one-key map that
            // FillSourceTordeniaWhsCodeByLuidInMoveItemInfo expects.
            moveItemInfosByLuid.Add(moveItemInfo.SourceLogisticUnitIdentKey.Value, collection);

            // Writes the warehouse of the LUID's location into SourceTordeniaWhsCode of the entry.
            // The entry is shared with the list passed to MakeAdHocMove below, so the move sees
            // the value.
            FillSourceTordeniaWhsCodeByLuidInMoveItemInfo(movePartialLuidToLocationParams.MoveItemInfoForMovePartialLuidToLocation.SourceLogisticUnitIdentKey, conn, moveItemInfosByLuid);

            var provider1 = new TordeniaMoveProvider(conn);

            // The source LUID is passed as the second argument, and the destination is the
            // location code copied from the parameters.
            return provider1.MakeAdHocMove(
              new List<MoveItemInfo>()
                        {
                            moveItemInfo
                        }
              , movePartialLuidToLocationParams.MoveItemInfoForMovePartialLuidToLocation.SourceLogisticUnitIdentKey, moveItemInfo.DestinationLocationCode, false
              );
          }));

        if (adHocMoveDocumentKeyCollection != null)
          result.Document = adHocMoveDocumentKeyCollection[0];
      }

      return result;
    }

    /// <summary>
    /// Same as MovePartialItemToLocation, except BaseEntry, BaseLine and BaseType are copied onto
    /// the entry so the move refers to a base document line.
    /// </summary>
    public DataObjects.MovePartialItemToLocationWithBaseDocResult MovePartialItemToLocationWithBaseDoc(DataObjects.ConnectionParams connectionParams, DataObjects.MovePartialItemToLocationWithBaseDocParams movePartialItemToLocationWithBaseDocParams)
    {
      var result = new DataObjects.MovePartialItemToLocationWithBaseDocResult();
      {
        var adHocMoveDocumentKeyCollection = Mapper.SharedCollectionOfDocumentRefs(ConnectionHelper.InvokeMethodWithSboConnection(connectionParams,
          delegate(TordeniaDbConnection conn)
          {
            var moveItemInfo = new MoveItemInfo();

            moveItemInfo.BaseEntry = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.BaseEntry;
            moveItemInfo.BaseLine = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.BaseLine;
            moveItemInfo.BaseType = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.BaseType;
            moveItemInfo.DestinationLocationCode = movePartialItemToLocationWithBaseDocParams.DestinationLocationCode;
            moveItemInfo.DestinationQualityStatusCode = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.DestinationQualityStatusCode;
            moveItemInfo.ItemCode = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.ItemCode;
            moveItemInfo.ItemTransactionalInfoKey = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.ItemTransactionalInfoKey;
            moveItemInfo.ListOfSerialNumbers = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.ListOfSerialNumbers;
            moveItemInfo.Quantity = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.Quantity;
            moveItemInfo.QuantityUom2 = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.QuantityUom2;
            moveItemInfo.SourceLocationCode = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.SourceLocationCode;            
            moveItemInfo.SourceLogisticUnitIdentKey = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.SourceLogisticUnitIdentKey;
            moveItemInfo.SourceQualityStatusCode = movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.SourceQualityStatusCode;
            moveItemInfo.ClearDestinationLUID = true;

            moveItemInfo.QuantityPerUom = 1;
            // Item description and UoM are filled before any NewSSCC key is generated. The two
            // steps touch separate fields, so their order does not matter to the result.
            FillMissingDataInMoveItemInfo(moveItemInfo, conn);

            if (movePartialItemToLocationWithBaseDocParams.MoveItemInfoForMovePartialItemToLocationWithBaseDoc.NewSSCC)
            {
              var provider = new TordeniaLogisticUnitIDProvider(conn);
              moveItemInfo.DestinationLogisticUnitIdentKey = provider.GenerateNewLogisticUnit();
            }

            var provider1 = new TordeniaMoveProvider(conn);
            return provider1.MakeAdHocMove(
              new List<MoveItemInfo>()
                        {
                            moveItemInfo
                        }                        
              , null, movePartialItemToLocationWithBaseDocParams.DestinationLocationCode, false
              );            
          }));

        if (adHocMoveDocumentKeyCollection != null)
          result.Document = adHocMoveDocumentKeyCollection[0];
      }

      return result;
    }

    /// <summary>
    /// Base-document variant of MovePartialLuidToLocation. It resolves the source location from the
    /// LUID, optionally generates a new destination LUID, fills the source warehouse and the item
    /// data, and then makes the ad hoc move.
    /// </summary>
    public DataObjects.MovePartialLuidToLocationWithBaseDocResult MovePartialLuidToLocationWithBaseDoc(DataObjects.ConnectionParams connectionParams, DataObjects.MovePartialLuidToLocationWithBaseDocParams movePartialLuidToLocationWithBaseDocParams)
    {
      var result = new DataObjects.MovePartialLuidToLocationWithBaseDocResult();
      {
        var adHocMoveDocumentKeyCollection = Mapper.SharedCollectionOfDocumentRefs(ConnectionHelper.InvokeMethodWithSboConnection(connectionParams,
          delegate(TordeniaDbConnection conn)
          {
            // Collection and one-key map used only to feed
            // FillSourceTordeniaWhsCodeByLuidInMoveItemInfo. MakeAdHocMove gets its own list
            // holding the same entry.
            var moveItemInfos = new Collection<MoveItemInfo>();
            var moveItemInfosByLuid = new TordeniaDictionary<int, Collection<MoveItemInfo>>();

            var moveItemInfo = new MoveItemInfo();

            moveItemInfo.BaseEntry = movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.BaseEntry;
            moveItemInfo.BaseLine = movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.BaseLine;
            moveItemInfo.BaseType = movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.BaseType;
            moveItemInfo.DestinationLocationCode = movePartialLuidToLocationWithBaseDocParams.DestinationLocationCode;
            moveItemInfo.DestinationQualityStatusCode = movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.DestinationQualityStatusCode;
            moveItemInfo.ItemCode = movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.ItemCode;
            moveItemInfo.ItemTransactionalInfoKey = movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.ItemTransactionalInfoKey;
            moveItemInfo.ListOfSerialNumbers = movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.ListOfSerialNumbers;
            moveItemInfo.Quantity = movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.Quantity;            
            moveItemInfo.SourceLogisticUnitIdentKey = movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.SourceLogisticUnitIdentKey;
            moveItemInfo.SourceQualityStatusCode = movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.SourceQualityStatusCode;
            moveItemInfo.ClearDestinationLUID = true;
            moveItemInfo.QuantityUom2 = movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.QuantityUom2;

            moveItemInfo.QuantityPerUom = 1;
            // Resolves SourceLocationCode from SourceLogisticUnitIdentKey, so a source location
            // code sent by the caller is not used.
            GetLocationForLuid(moveItemInfo, conn, true);

            if (movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.NewSSCC)
            {
              var provider = new TordeniaLogisticUnitIDProvider(conn);
              moveItemInfo.DestinationLogisticUnitIdentKey = provider.GenerateNewLogisticUnit();
            }

            moveItemInfos.Add(moveItemInfo);

            // Keyed by the source LUID from the parameters, the same key used for the warehouse
            // lookup on the next line.
            moveItemInfosByLuid.Add(movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.SourceLogisticUnitIdentKey, moveItemInfos);

            FillSourceTordeniaWhsCodeByLuidInMoveItemInfo(movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.SourceLogisticUnitIdentKey, conn, moveItemInfosByLuid);

            GetLocationForLuid(moveItemInfo, conn, true);
            // Adds item description and UoM. They stay unset if ItemCode matches no item.
            FillMissingDataInMoveItemInfo(moveItemInfo, conn);

            var provider1 = new TordeniaMoveProvider(conn);
            // The destination location argument comes straight from the parameters, and it matches
            // the value copied onto the entry.
            return provider1.MakeAdHocMove(
              new List<MoveItemInfo>()
                        {
                            moveItemInfo
                        }
              , movePartialLuidToLocationWithBaseDocParams.MoveItemInfosForMovePartialLuidToLocationWithBaseDoc.SourceLogisticUnitIdentKey, movePartialLuidToLocationWithBaseDocParams.DestinationLocationCode, false
              );
          }));

        if (adHocMoveDocumentKeyCollection != null)
          result.Document = adHocMoveDocumentKeyCollection[0];
      }

      return result;
    }

    /// <summary>
    /// Moves part of one inventory line, chosen by key, to a location. It checks that the line
    /// exists, that the item may be stored at the destination and that the quantity is not zero,
    /// then builds the entry from the line. It picks a same-warehouse or a cross-warehouse move.
    /// </summary>
    public DataObjects.MovePartialStockLineWithBaseDocResult MovePartialStockLineWithBaseDoc(DataObjects.ConnectionParams connectionParams, DataObjects.MovePartialStockLineWithBaseDocParams movePartialStockLineWithBaseDocParams)
    {
      var result = new DataObjects.MovePartialStockLineWithBaseDocResult();
      {
        result.Document = Mapper.SharedDocumentRef(ConnectionHelper.InvokeMethodWithSboConnection(connectionParams,
          delegate(TordeniaDbConnection conn)
          {
            var inventoryProvider = new TordeniaInventoryProvider(conn);
            // The view supplies item, location, quality status, LUID and transactional key for the
            // entry. Apart from Quantity, QuantityUom2, destination LUID and base fields, nothing
            // is taken from the caller.
            var inventoryView = inventoryProvider.GetInventoryForKeys(new List<int>() { movePartialStockLineWithBaseDocParams.InventoryKey });

            // An unknown key fails before any check or write is made.
            if (inventoryView.EoF)
              throw new Exception(string.Format("Inventory line with key: {0} not found!", movePartialStockLineWithBaseDocParams.InventoryKey));

            var itemsOnStorageLocationForCanStoreItemRequest = new TordeniaDictionary<string, TordeniaStorageLocationCanItemBeStoredInfo>();
            // Single-entry request for the line's item, keyed by item code, for the storage check
            // on the destination location.
            itemsOnStorageLocationForCanStoreItemRequest.Add(inventoryView.ItemCode, new TordeniaStorageLocationCanItemBeStoredInfo(0, null, null));
            var oseStorageLocationProvider = new TordeniaOseStorageLocationProvider(conn);
            // When the destination refuses the item, the exception is thrown before reservations
            // or stock are touched.
            if (!oseStorageLocationProvider.CanItemsBeStoredOnStorageLocation(movePartialStockLineWithBaseDocParams.DestinationLocationCode, itemsOnStorageLocationForCanStoreItemRequest))
              throw new Exception(inventoryView.ItemCode + " can not be stored on " + movePartialStockLineWithBaseDocParams.DestinationLocationCode + " location!");

            // Only an exact zero is refused here. Negative or null quantities reach the move call.
            if (movePartialStockLineWithBaseDocParams.MoveItemInfoForPartialStockLine.Quantity == 0) //quantity not changed
              throw new Exception("Zero quantity not allowed!");

            var moveItemInfosByInventoryKey = new TordeniaDictionary<int, MoveItemInfo>();
            var moveItemInfo = new MoveItemInfo();

            moveItemInfo.ItemCode = inventoryView.ItemCode;
            moveItemInfo.ItemDescription = inventoryView.ItemName;
            moveItemInfo.BaseEntry = movePartialStockLineWithBaseDocParams.MoveItemInfoForPartialStockLine.BaseEntry;
            moveItemInfo.BaseLine = movePartialStockLineWithBaseDocParams.MoveItemInfoForPartialStockLine.BaseLine;
            moveItemInfo.BaseType = movePartialStockLineWithBaseDocParams.MoveItemInfoForPartialStockLine.BaseType;
            moveItemInfo.Quantity = movePartialStockLineWithBaseDocParams.MoveItemInfoForPartialStockLine.Quantity;
            moveItemInfo.QuantityUom2 = movePartialStockLineWithBaseDocParams.MoveItemInfoForPartialStockLine.QuantityUom2;
            moveItemInfo.SourceLocationCode = inventoryView.StorLocCode;
            moveItemInfo.DestinationLocationCode = movePartialStockLineWithBaseDocParams.DestinationLocationCode;
            // The destination quality status is set to the source status, so this move never
            // changes quality.
            moveItemInfo.SourceQualityStatusCode = inventoryView.QualityStatusCode;
            moveItemInfo.DestinationQualityStatusCode = inventoryView.QualityStatusCode;
            moveItemInfo.SourceLogisticUnitIdentKey = inventoryView.LUID;
            // Taken from the caller, but replaced just below when NewSSCC is set.
            moveItemInfo.DestinationLogisticUnitIdentKey = movePartialStockLineWithBaseDocParams.MoveItemInfoForPartialStockLine.DestinationLogisticUnitIdentKey;
            moveItemInfo.ClearDestinationLUID = true;
            moveItemInfo.ItemTransactionalInfoKey = inventoryView.ItemTransactionalKey;

            if (movePartialStockLineWithBaseDocParams.MoveItemInfoForPartialStockLine.NewSSCC)
            {
              var provider = new TordeniaLogisticUnitIDProvider(conn);
              moveItemInfo.DestinationLogisticUnitIdentKey = provider.GenerateNewLogisticUnit();
            }         

            var tordeniaOseWarehouseProvider = new TordeniaOseWarehouseProvider(conn);
            // The warehouse codes of the source and destination locations decide which move path
            // is taken further down.
            moveItemInfo.SourceTordeniaWhsCode = tordeniaOseWarehouseProvider.GetWarehouseOfElement(inventoryView.StorLocCode);
            moveItemInfo.DestinationTordeniaWhsCode = tordeniaOseWarehouseProvider.GetWarehouseOfElement(movePartialStockLineWithBaseDocParams.DestinationLocationCode);
          
            //Move key from inventoryview
            moveItemInfosByInventoryKey.Add(movePartialStockLineWithBaseDocParams.InventoryKey, moveItemInfo);

            // Placed after the NewSSCC step so that the reservations follow to the final
            // destination LUID, including a newly generated one, and to the destination location.
            if (movePartialStockLineWithBaseDocParams.BeasLockInternalKey != null && StartUpValues.GetStartUpValues(conn).IsBeasVersionSupportedByWMS)
            {
              var beasIntegrationProvider = new BeasIntegrationProviderBase(conn);
              beasIntegrationProvider.MoveBeasReservationsOfInventoryLine(inventoryView, movePartialStockLineWithBaseDocParams.MoveItemInfoForPartialStockLine.Quantity,
                movePartialStockLineWithBaseDocParams.BeasLockInternalKey.Value, movePartialStockLineWithBaseDocParams.DestinationLocationCode,
                moveItemInfo.DestinationLogisticUnitIdentKey);
            }

            var provider1 = new TordeniaMoveProvider(conn);
            DocumentRef adHocMoveDocumentKeyCollection = null;
            // String equality compares the codes by value. Example: if both locations sit in
            // warehouse W1, MoveInventoryByKey moves the line by its inventory key. If the source
            // is in W1 and the destination in W2, a move is built from the entry list instead.
            if(moveItemInfo.SourceTordeniaWhsCode == moveItemInfo.DestinationTordeniaWhsCode)
            {
              adHocMoveDocumentKeyCollection = provider1.MoveInventoryByKey(moveItemInfosByInventoryKey, movePartialStockLineWithBaseDocParams.DestinationLocationCode);
            }
            else
            {
              // A null or empty collection leaves the document null. Otherwise the first document
              // is returned.
              var collection = provider1.MakeMoveFromMoveItemInfoList(new List<MoveItemInfo>() { moveItemInfo });
              if (collection != null && collection.Count > 0)
                adHocMoveDocumentKeyCollection = collection[0];
            }                       

            return adHocMoveDocumentKeyCollection;
          }));
      }

      return result;
    }

    /// <summary>
    /// Moves a whole move order to the given location and LUID with one reason, on a direct
    /// connection. Any document produced is not returned.
    /// </summary>
    public void MakeMoveFromMoveOrder(DataObjects.ConnectionParams connectionParams, DataObjects.MakeMoveFromMoveOrderParams makeMoveFromMoveOrderParams)
    {
      ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
        delegate(TordeniaDbConnection conn)
        {
          var tordeniaMoveProvider = new TordeniaMoveProvider(conn);
          tordeniaMoveProvider.MakeMoveFromMoveOrder(makeMoveFromMoveOrderParams.MoveOrderDocEntry, makeMoveFromMoveOrderParams.DestinationLocationCode, makeMoveFromMoveOrderParams.DestinationLUID, (ReasonInfo)makeMoveFromMoveOrderParams.ReasonInfo);
        }
      );
    }

    /// <summary>
    /// Moves one line of a move order with the given Quantity and QuantityUom2 to the given
    /// location and LUID. Nothing is returned to the caller.
    /// </summary>
    public void MakeMoveFromMoveOrderLine(DataObjects.ConnectionParams connectionParams, DataObjects.MakeMoveFromMoveOrderLineParams makeMoveFromMoveOrderLineParams)
    {
      ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
        delegate(TordeniaDbConnection conn)
        {
          var tordeniaMoveProvider = new TordeniaMoveProvider(conn);
          tordeniaMoveProvider.MakeMoveFromMoveOrderLine(makeMoveFromMoveOrderLineParams.MoveOrderDocEntry,
            makeMoveFromMoveOrderLineParams.MoveOrderLineNum, makeMoveFromMoveOrderLineParams.Quantity, makeMoveFromMoveOrderLineParams.QuantityUom2, makeMoveFromMoveOrderLineParams.DestinationLocationCode,
            makeMoveFromMoveOrderLineParams.DestinationLUID, (ReasonInfo)makeMoveFromMoveOrderLineParams.ReasonInfo);
        }
      );
    }

    /// <summary>
    /// Makes a stock transfer from a move order on an SBO connection. It reads the order's lines as
    /// MoveItemInfo entries, stamps the same destination and reason onto each, and then makes the
    /// move from that list.
    /// </summary>
    public void MakeWarehouseTransferFromMoveOrder(DataObjects.ConnectionParams connectionParams, DataObjects.MakeWarehouseTransferFromMoveOrderParams makeWarehouseTransferFromMoveOrderParams)
    {
      ConnectionHelper.InvokeMethodWithSboConnection(connectionParams,
        delegate(TordeniaDbConnection conn)
        {
          var tordeniaMoveProvider = new TordeniaMoveProvider(conn);

          var moveItemInfos = tordeniaMoveProvider.GetMoveItemInfoListFromMoveOrder(makeWarehouseTransferFromMoveOrderParams.MoveOrderDocEntry);
          // A closed or used-up order has nothing left to transfer: refused as a move of it is.
          if (moveItemInfos.Count == 0)
            throw new FensanixException(FensanixErrors.BusinessObjectHasNoRows(s_log, "Stock transfer"));
          // Every line gets the same destination location, destination LUID and reason, replacing
          // whatever the order line held.
          foreach (var item in moveItemInfos)
          {
            item.DestinationLocationCode = makeWarehouseTransferFromMoveOrderParams.DestinationLocationCode;
            item.DestinationLogisticUnitIdentKey = makeWarehouseTransferFromMoveOrderParams.DestinationLUID;
            item.Reason = (ReasonInfo)makeWarehouseTransferFromMoveOrderParams.ReasonInfo;
          }

          // The entries are handed over after all of them have been updated. Any documents
          // returned are discarded.
          tordeniaMoveProvider.MakeMoveFromMoveItemInfoList(moveItemInfos);

        }
      );
    }
    #endregion

    /// <summary>
    /// Fills item description and inventory UoM from the item record looked up by ItemCode. Other
    /// fields are left untouched.
    /// </summary>
    public void FillMissingDataInMoveItemInfo(MoveItemInfo moveItemInfo, TordeniaDbConnection conn)
    {
      var provider = new TordeniaItemAllConnectionsProvider(conn);
      var snboItemInfo = provider.GetItemInfo(moveItemInfo.ItemCode);
      // A null result leaves ItemDescription and Uom as they were, so the move goes ahead without
      // them.
      if (snboItemInfo != null)
      {
        moveItemInfo.ItemDescription = snboItemInfo.Description;
        moveItemInfo.Uom = snboItemInfo.InventoryUom;
      }
    }

    /// <summary>
    /// The source flag chooses both which LUID is read and which location field is written: true
    /// means source LUID to SourceLocationCode, false means destination LUID to
    /// DestinationLocationCode.
    /// </summary>
    public void GetLocationForLuid(MoveItemInfo moveItemInfo, TordeniaDbConnection conn, bool source)
    {
      var inventoryprovider = new TordeniaInventoryProvider(conn);

      // The LUID picked by the flag must have a value; reading .Value on an empty nullable throws
      // InvalidOperationException. Whatever GetLocationOfLUID returns overwrites the chosen
      // location field.
      if (source)
        moveItemInfo.SourceLocationCode = inventoryprovider.GetLocationOfLUID(moveItemInfo.SourceLogisticUnitIdentKey.Value);
      else
        moveItemInfo.DestinationLocationCode = inventoryprovider.GetLocationOfLUID(moveItemInfo.DestinationLogisticUnitIdentKey.Value);            
    }
  }
}
