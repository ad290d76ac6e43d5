/*
 * Builds the Logex error values. Each static method passes the log, a fixed numeric error code, an
 * English message text and its own arguments to CreateError, which comes in through the static
 * using of the foundation error class, and returns whatever CreateError gives back. The methods
 * keep no state and never call each other, so they can be used in any order. In each text, {n}
 * names the argument at position n after the text. That means the order of the call's arguments,
 * not the order of the parameters, decides which placeholder a value fills. Several methods
 * therefore pass their parameters in a different order than they receive them.
 */
using Fensanix.Foundation;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using static Fensanix.Foundation.FensanixErrors;

namespace Fensanix.Sbo.Logex.Data
{
    public static partial class FensanixErrors
    {
        #region Logex errors
        /// <summary>
        /// The document type fills {0}, the doc entry {1} and the line number {2}. The entry and
        /// line are nullable and go to CreateError unchanged, so CreateError decides how a missing
        /// value appears in the text.
        /// </summary>
        public static FensanixError SerialNumberLinkCannotBeMoreThanOpenQuantity(ILog log, string linkDocumentType, int? linkDocumentDocEntry, int? linkDocumentLineNum)
        {
            return CreateError(log, 3000310, "The number of serial number link for document of type '{0}' and docentry '{1}' and line '{2}' cannot be more than open quantity.", linkDocumentType, linkDocumentDocEntry, linkDocumentLineNum);
        }

        /// <summary>
        /// This uses the same type, entry and line order as the open-quantity error above, with
        /// non-nullable entry and line. Its text reports that the linked serial count differs from
        /// the line quantity, not that it exceeds the open quantity.
        /// </summary>
        public static FensanixError LinkedSerialNumbersDoNotMatchDocumentQuantity(ILog log, string objType, int docEntry, int lineNum)
        {
            return CreateError(log, 3000311, "Linked serial numbers for document with type '{0}' and doc entry '{1}' and lineNum '{2}' do not match the quantity.", objType, docEntry, lineNum);
        }

        /// <summary>
        /// The location arrives first, but the status is passed first. The text names the status in
        /// {0} and shows the location code in brackets as {1}, so swapping the call arguments would
        /// swap the words in the message.
        /// </summary>
        public static FensanixError QualityStatusCodeNotAllowedOnPickLocation(ILog log, string pickLocationCode, string qualityStatusCode)
        {
            return CreateError(log, 3000312, "The quality status '{0}' is not allowed on a pick location ({1})", qualityStatusCode, pickLocationCode);
        }

        /// <summary>
        /// All codes become one argument. Joining ["A1","B2"] with "', '" and wrapping the result
        /// in quotes gives 'A1', 'B2', which fills {0}. An empty array gives just two quotes. A
        /// null array makes string.Join throw ArgumentNullException before CreateError runs.
        /// </summary>
        public static FensanixError StorageLocationsCanNotBeMovedToAnotherWarehouseWhileHavingInventory(ILog log, string[] storLocs)
        {
            return CreateError(log, 3000313, "Storage Location(s) {0} can not be moved to another warehouse while having inventory.", $"'{string.Join("', '", storLocs)}'");
        }

        /// <summary>
        /// This builds the quoted list exactly as the inventory variant above does. Only the code
        /// and the stated reason differ, so both checks can report the same set of storage
        /// locations in the same format.
        /// </summary>
        public static FensanixError StorageLocationsCanNotBeMovedToAnotherWarehouseWhileReferencedByCurrentWarehouse(ILog log, string[] storLocs)
        {
            return CreateError(log, 3000314, "Storage Location(s) {0} can not be moved to another warehouse while referenced by current warehouse.", $"'{string.Join("', '", storLocs)}'");
        }

        /// <summary>
        /// The document the serial number is already tied to is passed in the same type, entry and
        /// line order as the link-count errors, filling {0} to {2}.
        /// </summary>
        public static FensanixError SerialNumberLinkAlreadyLinkedToDocument(ILog log, string linkDocumentType, int? linkDocumentDocEntry, int? linkDocumentLineNum)
        {
            return CreateError(log, 3000315, "The serial number is already linked to document of type '{0}' and docentry '{1}' and line '{2}'.", linkDocumentType, linkDocumentDocEntry, linkDocumentLineNum);
        }

