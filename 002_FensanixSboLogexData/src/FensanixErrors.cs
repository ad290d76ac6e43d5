/*
 * Builds the error objects for warehouse and logistics rule failures in this data layer. Each
 * static method takes an ILog plus the values that describe one failure and returns the
 * FensanixError made by Fensanix.Foundation.FensanixErrors.CreateError from that log, a fixed
 * numeric code and a message template with numbered placeholders. None of the methods keeps state,
 * so they can be called in any order. The class is partial, so more factory methods of this kind
 * can sit beside these under the same name. This class shares the name FensanixErrors with the
 * Foundation class, so every call spells out the full namespace; a bare FensanixErrors.CreateError
 * would bind to this class instead.
 */
using Fensanix.Foundation;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data {
  public static partial class FensanixErrors {
    /// <summary>
    /// consumerType fills the only placeholder. This method and the next differ only in their code
    /// and in the kind of line named in the text, so a caller picks the one that matches the line
    /// it was checking.
    /// </summary>
    public static FensanixError ConsumerTypeNotSupportedByPickListProposalLine(ILog log, string consumerType) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000090, "The consumer type '{0}' is not supported by the pick list proposal line.", consumerType);
    }

    /// <summary>
    /// Same shape as the proposal-line variant above, with code 3000091 and the move order line
    /// named in the text.
    /// </summary>
    public static FensanixError ConsumerTypeNotSupportedByMoveOrderLine(ILog log, string consumerType) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000091, "The consumer type '{0}' is not supported by the move order line.", consumerType);
    }

    /// <summary>
    /// The update refusal carries 3000093 and the delete refusal below carries 3000092, the reverse
    /// of their order here, so match a logged number against the literal in each method rather than
    /// against the methods' order. Both keys are nullable and pass to CreateError as given.
    /// </summary>
    public static FensanixError MoveLineCanNotBeUpdated(ILog log, int? docEntry, int? lineNum) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000093, "The move line with DocEntry '{0}' and line num '{1}' can not be updated. Move lines can only be inserted!", docEntry, lineNum);
    }

    /// <summary>
    /// Code 3000092; docEntry fills {0} and lineNum fills {1}. The text states that move lines are
    /// insert-only.
    /// </summary>
    public static FensanixError MoveLineCanNotBeDeleted(ILog log, int? docEntry, int? lineNum) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000092, "The move line with DocEntry '{0}' and line num '{1}' can not be deleted. Move lines can only be inserted!", docEntry, lineNum);
    }

    /// <summary>
    /// Placeholder order differs from parameter order: baseType is {0}, docEntry {1}, lineNum {2}.
    /// For baseType "X", docEntry 5 and lineNum 2 the text reads "The base type 'X' is not
    /// supported for the move line with docEntry '5' and lineNum '2'.", followed by the allowed
    /// kinds. Those kinds are only listed in the text, and nothing here checks them.
    /// </summary>
    public static FensanixError NotSupportedBaseTypeForMoveLine(ILog log, int? docEntry, int? lineNum, string baseType) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000094, "The base type '{0}' is not supported for the move line with docEntry '{1}' and lineNum '{2}'. The base type must be NULL or must be of the type pick list, production order or move order.", baseType, docEntry, lineNum);
    }

    /// <summary>
    /// Third consumer-type variant, code 3000095, naming the pick list line itself rather than a
    /// proposal line or a move order line.
    /// </summary>
    public static FensanixError ConsumerTypeNotSupportedByPickListLine(ILog log, string consumerType) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000095, "The consumer type '{0}' is not supported by the pick list line.", consumerType);
    }

    /// <summary>
    /// Arguments keep parameter order: docEntry {0}, lineNum {1}, status {2}. The text states the
    /// rule being enforced: a line without a storage location may only have status 'Not Ready'.
    /// </summary>
    public static FensanixError WrongStatusForPickListLineWithNoStorLoc(ILog log, int? docEntry, int? lineNum, string pickListLineStatus) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000096, "The pick list line with docEntry '{0}' lineNum '{1}' has no storage location but has status '{2}'. This is not allowed. A pick list line with no storage location can only have status 'Not Ready'.", docEntry, lineNum, pickListLineStatus);
    }

    /// <summary>
    /// Its code sits well apart from the surrounding 30000xx-30001xx numbers. sscc fills {0} and
    /// locationCode fills {1}, and the text reports the SSCC as already moved away from that
    /// location.
    /// </summary>
    public static FensanixError StockNotExistsOnLUIDLocation(ILog log, string sscc, string locationCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000257, "SSCC {0} has already been moved from {1}", sscc, locationCode);
    }

    /// <summary>
    /// The arguments reach CreateError in a different order from the parameters. The lock line
    /// (docLockLineType, docLockLineDocEntry, docLockLineNum) fills {0} to {2}, and the source line
    /// (sourceLineType, sourceLineDocEntry, sourceLineLineNum, sourceLineQuantity) fills {3} to
    /// {6}. When a parameter is added or moved, keep the argument list and the template indexes in
    /// step, or values land in the wrong slots.
    /// </summary>
    public static FensanixError QuantityDocumentLineLockBecomesNegative(ILog log, string sourceLineType, int? sourceLineDocEntry, int? sourceLineLineNum, double sourceLineQuantity, string docLockLineType, int? docLockLineDocEntry, int? docLockLineNum) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000097, "The quantity of document lock line of type '{0}' with docEntry '{1}' and lineNum '{2}' will become negative after unlocking by the document of type '{3}', docEntry '{4}', lineNum '{5}' and quantity '{6}'.", docLockLineType, docLockLineDocEntry, docLockLineNum, sourceLineType, sourceLineDocEntry, sourceLineLineNum, sourceLineQuantity);
    }

    /// <summary>
    /// Takes the same lock-line triple as the method above, in the same order ({0} type, {1}
    /// docEntry, {2} lineNum), so a caller can report a missing lock line with the values it
    /// already holds.
    /// </summary>
    public static FensanixError NoDocumentLineLockFound(ILog log, string docLockLineType, int? docLockLineDocEntry, int? docLockLineNum) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000098, "The document lock line of type '{0}', docEntry '{1}' and lineNum '{2}' could not be found.", docLockLineType, docLockLineDocEntry, docLockLineNum);
    }

    /// <summary>
    /// Mirrors the move-line base type error. baseType again comes first as {0}, ahead of docEntry
    /// and lineNum, and the list of allowed base types lives only in the text.
    /// </summary>
    public static FensanixError NotSupportedBaseTypeForPickListProposalLine(ILog log, int? docEntry, int? lineNum, string baseType) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000099, "The base type '{0}' is not supported for the pick list proposal line with docEntry '{1}' and lineNum '{2}'. The base type must be NULL or must be of type sales order, sales invoice, whs transfer or production order.", baseType, docEntry, lineNum);
    }

    /// <summary>
    /// The first argument is the status of the pick list and the second is the status of one of its
    /// lines. Both have the same enum type, so the compiler will not catch a swapped pair.
    /// </summary>
    public static FensanixError WrongStatusPickList(ILog log, BusinessObjects.TordeniaPickListStatus pickListStatus, BusinessObjects.TordeniaPickListStatus pickListLineStatus) {
      // Both values are enum members of TordeniaPickListStatus and are passed boxed. How they appear in
      // the text depends on how CreateError formats them.
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000100, "The pick list has status '{0}' and a pick list line has status '{1}'. This is not possible. If we want to deliver something everything must be picked.", pickListStatus, pickListLineStatus);
    }

    /// <summary>
    /// Takes only the list status. The text says the value is unknown to the system, so this suits
    /// a switch over TordeniaPickListStatus that reaches a value it has no branch for.
    /// </summary>
    public static FensanixError UnknownPickListStatus(ILog log, BusinessObjects.TordeniaPickListStatus pickListStatus) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000101, "The pick list status '{0}' is unknown by the system!", pickListStatus);
    }

    /// <summary>
    /// Takes non-nullable keys, unlike the move-line errors, so the caller must already have a
    /// concrete docEntry and lineNum for the existing line.
    /// </summary>
    public static FensanixError CanOnlyAddPickListLineBaseOnNotReadyPickListLine(ILog log, int existingPickListEntry, int existingPickListLineNum) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000102, "The existing pick list line with docEntry '{0}' and lineNum '{1}' does not have the status 'Not Ready'. Only a pick list line that is based on an existing pick list line with status 'Not Ready' can be added.", existingPickListEntry, existingPickListLineNum);
    }

    /// <summary>
    /// Code 3000104; pickListEntry fills {0} and pickListLineNum fills {1}. The text names 'Not
    /// Ready' as the only status that allows deletion.
    /// </summary>
    public static FensanixError CanOnlyDeletePickListLineThatIsNotReady(ILog log, int pickListEntry, int pickListLineNum) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000104, "The pick list line with docEntry '{0}' and lineNum '{1}' can not be deleted because it has not the status 'Not Ready'", pickListEntry, pickListLineNum);
    }

    /// <summary>
    /// The value passed as logisticCarrierCode fills the "item with code" slot, so the text shows
    /// it as an item code.
    /// </summary>
    public static FensanixError NotEnoughFreeStockOfLogisticCarrier(ILog log, string logisticCarrierCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000105, "There is not enough free stock for item with code '{0}'", logisticCarrierCode);
    }

    /// <summary>
    /// reportCode is an int key and is shown as the code of the shipping label report.
    /// </summary>
    public static FensanixError ShippingLabelReportHasIncorrectReportType(ILog log, int reportCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000106, "The shipping label report with code '{0}' does not have the correct report type.", reportCode);
    }

    /// <summary>
    /// stopEntry is turned into a string before it reaches CreateError, unlike the int keys
    /// elsewhere, which are passed boxed. It fills the "code" slot of the proposal.
    /// </summary>
    public static FensanixError PickListProposalAlreadyUsed(ILog log, int stopEntry) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000107, "The pick list proposal with code '{0}' is already used to generate a picklist and cant be deleted therefore", stopEntry.ToString());
    }

    /// <summary>
    /// status is a plain string here, not the TordeniaPickListStatus enum, so it shows exactly as
    /// the caller supplied it.
    /// </summary>
    public static FensanixError CannotSetPickListLineToPicked(ILog log, int docEntry, int lineNum, string status) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000108, "The picklist line with docentry '{0}' and line number '{1}' cannnot be set to picked because it has the status '{2}'.", docEntry, lineNum, status);
    }

    /// <summary>
    /// This method and the two below report one route-template dock check each: the dock is not
    /// assigned for loading, does not exist or is inactive, or is not a picking destination. Each
    /// takes the template code as {0} and the dock code as {1}.
    /// </summary>
    public static FensanixError StandardLoadingDockIsNotALoadingDock(ILog log, string routeTemplate, string standardLoadingDock) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000109, "The route template with code '{0}' has a standard loading dock with code '{1}' that is not assigned for loading", routeTemplate, standardLoadingDock);
    }

    public static FensanixError StandardDockDoesNotExistsOrIsInactive(ILog log, string routeTemplate, string standardLoadingDock) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000110, "The route template with code '{0}' has a standard loading dock with code '{1}' that does not exist or is inactive", routeTemplate, standardLoadingDock);
    }

    /// <summary>
    /// Code 3000187 is shared with DestinationIsNotDestinationForPickingOrDoesNotExists below. Only
    /// the text tells them apart: this one names a route template by code.
    /// </summary>
    public static FensanixError StandardDockNotDestinationForPickingOrDoesNotExists(ILog log, string routeTemplate, string standardLoadingDock) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000187, "The route template with code '{0}' has a standard loading dock with code '{1}' that is not a destination for picking or does not exist", routeTemplate, standardLoadingDock);
    }

    /// <summary>
    /// Same code, 3000187, as the route-template variant above. This text names a route by its
    /// nullable docentry in {0}, with the dock code in {1}.
    /// </summary>
    public static FensanixError DestinationIsNotDestinationForPickingOrDoesNotExists(ILog log, int? routeEntry, string loadingDock) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000187, "The route with docentry '{0}' has a loading dock with code '{1}' that is not a destination for picking or does not exist", routeEntry, loadingDock);
    }

    /// <summary>
    /// routeKey is an int. The text refuses to close a route that is already closed.
    /// </summary>
    public static FensanixError CannotCloseClosedRoute(ILog log, int routeKey) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000111, "Cannot close the route with key '{0}' because the route was closed.", routeKey);
    }

    /// <summary>
    /// Both ids are nullable and fill {0} and {1} in parameter order. The text states the rule:
    /// when a unit moves in one go, the source and destination identifications must match.
    /// </summary>
    public static FensanixError SrcLogUnitIDNotEqualDestLogUnitID(ILog log, int? srcLogUnitID, int? destLogUnitID) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000112, "If the logistic unit has to be moved in 1 time then the source logistic unit identification '{0}' must be equal to the destination logistic unit identification '{1}' and this is not the case.", srcLogUnitID, destLogUnitID);
    }

    /// <summary>
    /// This rule and the next one are opposites. A carrier outside a logistic unit may only be
    /// stored on the default location, and a carrier inside one may only be stored elsewhere. Here
    /// itemCode is {0}, the default location {1} and the rejected destination {2}.
    /// </summary>
    public static FensanixError LogisticCarrierNotPartOfLogisticUnitMustBeStoredOnDefaultLocation(ILog log, string itemCode, string defaultStorageLocation, string destStorageLocation) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000113, "Logistic carriers '{0}' that are NOT part of a logistic unit can only be stored on the default storage location '{1}' and not on the storage location '{2}'.", itemCode, defaultStorageLocation, destStorageLocation);
    }

    /// <summary>
    /// The counterpart of the rule above. logisticUnitEntry is an int and fills {1}, between the
    /// item code {0} and the default location {2}.
    /// </summary>
    public static FensanixError LogisticCarrierPartOfLogisticUnitCanNotBeStoredOnDefaultLocation(ILog log, string itemCode, int logisticUnitEntry, string defaultStorageLocation) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000114, "Logistic carriers '{0}' that are part of a logistic unit '{1}' can only be stored on a location different from the default storage location '{2}'.", itemCode, logisticUnitEntry, defaultStorageLocation);
    }

    /// <summary>
    /// The template swaps the last two parameters: quantity fills {1} and storageLocation fills
    /// {2}. A caller passing ("A1", "L1", 3) gets text naming item 'A1', added quantity 3 and
    /// storage location 'L1'.
    /// </summary>
    public static FensanixError ItemCanNotBeStoredOnStorageLocation(ILog log, string itemCode, string storageLocation, double quantity) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000115, "The item with code '{0}' and added quantity '{1}' can not be stored on the storage location with code '{2}'.", itemCode, quantity, storageLocation);
    }

    /// <summary>
    /// Five values fill {0} to {4} in parameter order. Three of them, the item transactional info
    /// key, the location and the logistic unit key, are optional, and the two keys are nullable.
    /// </summary>
    public static FensanixError ItemCanNotBeMovedBecauseItIsLocked(ILog log, string itemCode, int? itemtransactionalInfoKey, string locationCode, int? logisticUnitIdentKey, string qualityStatusCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000134, "The item with code '{0}', item transactional info key '{1}', location '{2}', logistic unit key '{3}', quality status code '{4}' cannot be moved because the item is locked.", itemCode, itemtransactionalInfoKey, locationCode, logisticUnitIdentKey, qualityStatusCode);
    }

    /// <summary>
    /// The parameters are the reverse of the placeholders: storageLocationCode fills {0} and
    /// tordeniaWarehouseCode fills {1}.
    /// </summary>
    public static FensanixError StorageLocationCanNotBeFoundInWarehouse(ILog log, string tordeniaWarehouseCode, string storageLocationCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000116, "The storage location with code '{0}' can not be found in the warehouse with code '{1}'. The storage location must be an active storage location in the warehouse..", storageLocationCode, tordeniaWarehouseCode);
    }

    /// <summary>
    /// Takes only the warehouse code. It reports that the warehouse's setting for where logistic
    /// carriers are stored is empty.
    /// </summary>
    public static FensanixError StorageLocationCodeLogisticCarriersNotFilledInOnWarehouse(ILog log, string tordeniaWarehouseCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000117, "The storage location code to store the logistic carriers on is not filled in on the TORDENIA warehouse with code'{0}'.", tordeniaWarehouseCode);
    }

    /// <summary>
    /// The counterpart of the carrier-location rules above: an item that is not a carrier may not
    /// use the location reserved for carriers. itemCode fills {0} and the location fills {1}.
    /// </summary>
    public static FensanixError ItemCanNotBeStoredOnStorageLocationForLogisticCarriers(ILog log, string itemCode, string storageLocationCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000118, "The item with code '{0}' that is not a logistic carrier can not be stored on the location '{1}' that is used for storing the logistic carriers.", itemCode, storageLocationCode);
    }

    /// <summary>
    /// The log parameter is named s_log here but is passed on like log elsewhere. loadingDock fills
    /// {0} and routeEntry fills {1}, ahead of the new and old warehouse codes in {2} and {3}.
    /// </summary>
    public static FensanixError NewLoadingDockDoesNotBelongToSameWarehouse(ILog s_log, int routeEntry, string loadingDock, string newDockWarehouse, string oldDockWarehouse) {
      return Fensanix.Foundation.FensanixErrors.CreateError(s_log, 3000119, "The new loading dock with code '{0}' from the route with key '{1}' belongs to warehouse with code '{2}' and not to the previous warehouse with code '{3}'.", loadingDock, routeEntry, newDockWarehouse, oldDockWarehouse);
    }

    /// <summary>
    /// ToString is called on sscc before CreateError runs, so a null sscc throws
    /// NullReferenceException here and no error object is built. name passes through unchanged.
    /// </summary>
    public static FensanixError SSCCValueIsNotValid(ILog log, object sscc, string name) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000121, "The sscc with value '{0}' and name '{1}' is not valid.", sscc.ToString(), name);
    }

    /// <summary>
    /// The six inventory-locking methods from here on each report one required field that is empty
    /// for a given locking level, passed as a string in {0}. Their codes are not in method order:
    /// LUID 3000123, storage location 3000122, batch number 3000124, best before date 3000125, item
    /// 3000126, quality status 3000127.
    /// </summary>
    public static FensanixError InventoryLockingBatchnumberNotFilledIn(ILog log, string inventoryLockingLevel) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000124, "The batchnumber must be filled in for inventory locking level '{0}'.", inventoryLockingLevel);
    }

    public static FensanixError InventoryLockingBestBeforeDateNotFilledIn(ILog log, string inventoryLockingLevel) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000125, "The best before date must be filled in for inventory locking level '{0}'.", inventoryLockingLevel);
    }

    public static FensanixError InventoryLockingItemCodeNotFilledIn(ILog log, string inventoryLockingLevel) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000126, "The item code must be filled in for inventory locking level '{0}'.", inventoryLockingLevel);
    }

    public static FensanixError InventoryLockingLUIDNotFilledIn(ILog log, string inventoryLockingLevel) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000123, "The LUID must be filled in for inventory locking level '{0}'.", inventoryLockingLevel);
    }

    public static FensanixError InventoryLockingQualityStatusCodeNotFilledIn(ILog log, string inventoryLockingLevel) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000127, "The quality status code must be filled in for inventory locking level '{0}'.", inventoryLockingLevel);
    }

    public static FensanixError InventoryLockingStorageLocationCodeNotFilledIn(ILog log, string inventoryLockingLevel) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000122, "The storage location code must be filled in for inventory locking level '{0}'.", inventoryLockingLevel);
    }

    /// <summary>
    /// Takes the grouping level as a string. The text says only that this function does not support
    /// it, so it does not say which function.
    /// </summary>
    public static FensanixError InventoryGroupingLevelNotSupported(ILog log, string inventoryGroupingLevel) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000128, "The grouping level '{0}' is not supported in this function.", inventoryGroupingLevel);
    }

    /// <summary>
    /// {2} appears twice in the template and {1} is the line count. For ("A-01", 3, "PickList") the
    /// text reads "...used by business object(s) of type 'PickList'. 3 lines found of type
    /// 'PickList'. Check the log file for more details."
    /// </summary>
    public static FensanixError StorageLocationAlreadyUsed(ILog log, string storageLocationCode, int lineCount, string type) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000129, "The storage location '{0}' cannot be deleted if it has been used by business object(s) of type '{2}'. {1} lines found of type '{2}'. Check the log file for more details.", storageLocationCode, lineCount, type);
    }

    /// <summary>
    /// Shares 3000129 with StorageLocationAlreadyUsed above but takes one business object instead
    /// of a count. type fills {1} and key fills {2}, the reverse of the parameter order. key is an
    /// object and is passed on as given.
    /// </summary>
    public static FensanixError StorageLocationAlreadyUsedForLogFile(ILog log, string storageLocationCode, object key, string type) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000129, "The storage location '{0}' is already used on business object of type '{1}' and key '{2}'.", storageLocationCode, type, key);
    }

    /// <summary>
    /// The three lookup values fill {0} to {2} in parameter order, so the text shows exactly which
    /// device, location and page size combination had no printer.
    /// </summary>
    public static FensanixError NoPrinterFoundForDeviceIDLocationCodePageSizeCode(ILog log, string deviceID, string locationCode, string pageSizeCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000132, "No printer found for deviceID '{0}', storage location code '{1}' and page size code '{2}'.", deviceID, locationCode, pageSizeCode);
    }

    /// <summary>
    /// lineNum fills {0} and docEntry fills {1}, the reverse of the parameters. The text marks the
    /// line number as zero-based, so callers should pass the raw index, not a 1-based display
    /// number.
    /// </summary>
    public static FensanixError ItemCodeNotFilledInOnDocumentLine(ILog log, int docEntry, int lineNum) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000133, "The itemCode is not filled in on line number '{0}' (starting from zero) of document with docEntry '{1}'.", lineNum, docEntry);
    }

    /// <summary>
    /// Takes the reason code as the only value.
    /// </summary>
    public static FensanixError ReasonNotFound(ILog log, string reasonCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000135, "The reason with code '{0}' was not found.", reasonCode);
    }

    /// <summary>
    /// This SSCC error and the checksum one below both take the SSCC as a string, so, unlike
    /// SSCCValueIsNotValid, no ToString call is made on the argument here.
    /// </summary>
    public static FensanixError SSCCAlreadyExistsInSystem(ILog log, string sscc) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000136, "The sscc with value '{0}' already exists in the system.", sscc);
    }

    public static FensanixError InvalidChecksumSSCC(ILog log, string sscc) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000137, "The sscc with value '{0}' has an incorrect checksum.", sscc);
    }

    /// <summary>
    /// docEntry is the production order key. The text reports that its production line is already
    /// set.
    /// </summary>
    public static FensanixError ProductionLineAlreadySetForProductionOrder(ILog log, int docEntry) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000138, "The productionline for production order with key '{0}' is already set", docEntry);
    }

    public static FensanixError ProductionLineNotFoundWithCode(ILog log, string code) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000139, "The productionline with code '{0}' not found.", code);
    }

    /// <summary>
    /// locationType fills {2} but opens the sentence. With ("IN1", "PL1", "input") the text reads
    /// "The input location with code 'IN1' for the production line with code 'PL1' not found."
    /// UnknownOutputLocationForProductionLine below fixes the word "output" in its text and has its
    /// own code.
    /// </summary>
    public static FensanixError UnknownLocationForProductionLine(ILog log, string inputLocationCode, string productionLineCode, string locationType) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000140, "The {2} location with code '{0}' for the production line with code '{1}' not found.", inputLocationCode, productionLineCode, locationType);
    }

    public static FensanixError UnknownOutputLocationForProductionLine(ILog log, string outputLocationCode, string productionLineCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000141, "The output location with code '{0}' for the production line with code '{1}' not found.", outputLocationCode, productionLineCode);
    }

    /// <summary>
    /// Takes the same locationType-first layout as UnknownLocationForProductionLine. The
    /// fixed-output variant follows with code 3000143.
    /// </summary>
    public static FensanixError LocationForProductionLineCannotBeProductionLine(ILog log, string inputLocationCode, string productionLineCode, string locationType) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000142, "The {2} location with code '{0}' for the production line with code '{1}' cannot be a production line.", inputLocationCode, productionLineCode, locationType);
    }

    public static FensanixError OutputLocationForProductionLineCannotBeProductionLine(ILog log, string outputLocationCode, string productionLineCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000143, "The output location with code '{0}' for the production line with code '{1}' cannot be a production line.", outputLocationCode, productionLineCode);
    }

    /// <summary>
    /// Reports that a production line cannot be active while its input or output location is empty.
    /// Only the line code is passed, so the text does not say which of the two is missing.
    /// </summary>
    public static FensanixError InOrOutputLocationNotSet(ILog log, string productionLineCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000144, "The production line with code '{0}' cannot be active because the in- or output location is not set.", productionLineCode);
    }
    /// <summary>
    /// The template puts {1}, the zone type, first in the sentence, while the first parameter is
    /// the zone code. Keep this in mind when reading the text.
    /// </summary>
    public static FensanixError ZoneTypeAlreadyAdded(ILog log, string oseZoneCode, string zoneTypeCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000145, "The zone type with code '{1}' is added more than once on the ose zone with code '{0}'.", oseZoneCode, zoneTypeCode);
    }
    /// <summary>
    /// Same layout as the zone-type duplicate above: the bin item code {1} is named before the bin
    /// code {0}.
    /// </summary>
    public static FensanixError BinItemAlreadyAdded(ILog log, string oseBinCode, string binItemCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000146, "The bin item with code '{1}' is added more than once on the ose bin with code '{0}'.", oseBinCode, binItemCode);
    }
    /// <summary>
    /// This method and the next one report an empty field on an item-zoneType record, identified
    /// only by its int internal key.
    /// </summary>
    public static FensanixError ItemCodeOfItemZoneTypeNotFilledIn(ILog log, int itemZoneTypeKey) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000147, "The item code is not filled in for the item-zoneType with internalKey '{0}'.", itemZoneTypeKey);
    }
    public static FensanixError ZoneTypeCodeOfItemZoneTypeNotFilledIn(ILog log, int itemZoneTypeKey) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000148, "The zone type code is not filled in for the item-zoneType with internalKey '{0}'.", itemZoneTypeKey);
    }
    public static FensanixError ZoneTypeNotFoundWithCode(ILog log, string zoneTypeCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000149, "The zone type with code '{0}' could not be found.", zoneTypeCode);
    }
    /// <summary>
    /// Reports the existing record: the item code fills {0}, the zone type code {1} and the
    /// internal key of the record already stored {2}.
    /// </summary>
    public static FensanixError ItemZoneTypeAlreadyExist(ILog log, string itemCode, string zoneTypeCode, int internalKeyItemZoneType) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000150, "The item zone type with code '{0}' and zone type with code '{1}' already exist. The internal key is '{2}'.", itemCode, zoneTypeCode, internalKeyItemZoneType);
    }

    /// <summary>
    /// The delete refusals from here through CannotDeleteReportThatIsUsedByPrintEvent each take the
    /// key of the record being deleted and name one kind of user that blocks it, each with its own
    /// code.
    /// </summary>
    public static FensanixError CannotDeletePageSizeThatIsUsedByPrinter(ILog log, string pageSizeCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000151, "The page size with code '{0}' cannot be deleted because it is used by at least 1 printer.", pageSizeCode);
    }

    public static FensanixError CannotDeletePageSizeThatIsUsedByReport(ILog log, string pageSizeCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000152, "The page size with code '{0}' cannot be deleted because it is used by at least 1 report.", pageSizeCode);
    }

    public static FensanixError CannotDeleteZoneTypeThatIsUsedByItem(ILog log, string zoneTypeCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000153, "The zone type with code '{0}' cannot be deleted because it is used by at least 1 Item.", zoneTypeCode);
    }

    public static FensanixError CannotDeleteZoneTypeThatIsUsedByZone(ILog log, string zoneTypeCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000154, "The zone type with code '{0}' cannot be deleted because it is used by at least 1 Zone.", zoneTypeCode);
    }
    public static FensanixError CannotDeleteReportThatIsUsedByPrintEvent(ILog log, int reportKey) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000155, "The report with key '{0}' cannot be deleted because it is used by at least 1 print event.", reportKey);
    }
    /// <summary>
    /// The template is a verbatim string with no placeholders and no trailing arguments, so the
    /// text is the same on every call.
    /// </summary>
    public static FensanixError FensanixStoredProcedureIsNotInstalled(ILog log) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000156, @"The Fensanix stored procedure is not installed or not correctly installed. Copy the last lines that you can find in TORDENIA_SP_TransactionNotification to SBO_SP_TransactionNotification.");
    }

    /// <summary>
    /// The four quality-status delete refusals, 3000157 to 3000160, each name one place that still
    /// uses the status: inventory, the company default, an item default or a transition.
    /// </summary>
    public static FensanixError CannotDeleteQualityStatusThatIsUsedByInventory(ILog log, string qualityStatusCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000157, "The quality status '{0}' cannot be deleted because there is inventory that uses this quality status.", qualityStatusCode);
    }

    public static FensanixError CannotDeleteQualityStatusThatIsUsedByDefaultCompanyStatus(ILog log, string qualityStatusCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000158, "The quality status '{0}' cannot be deleted because it is used as default quality status defined on the company.", qualityStatusCode);
    }

    public static FensanixError CannotDeleteQualityStatusThatIsUsedByDefaultItemStatus(ILog log, string qualityStatusCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000159, "The quality status '{0}' cannot be deleted because it is used as default quality status defined on the item.", qualityStatusCode);
    }

    public static FensanixError CannotDeleteQualityStatusThatIsUsedByQualityStatusTransition(ILog log, string qualityStatusCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000160, "The quality status '{0}' cannot be deleted because it is used in a quality status transition.", qualityStatusCode);
    }

    /// <summary>
    /// The source status fills {0} and the target status fills {1}. The text says the pair is not
    /// defined as a quality status transition.
    /// </summary>
    public static FensanixError QualityStatusChangeNotAllowed(ILog log, string fromQualityStatusCode, string toQualityStatusCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000161, "The quality status '{0}' cannot be changed to quality status '{1}' because it is not defined in the quality status transition.", fromQualityStatusCode, toQualityStatusCode);
    }
    /// <summary>
    /// Only the two location codes are passed. The text names the locations, but not the warehouses
    /// found to differ.
    /// </summary>
    public static FensanixError MoveToDifferentWarehouse(ILog log, string sourceLocationCode, string destinationLocationCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000162, "The move is incorrect because the warehouse of source location with code '{0}' is different from the warehouse of destination location with code '{1}'.", sourceLocationCode, destinationLocationCode);
    }

    /// <summary>
    /// Same layout as the zone-type and bin-item duplicate errors: the silo tank item code {1} is
    /// named before the silo tank code {0}.
    /// </summary>
    public static FensanixError SiloTankItemAlreadyAdded(ILog log, string oseSiloTankCode, string siloTankItemCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000163, "The silo tank item with code '{1}' is added more than once on the ose silo tank with code '{0}'.", oseSiloTankCode, siloTankItemCode);
    }

    /// <summary>
    /// Takes only the parent production line code, shown as {0}.
    /// </summary>
    public static FensanixError UnknownParentProductionLine(ILog log, string parentProductionLineCode) {
      return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000164, "The parent production line with code '{0}' does not exist.", parentProductionLineCode);
    }
  }
}