        public static FensanixError SerialNumberImportCountIncorrect(ILog log, string linkDocumentType, string itemCode)
        {
            return CreateError(log, 3000318, "The number of serial number to link to document of type '{0}' and item '{1}' and line '{2}' is not the same as the number of serial numbers in stock.", linkDocumentType, itemCode);
        }

        public static FensanixError BBDCannotBeChangedDuplicateBatchFound(ILog log, string itriKey)
        {
            return CreateError(log, 3000319, "The best before date cannot be changed. Best before date, batchnumber, internal batchnumber and itemcode need to be unique with every batch. Duplicate itri: ", itriKey);
        }

        public static FensanixError WaveItemAlreadyLocked(ILog log, int waveKey, int user, string zoneCode)
        {
            return CreateError(log, 3000287, "Wave with key '{0}' and zone {2}is already locked for user with key '{1}'", waveKey, user, zoneCode);
        }

        /// <summary>
        /// parameterName is received second but passed last, so it fills {3}. The original and new
        /// values fill {1} and {2}. For entry 12, parameter BaseEntry and values 5 and 6, the text
        /// reads: doc entry 12, original 5 differs from new 6 for BaseEntry.
        /// </summary>
        public static FensanixError StopTimeRegistrationIncorrectBaseDocument(ILog log, int docEntry, string parameterName, string originalValue, string newValue)
        {
            return CreateError(log, 3000320, "The time registration with doc entry '{0}' has an incorrect base document reference. The original value '{1}' is different from new value '{2}' for parameter '{3}'.", docEntry, originalValue, newValue, parameterName);
        }

        /// <summary>
        /// baseType is passed before objectType, the reverse of the parameter order, because the
        /// text puts the base type in {0} and the document type in {1}.
        /// </summary>
        public static FensanixError NotSupportedBaseTypeForObject(ILog log, string objectType, string baseType)
        {
            return CreateError(log, 3000321, "The base type '{0}' is not supported for a document with type '{1}'.", baseType, objectType);
        }


        /// <summary>
        /// The call order is input location {0}, location {1}, type {2}. The text prints the type
        /// before the location code, so both the text and the call must change together if either
        /// is edited.
        /// </summary>
        public static FensanixError UnknownInputLocationForLocation(ILog log, string inputLocationCode, string locationCode, string locationType)
        {
            return CreateError(log, 3000322, "The input location with code '{0}' for the location of type {2} with code '{1}' not found.", inputLocationCode, locationCode, locationType);
        }

        /// <summary>
        /// locationType fills {1} and is printed before the location code in {0}. The text ties
        /// this code to a location that is meant to be active while its input or output locations
        /// are not set.
        /// </summary>
        public static FensanixError InputOutputLocationNotSet(ILog log, string locationCode, string locationType)
        {
            return CreateError(log, 3000323, "The location of type {1} with code '{0}' cannot be active because the input/output location(s) are not set.", locationCode, locationType);
        }

        /// <summary>
        /// This uses the same code-then-type mapping as the error above: the location code in {0}
        /// and its type in {1}.
        /// </summary>
        public static FensanixError InputLocationsAreTheSame(ILog log, string locationCode, string locationType)
        {
            return CreateError(log, 3000324, "The input locations cannot be the same for location of type {1} with code '{0}'.", locationCode, locationType);
        }

        public static FensanixError InternalBatchNumberCannotBeChangedDuplicateBatchFound(ILog log, string itriKey)
        {
            return CreateError(log, 3000325, "The internal batchnumber cannot be changed. Best before date, batchnumber, internal batchnumber and itemcode need to be unique with every batch. Duplicate itri: ", itriKey);
        }

        /// <summary>
        /// This mirrors the unknown input location error, with the output code in {0}, the location
        /// code in {1} and the type in {2}. Keep the two argument orders alike if either text
        /// changes.
        /// </summary>
        public static FensanixError UnknownOutputLocationForLocation(ILog log, string outputLocationCode, string locationCode, string locationType)
        {
            return CreateError(log, 3000326, "The output location with code '{0}' for the location of type {2} with code '{1}' not found.", outputLocationCode, locationCode, locationType);
        }

        /// <summary>
        /// The location code fills {0} and its type {1}. The text forbids the output location from
        /// matching any of the input locations.
        /// </summary>
        public static FensanixError OutputAndInputLocationsAreTheSame(ILog log, string locationCode, string locationType)
        {
            return CreateError(log, 3000327, "The output location cannot be the same as an input location for location of type {1} with code '{0}'.", locationCode, locationType);
        }

        /// <summary>
        /// luid, quantityToLoad and quantityAllowed fill {0}, {1} and {2} in that order. For luid
        /// 40, quantity 12 and allowed 10, the text reports LUID 40 trying to load 12 where only 10
        /// is allowed.
        /// </summary>
        public static FensanixError LoadingMoreThanWhatIsAllowed(ILog log, int luid, int pickList, double quantityToLoad, double quantityAllowed)
        {
            return CreateError(log, 3000327, "The LUID '{0}' to load is trying to load quantity = {1}, but only '{2}' is allowed.", luid, quantityToLoad, quantityAllowed);
        }

        /// <summary>
        /// The LUID fills {0} and the target location code fills {1}.
        /// </summary>
        public static FensanixError PickedSSCCCannotBeMovedToWAL(ILog log, int luid, string location)
        {
            return CreateError(log, 3000329, "The picked SSCC with LUID '{0}' cannot be moved to a Warehouse Automation location with code '{1}'.", luid, location);
        }

        /// <summary>
        /// This and the next two errors share one pattern: a single warehouse storage location code
        /// in {0}. Each has its own code, so a caller can tell which warehouse setting clashes with
        /// an automation location.
        /// </summary>
        public static FensanixError LogisticCarriersStorageLocationForWarehouseCannotExistAsLocationForWarehouseAutomation(ILog log, string storageLocationCodeLogisticCarriers)
        {
            return CreateError(log, 3000330, "The sto. loc. logistic carries with code '{0}' for the warehouse cannot be the same as a location for a warehouse automation.", storageLocationCodeLogisticCarriers);
        }

        public static FensanixError LostAndFoundStorageLocationForWarehouseCannotExistAsLocationForWarehouseAutomation(ILog log, string storageLocationCodeLostAndFound)
        {
            return CreateError(log, 3000331, "The sto. loc. lost and found with code '{0}' for the warehouse cannot be the same as a location for a warehouse automation.", storageLocationCodeLostAndFound);
        }

        public static FensanixError ReturnableItemStorageLocationForWarehouseCannotExistAsLocationForWarehouseAutomation(ILog log, string storageLocationCodeReturnableItem)
        {
            return CreateError(log, 3000332, "The sto. loc. returnable item with code '{0}' for the warehouse cannot be the same as a location for a warehouse automation.", storageLocationCodeReturnableItem);
        }

        /// <summary>
        /// Unlike its output and rest siblings, this error takes the kind of location as a second
        /// argument. It fills {1}, which the text prints ahead of the location code in {0}.
        /// </summary>
        public static FensanixError LocationForProductionLineCannotExistAsLocationForWarehouseAutomation(ILog log, string inputLocationCode, string locationType)
        {
            return CreateError(log, 3000333, "The {1} location with code '{0}' for the production line cannot be the same as a location for a warehouse automation.", inputLocationCode, locationType);
        }

        public static FensanixError OutputLocationForProductionLineCannotExistAsLocationForWarehouseAutomation(ILog log, string outputLocationCode)
        {
            return CreateError(log, 3000334, "The output location with code '{0}' for the production line cannot be the same as a location for a warehouse automation.", outputLocationCode);
        }

        public static FensanixError RestLocationForProductionLineCannotExistAsLocationForWarehouseAutomation(ILog log, string restLocationCode)
        {
            return CreateError(log, 3000335, "The rest location with code '{0}' for the production line cannot be the same as a location for a warehouse automation.", restLocationCode);
        }

        /// <summary>
        /// This and the five errors after it cover the reverse direction: an automation location
        /// (input, input with box, or output) that clashes with a warehouse or production line
        /// location. Each pairing has one code, and each error puts the location code in {0}.
        /// </summary>
        public static FensanixError InputLocationForWarehouseAutomationCannotExistAsLocationForWarehouse(ILog log, string inputLocationCode)
        {
            return CreateError(log, 3000336, "The input location with code '{0}' for the warehouse automation cannot be the same as a location for a warehouse.", inputLocationCode);
        }

        public static FensanixError InputLocationForWarehouseAutomationCannotExistAsLocationForProductLine(ILog log, string inputLocationCode)
        {
            return CreateError(log, 3000337, "The input location with code '{0}' for the warehouse automation cannot be the same as a location for a production line.", inputLocationCode);
        }

        public static FensanixError InputWithBoxLocationForWarehouseAutomationCannotExistAsLocationForWarehouse(ILog log, string inputWithBoxLocationCode)
        {
            return CreateError(log, 3000338, "The input with box location with code '{0}' for the warehouse automation cannot be the same as a location for a warehouse.", inputWithBoxLocationCode);
        }

        public static FensanixError InputWithBoxLocationForWarehouseAutomationCannotExistAsLocationForProductLine(ILog log, string inputWithBoxLocationCode)
        {
            return CreateError(log, 3000339, "The input with box location with code '{0}' for the warehouse automation cannot be the same as a location for a production line.", inputWithBoxLocationCode);
        }

        public static FensanixError OutputLocationForWarehouseAutomationCannotExistAsLocationForWarehouse(ILog log, string outputLocationCode)
        {
            return CreateError(log, 3000340, "The output location with code '{0}' for the warehouse automation cannot be the same as a location for a warehouse.", outputLocationCode);
        }

        public static FensanixError OutputLocationForWarehouseAutomationCannotExistAsLocationForProductLine(ILog log, string outputLocationCode)
        {
            return CreateError(log, 3000341, "The output location with code '{0}' for the warehouse automation cannot be the same as a location for a production line.", outputLocationCode);
        }

        /// <summary>
        /// The text names only the document type {0} and doc entry {1}. The clashing storage
        /// location code is not among the arguments.
        /// </summary>
        public static FensanixError StorageLocationCodeForPickListLineCannotExistAsLocationForWarehouseAutomation(ILog log, string objType, int? docEntry)
        {
            return CreateError(log, 3000342, "A warehouse automation location exists for document of type '{0}' with docentry '{1}'.", objType, docEntry);
        }

        /// <summary>
        /// Unlike most methods here, this one hands CreateError the collection of errors behind the
        /// refusal, placed ahead of the doc entry. Which CreateError overload takes this call
        /// decides how the collection is used and which placeholder the doc entry fills.
        /// </summary>
        public static FensanixError CannotClosePickList(ILog log, ICollection<FensanixError> errors, int? docEntry)
        {
            return CreateError(log, 3000343, "The picklist with docentry '{0}' cannot be closed.", errors, docEntry);
        }

        /// <summary>
        /// This has the same shape as the close error, with a non-nullable doc entry and the word
        /// updated in the text.
        /// </summary>
        public static FensanixError CannotUpdatePickList(ILog log, ICollection<FensanixError> errors, int docEntry)
        {
            return CreateError(log, 3000343, "The picklist with docentry '{0}' cannot be updated.", errors, docEntry);
        }

        /// <summary>
        /// The to and from variants differ only in their code and direction word. Both take the
        /// automation location code for {0}.
        /// </summary>
        public static FensanixError DirectMoveToWALocationIsNotAllowed(ILog log, string waLocation)
        {
            return CreateError(log, 3000344, "A direct move to WA location '{0}' is not allowed.", waLocation);
        }

        public static FensanixError DirectMoveFromWALocationIsNotAllowed(ILog log, string waLocation)
        {
            return CreateError(log, 3000345, "A direct move from WA location '{0}' is not allowed.", waLocation);
        }

        /// <summary>
        /// {0} is the input-with-box location code. The text says that a move there needs the box
        /// code filled in.
        /// </summary>
        public static FensanixError MoveToInputWithBoxRequiresBoxCode(ILog log, string inputLocationCode)
        {
            return CreateError(log, 3000346, "When moving to input location with box '{0}', the box code needs to be filled in.", inputLocationCode);
        }

        /// <summary>
        /// Only the transfer order's doc entry is passed, for {0}. The location involved in the
        /// move is not part of the text.
        /// </summary>
        public static FensanixError WhsTransferOrderDoesNotAllowMoveToFromWALocation(ILog log, int docEntry)
        {
            return CreateError(log, 3000347, "The WHS Transfer order '{0}' does not allow moves from/to WA locations", docEntry);
        }

        /// <summary>
        /// lockedBy is received first but passed second. The pick list entry fills {0} and the
        /// locking user id fills {1}, so for user 8 and pick list 120 the text reads: pick list 120
        /// locked by user 8.
        /// </summary>
        public static FensanixError PickListAlreadyLockedForPacking(ILog log, int lockedBy, int plDocEntry)
        {
            return CreateError(log, 3000348, "The pick list with doc entry '{0}' is already locked by the user with id '{1}' for packing.", plDocEntry, lockedBy);
        }

        /// <summary>
        /// The text adds that the destination warehouse may have no docks, which points the reader
        /// at a setup cause as well as at the proposal.
        /// </summary>
        public static FensanixError PickListProposalForMoveNeedsMoveToLocations(ILog log, int plpDocEntry)
        {
            return CreateError(log, 3000349, "The pick list proposal for moves with doc entry '{0}' needs to have the 'move to location(s)' filled in. Possibly the destination warehouse has no docks.", plpDocEntry);
        }

        /// <summary>
        /// This takes no arguments, so CreateError gets text with no placeholders. The same holds
        /// for the other parameterless errors below.
        /// </summary>
        public static FensanixError MixedProposalTypesWhenCreatingWave(ILog log)
        {
            return CreateError(log, 3000350, "There are picklist proposals for move and sales when creating the wave. This is not possible.");
        }

        /// <summary>
        /// The nullable docEntry fills {0}. The text applies the same-source rule only when a line
        /// starts from an automation or output location.
        /// </summary>
        public static FensanixError AllMoveOrderLinesShouldHaveTheSameSourceStorageLocation(ILog log, int? docEntry)
        {
            return CreateError(log, 3000351, "All source storage locations for move order '{0}' should be the same when one of the lines has a WA location/output location as a source storage location.", docEntry);
        }

        /// <summary>
        /// The pick list entry, line number and item code fill {0}, {1} and {2} in the order they
        /// are received.
        /// </summary>
        public static FensanixError QuantityPackedMoreThanQuantityPicked(ILog log, int? pickListDocEntry, int? lineNum, string itemCode)
        {
            return CreateError(log, 3000352, "The quantity packed is more than what was picked for pick list '{0}' , linenum '{1}' and item '{2}'", pickListDocEntry, lineNum, itemCode);
        }

        /// <summary>
        /// status fills {3} and is shown in quotes after the item {2}, pick list {0} and line {1}.
        /// The text therefore reads in a different order than the arguments.
        /// </summary>
        public static FensanixError PickingPickListLineAlreadyPicked(ILog log, int? pickListDocEntry, int? lineNum, string itemCode, string status)
        {
            return CreateError(log, 3000352, "Cannot pick item {2} for picklist {0}, line {1} because the line is in status '{3}'", pickListDocEntry, lineNum, itemCode, status);
        }

        /// <summary>
        /// The card code and card name fill {0} and {1} and are printed joined by a colon. The
        /// following error uses the same pair for pick lists instead of proposals.
        /// </summary>
        public static FensanixError CannotCreateUpdatePickListProposalForFrozenBusinessPartner(ILog log, string cardCode, string cardName)
        {
            return CreateError(log, 3000354, "Cannot create/update picklist proposal for inactive (frozen) business partner '{0}: {1}'", cardCode, cardName);
        }

        public static FensanixError CannotCreateUpdatePickListForFrozenBusinessPartner(ILog log, string cardCode, string cardName)
        {
            return CreateError(log, 3000355, "Cannot create/update picklist for inactive (frozen) business partner '{0}: {1}'", cardCode, cardName);
        }

        public static FensanixError PickListProposalCanOnlyBeCreatedIfWarehouseIsSet(ILog log)
        {
            return CreateError(log, 3000356, "A PickList proposal can only be created if the warehouse is set.");
        }

        public static FensanixError PickListProposalCanOnlyBeCreatedIfProductionLineIsSet(ILog log)
        {
            return CreateError(log, 3000357, "A pick list proposal can only be created if the production line is set.");
        }

        /// <summary>
        /// Both production proposal errors here take the proposal entry for {0}. One reports
        /// quantities that are not fully available, and the other reports a production order that
        /// is not released.
        /// </summary>
        public static FensanixError PickListForProductionNotForCompleteQuantity(ILog log, int proposalEntry)
        {
            return CreateError(log, 3000358, "Not all quantities are available for proposal {0}.", proposalEntry);
        }

        public static FensanixError PickListForProductionNotReleased(ILog log, int proposalEntry)
        {
            return CreateError(log, 3000359, "The production order is not released for proposal {0}.", proposalEntry);
        }

        public static FensanixError DifferentPickObjectTypesWhenCreatingWave(ILog log)
        {
            return CreateError(log, 3000360, "There are picklist proposals with different pick object types. This is not possible.");
        }

        /// <summary>
        /// {0} is the SBO warehouse code. The text requires each such code to be assigned to only
        /// one warehouse here.
        /// </summary>
        public static FensanixError SboWarehouseAssignedMustBeUnique(ILog log, string sboWhsCode)
        {
            return CreateError(log, 3000361, "Sbo warehouse '{0}' assigned to this Tordenia warehouse is already used by another Tordenia Warehouse.", sboWhsCode);
        }

        /// <summary>
        /// itemCode is {0} and the packaging type is {1}, but the text prints the packaging type
        /// first.
        /// </summary>
        public static FensanixError PackagingTypeNotInUomGroup(ILog log, string itemCode, string packagingTypeCode)
        {
            return CreateError(log, 3000231, "The packaging type '{1}' does not exist in UomGroup for item '{0}'.", itemCode, packagingTypeCode);
        }

        /// <summary>
        /// quantityInGroup fills {2} and quantityInFile fills {3}, and the file quantity is printed
        /// first. For item I1, type BOX, group 12 and file 10, the text reads: quantity 10 for BOX
        /// and I1 does not match 12.
        /// </summary>
        public static FensanixError PackagingTypeQuantityDoesNotMatchUomGroupDef(ILog log, string itemCode, string packagingTypeCode, double quantityInGroup, double quantityInFile)
        {
            return CreateError(log, 3000231, "The quantity '{3}' for packaging type '{1}' and item '{0}' does not match quantity '{2}' in UomGroup.", itemCode, packagingTypeCode, quantityInGroup, quantityInFile);
        }

        /// <summary>
        /// The ASN message's file path fills {0} in each ASN error, so every such message can be
        /// traced back to its input file.
        /// </summary>
        public static FensanixError CannotProcessASNMessageForClosedLines(ILog log, string filePath)
        {
            return CreateError(log, 3000362, "The ASN-message '{0}' cannot be processed because there are already closed ASN-lines found.", filePath);
        }

        public static FensanixError CannotProcessASNMessageForNotExistingDocEntries(ILog log, string filePath, int docEntry)
        {
            return CreateError(log, 3000362, "The ASN-message '{0}' cannot be processed because docEntry {1} does not exist.", filePath, docEntry);
        }

        /// <summary>
        /// supplierPalletId fills {1} after the file path. The text rejects a pallet id that
        /// already exists with stock.
        /// </summary>
        public static FensanixError CannotProcessASNMessagSupplierPalletNumberAlreadyHasStock(ILog log, string filePath, string supplierPalletId)
        {
            return CreateError(log, 3000364, "The ASN-message '{0}' cannot be processed because supplierPalletId {1} already exist in the system with stock.", filePath, supplierPalletId);
        }

        /// <summary>
        /// After the file path, docEntry, lineNum and docType fill {1}, {2} and {3}, matching the
        /// order of the text.
        /// </summary>
        public static FensanixError CannotProcessASNMessageForNotExistingDocEntriesOrLineNums(ILog log, string filePath, int docEntry, int lineNum, string docType)
        {
            return CreateError(log, 3000365, "The ASN-message '{0}' cannot be processed because DocEntry '{1}' and LineNumber '{2}' of documentType '{3}' does not exist.", filePath, docEntry, lineNum, docType);
        }

        /// <summary>
        /// This and the next five errors form pairs for batch number, internal batch number and
        /// best before date. In each pair, one error reports a value the item requires but that is
        /// missing, and the other reports a value given for an item that does not use it. All six
        /// take the item code for {0} and the object type for {1}.
        /// </summary>
        public static FensanixError ItemHasBatchnumberNoBatchnumberProvided(ILog log, string itemCode, string type)
        {
            return CreateError(log, 3000366, "The item '{0}' has batchnumber set but no batchnumber is provided. DocumentType: '{1}'", itemCode, type);
        }

        public static FensanixError ItemHasNoBatchnumberBatchnumberProvided(ILog log, string itemCode, string type)
        {
            return CreateError(log, 3000367, "The item '{0}' has no batchnumber set but batchnumber is provided. DocumentType: '{1}'", itemCode, type);
        }

        public static FensanixError ItemHasInternalBatchnumberNoInternalBatchnumberProvided(ILog log, string itemCode, string type)
        {
            return CreateError(log, 3000368, "The item '{0}' has internalbatchnumber set but no internalbatchnumber is provided. DocumentType: '{1}'", itemCode, type);
        }

        public static FensanixError ItemHasNoInternalBatchnumberInternalBatchnumberProvided(ILog log, string itemCode, string type)
        {
            return CreateError(log, 3000369, "The item '{0}' has no internalbatchnumber set but internalbatchnumber is provided. DocumentType: '{1}'", itemCode, type);
        }

        public static FensanixError ItemHasBBDNoBBDProvided(ILog log, string itemCode, string type)
        {
            return CreateError(log, 3000370, "The item '{0}' has bestbeforedate set but no bestbeforedate is provided. DocumentType: '{1}'", itemCode, type);
        }

        public static FensanixError ItemHasNoBBDBBDProvided(ILog log, string itemCode, string type)
        {
            return CreateError(log, 3000371, "The item '{0}' has no bestbeforedate set but bestbeforedate is provided. DocumentType: '{1}'", itemCode, type);
        }

        public static FensanixError CannotProcessASNMessageIfTotalQtyInASNExceedsOrderQty(ILog log, int docEntry, int lineNum, string docType, double qtyOrdered, string filePath)
        {
            // The arguments are reordered to fit the text: the file path fills {0}, and the
            // literal "TORDENIA_ASND" fills {1}. The ordered quantity, doc entry, line number and type
            // follow in {2} to {5}.
            return CreateError(log, 3000372, "Cannot process ASN Message '{0}'. Quantity in ASN-message and '{1}' cannot exceed ordered quantity '{2}' of docentry '{3}', lineNum '{4}' of documentType '{5}'.", filePath, "TORDENIA_ASND", qtyOrdered, docEntry, lineNum, docType);
        }

        /// <summary>
        /// The given item code fills {0}, and the document reference fills {1} to {3}. The text
        /// reports a mismatch with the line's item rather than an item that is absent.
        /// </summary>
        public static FensanixError ItemNotFoundInDocument(ILog log, string itemCode, string objType, int docEntry, int lineNum)
        {
            return CreateError(log, 3000373, "ItemCode '{0}' does not match itemcode on Document of type '{1}' DocEntry '{2}' LineNum '{3}'", itemCode, objType, docEntry, lineNum);
        }

        /// <summary>
        /// The production order entry fills {0}. The text asks for a production line to be assigned
        /// before the order starts.
        /// </summary>
        public static FensanixError ProductLineNeedsToBeSet(ILog log, int productionOrderDocEntry)
        {
            return CreateError(log, 3000374, "Cannot start ProductionOrder '{0}'. You need to assign a productionline first.", productionOrderDocEntry);
        }

        /// <summary>
        /// sscc is passed before luid, so the SSCC is named first in {0} and the LUID follows in
        /// {1}. The sub-unit variant below keeps the same order.
        /// </summary>
        public static FensanixError CannotUseLuidWithStockAsMasterLuid(ILog log, int luid, string sscc)
        {
            return CreateError(log, 3000375, "SSCC '{0}' contains stock, it can not be used as a Master Logistic Unit. Luid: '{1}'", sscc, luid);
        }

        public static FensanixError CannotUseSubLuidAsMasterLuid(ILog log, int luid, string sscc)
        {
            return CreateError(log, 3000376, "SSCC '{0}' has a Master Logistic Unit, it can not be used as a Master Logistic Unit. Luid: '{1}'", sscc, luid);
        }

        /// <summary>
        /// Both master logistic unit move errors take only the LUID, for {0}.
        /// </summary>
        public static FensanixError CannotMoveStockToMasterLuid(ILog log, int luid)
        {
            return CreateError(log, 3000377, "Cannot move stock to master logistic Unit. LUID: '{0}'", luid);
        }

        public static FensanixError MoveOfMasterLogisticUnitCanOnlyBeFull(ILog log, int luid)
        {
            return CreateError(log, 3000378, "When moving a master logistic unit, it needs to be a full move. LUID: '{0}'", luid);
        }

        /// <summary>
        /// value is moved to the front to fill {0}, followed by the attribute code in {1} and the
        /// convertor in {2}. The valid-list variant below drops the convertor but keeps value
        /// first.
        /// </summary>
        public static FensanixError BatchAttributeValueNotInCorrectFormat(ILog log, string batchAttributeCode, string convertor, string value)
        {
            return CreateError(log, 3000379, "The value '{0}' for batch attribute with code '{1}' is not valid for convertor '{2}'.", value, batchAttributeCode, convertor);
        }

        public static FensanixError BatchAttributeValueNotInValidValueList(ILog log, string batchAttributeCode, string value)
        {
            return CreateError(log, 3000379, "The value '{0}' for batch attribute with code '{1}' is not in the valid value list.", value, batchAttributeCode);
        }

        /// <summary>
        /// The item code fills {0} and the object type {1}. The text requires the second unit
        /// quantity for catch weight items.
        /// </summary>
        public static FensanixError QuantityUom2ShouldBeSetForCatchWeightItem(ILog log, string itemCode, string type)
        {
            return CreateError(log, 3000380, "The quantity for uom2 for item '{0}' should be set for a catch weight item in object of type '{1}'.", itemCode, type);
        }

        /// <summary>
        /// This takes the same SBO warehouse code argument as the uniqueness error, but for a code
        /// that does not exist.
        /// </summary>
        public static FensanixError SboWarehouseDoesNotExist(ILog log, string sboWhsCode)
        {
            return CreateError(log, 3000381, "Sbo warehouse '{0}' does not exist.", sboWhsCode);
        }

        /// <summary>
        /// The LUID fills {0}. The text forbids moving it to another warehouse.
        /// </summary>
        public static FensanixError PackedSSCCCannotBeMovedToAnotherWarehouse(ILog log, int luid)
        {
            return CreateError(log, 3000382, "Picked Luid '{0}' cannot be moved to another warehouse.", luid);
        }

        /// <summary>
        /// The production order doc entry fills {0}.
        /// </summary>
        public static FensanixError ProductionOrderIsNotDissasembly(ILog log, int productionDocEntry)
        {
            return CreateError(log, 3000383, "The production order with doc entry '{0}' is not a disassembly order.", productionDocEntry);
        }

        /// <summary>
        /// Only the location code is passed, for {0}. The text does not name the quality status
        /// that is not allowed.
        /// </summary>
        public static FensanixError LocationHasStockWithQualityStatusThatIsNotAllowed(ILog log, string locationCode)
        {
            return CreateError(log, 3000384, "The location with code '{0}' has stock with a quality status that is not allowed.", locationCode);
        }
        #endregion
    }
}
