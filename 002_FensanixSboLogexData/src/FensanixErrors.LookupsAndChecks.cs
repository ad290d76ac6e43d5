/*
 * Builds the data layer's errors: each method takes the log and the values to report, puts them
 * into a fixed message template and returns what the foundation's CreateError gives back, with a
 * code of its own. Codes run from 3000500 to 3000568 with no gap, one per method, rising in the
 * ordinal order of the method names. The calls name Fensanix.Foundation.FensanixErrors in full,
 * because inside this class the bare name FensanixErrors would bind to this class itself.
 */
using System;
using System.Collections.Generic;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data
{
    public static partial class FensanixErrors
    {
        /// <summary>
        /// {0} takes the name as passed, so "pick list" gives "The pick list has no rows."
        /// </summary>
        public static FensanixError BusinessObjectHasNoRows(ILog log, string businessObjectName)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000500, "The {0} has no rows.", businessObjectName);
        }

        public static FensanixError BusinessPartnerNotFoundWithCode(ILog log, string cardCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000501, "The business partner with code '{0}' can not be found.", cardCode);
        }

        /// <summary>
        /// Takes the DocEntry as a plain int.
        /// </summary>
        public static FensanixError CannotLockClosedPickList(ILog log, int docEntry)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000502, "The pick list with DocEntry '{0}' is closed and can not be locked.", docEntry);
        }

        /// <summary>
        /// Both keys are reported: {0} is the logistic unit and {1} the master it is packed on.
        /// </summary>
        public static FensanixError CannotMoveSubLUIDOutOfPackedMasterLUID(ILog log, int luid, int masterLuid)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000503, "The logistic unit '{0}' is packed on the master logistic unit '{1}' and can not be moved out of it.", luid, masterLuid);
        }

        public static FensanixError ConsumerTypeNotSupportedByWeighOrderLine(ILog log, string consumerType)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000504, "The consumer type '{0}' is not supported by the weigh order line.", consumerType);
        }

        /// <summary>
        /// Only the serial number goes into the message; which characters are not allowed is not
        /// reported.
        /// </summary>
        public static FensanixError ContainsDisallowedCharacters(ILog log, string serialNumber)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000505, "The serial number '{0}' contains characters that are not allowed.", serialNumber);
        }

        /// <summary>
        /// All three values are long, so SSCC values beyond the int range fit; {0} is the current
        /// value and {1} and {2} the bounds of the range.
        /// </summary>
        public static FensanixError CurrentSSCCNotInRange(ILog log, long currentSSCC, long startRange, long endRange)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000506, "The current SSCC '{0}' is not within the range '{1}' to '{2}'.", currentSSCC, startRange, endRange);
        }

        /// <summary>
        /// Unlike CurrentSSCCNotInRange, only the current value is reported, not the range it ran
        /// past.
        /// </summary>
        public static FensanixError CurrentSSCCTooBig(ILog log, long currentSSCC)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000507, "The SSCC '{0}' is too big; no SSCC is left in the range.", currentSSCC);
        }

        /// <summary>
        /// {0} is the serial number and {1} the suffix it lacks; DoesntStartWithPrefix below has
        /// the same shape for the prefix.
        /// </summary>
        public static FensanixError DoesntEndWithSuffix(ILog log, string serialNumber, string suffix)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000508, "The serial number '{0}' does not end with the suffix '{1}'.", serialNumber, suffix);
        }

        public static FensanixError DoesntStartWithPrefix(ILog log, string serialNumber, string prefix)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000509, "The serial number '{0}' does not start with the prefix '{1}'.", serialNumber, prefix);
        }

        /// <summary>
        /// {0} is the extension name exactly as the caller gives it.
        /// </summary>
        public static FensanixError ExtensionIsNotSet(ILog log, string extensionName)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000510, "No extension is set for the {0}.", extensionName);
        }

        /// <summary>
        /// ObjType and DocEntry are read through ?., so a null document still yields an error, with
        /// both values null, instead of throwing here.
        /// </summary>
        public static FensanixError InvalidBaseTypeForMakingMove(ILog log, ITordeniaDocument document)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000511, "A move can not be made for the document of type '{0}' with DocEntry '{1}'.", document?.ObjType, document?.DocEntry);
        }

        /// <summary>
        /// Reports the int internal key of the locking record that was looked up.
        /// </summary>
        public static FensanixError InventoryLockingNotFound(ILog log, int internalKey)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000512, "The inventory locking with key '{0}' can not be found.", internalKey);
        }

        /// <summary>
        /// IsLongerThanLength and IsShorterThanLength share their argument order: {0} is the serial
        /// number and {1} the total length it was checked against.
        /// </summary>
        public static FensanixError IsLongerThanLength(ILog log, string serialNumber, int totalLength)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000513, "The serial number '{0}' is longer than {1} characters.", serialNumber, totalLength);
        }

        public static FensanixError IsShorterThanLength(ILog log, string serialNumber, int totalLength)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000514, "The serial number '{0}' is shorter than {1} characters.", serialNumber, totalLength);
        }

        /// <summary>
        /// The key is a string, so callers pass it already formatted; tableName fills {1}.
        /// </summary>
        public static FensanixError ItemCodeNotFilledIn(ILog log, string key, string tableName)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000515, "The item code of the record with key '{0}' in '{1}' is not filled in.", key, tableName);
        }

        /// <summary>
        /// A narrower form of ItemCodeNotFilledIn for shelf life records, keyed by an int.
        /// </summary>
        public static FensanixError ItemCodeOfShelfLifeNotFilledIn(ILog log, int internalKey)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000516, "The item code of the shelf life with key '{0}' is not filled in.", internalKey);
        }

        /// <summary>
        /// Reports only the item code, not the serial numbers that were offered.
        /// </summary>
        public static FensanixError ItemDoesNotSupportSerialNumbers(ILog log, string itemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000517, "The item with code '{0}' is not managed by serial numbers.", itemCode);
        }

        public static FensanixError ItemNotFoundWithCode(ILog log, string itemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000518, "The item with code '{0}' can not be found.", itemCode);
        }

        /// <summary>
        /// The placeholders are out of argument order: itemCode "A", itriKey 12 and itriItemCode
        /// "B" give "The item transactional info '12' belongs to the item 'B' and not to the item
        /// 'A'."
        /// </summary>
        public static FensanixError ItriDoesNotBelongToItem(ILog log, string itemCode, int itriKey, string itriItemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000519, "The item transactional info '{1}' belongs to the item '{2}' and not to the item '{0}'.", itemCode, itriKey, itriItemCode);
        }

        /// <summary>
        /// The item code is the last argument and fills {3}; a null best before date is passed on
        /// as null.
        /// </summary>
        public static FensanixError ItriNotFound(ILog log, string batchNumber, string batchNumber2, DateTime? bestBeforeDate, string itemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000520, "No item transactional info found for item '{3}' with batch number '{0}', second batch number '{1}' and best before date '{2}'.", batchNumber, batchNumber2, bestBeforeDate, itemCode);
        }

        /// <summary>
        /// tableName fills {1}, naming where the transactional info was missing.
        /// </summary>
        public static FensanixError ItriShouldBeSetForItem(ILog log, string itemCode, string tableName)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000521, "The item transactional info must be set for the item '{0}' in '{1}'.", itemCode, tableName);
        }

        /// <summary>
        /// Pairs with LUIDShouldNotBeSetForSerialNumberWithoutTrackingLocation: one is for items
        /// whose serial numbers are tracked per location, the other for items whose serial numbers
        /// are not.
        /// </summary>
        public static FensanixError LUIDShouldBeSetForSerialNumberTrackingLocation(ILog log, string itemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000522, "The logistic unit must be set for the item '{0}', because its serial numbers are tracked per location.", itemCode);
        }

        public static FensanixError LUIDShouldNotBeSetForSerialNumberWithoutTrackingLocation(ILog log, string itemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000523, "The logistic unit must not be set for the item '{0}', because its serial numbers are not tracked per location.", itemCode);
        }

        /// <summary>
        /// Takes the logistic unit key as a plain int.
        /// </summary>
        public static FensanixError LoadedSSCCCannotBeMoved(ILog log, int luid)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000524, "The logistic unit '{0}' is loaded and can not be moved.", luid);
        }

        /// <summary>
        /// Both counts are doubles, and luid is nullable, so a missing logistic unit goes into {3}
        /// as null.
        /// </summary>
        public static FensanixError MaximumSerialNumberInStockIsReached(ILog log, double numberOfSerialNumbers, double numberAllowed, string itemCode, int? luid)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000525, "{0} serial numbers can not be added: only {1} more are allowed in stock (item '{2}', logistic unit '{3}').", numberOfSerialNumbers, numberAllowed, itemCode, luid);
        }

        /// <summary>
        /// Takes the move order's DocEntry as a plain int.
        /// </summary>
        public static FensanixError MoveOrderNotFoundWithDocEntry(ILog log, int docEntry)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000526, "The move order with DocEntry '{0}' can not be found.", docEntry);
        }

        /// <summary>
        /// NoSSCCDefined, NumberOfSerialNumbersShouldBeMoreThanZero, OnlyOneSSCCRowAllowed and
        /// WarehouseTransferNotAllowed take no values, and their templates have no placeholders.
        /// </summary>
        public static FensanixError NoSSCCDefined(ILog log)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000527, "No SSCC range is defined.");
        }

        /// <summary>
        /// {0} is the total length for which no serial numbers are left.
        /// </summary>
        public static FensanixError NotEnoughSerialNumberForLength(ILog log, int totalLength)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000528, "There are not enough serial numbers left with a length of {0} characters.", totalLength);
        }

        public static FensanixError NumberOfSerialNumbersShouldBeMoreThanZero(ILog log)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000529, "The number of serial numbers must be more than zero.");
        }

        public static FensanixError OnlyOneSSCCRowAllowed(ILog log)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000530, "Only one SSCC range is allowed.");
        }

        /// <summary>
        /// {0} is the storage location code that has no warehouse.
        /// </summary>
        public static FensanixError OseHasNoWarehouse(ILog log, string storageLocationCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000531, "The storage location '{0}' belongs to no warehouse.", storageLocationCode);
        }

        /// <summary>
        /// lockedBy fills {0} and docEntry {1}, so user 7 and pick list 42 give "The pick list with
        /// DocEntry '42' is already locked by the user '7'."
        /// </summary>
        public static FensanixError PickListAlreadyLocked(ILog log, int lockedBy, int docEntry)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000532, "The pick list with DocEntry '{1}' is already locked by the user '{0}'.", lockedBy, docEntry);
        }

        /// <summary>
        /// Same text as PickListNotFoundWithDocEntry, but with its own code and a non-nullable
        /// DocEntry, so the two errors stay apart.
        /// </summary>
        public static FensanixError PickListNotFound(ILog log, int docEntry)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000533, "The pick list with DocEntry '{0}' can not be found.", docEntry);
        }

        /// <summary>
        /// The DocEntry is nullable here, so an unknown entry is passed on as null.
        /// </summary>
        public static FensanixError PickListNotFoundWithDocEntry(ILog log, int? docEntry)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000534, "The pick list with DocEntry '{0}' can not be found.", docEntry);
        }

        /// <summary>
        /// {0} is the DocEntry of the pick list proposal, not of the pick list that is still open.
        /// </summary>
        public static FensanixError PickListStilOpenWhenClosingPickListProposal(ILog log, int docEntry)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000535, "The pick list proposal with DocEntry '{0}' can not be closed while a pick list of it is still open.", docEntry);
        }

        /// <summary>
        /// docEntry fills {0} and itemCode {1}, naming the item that no line of the production
        /// order has.
        /// </summary>
        public static FensanixError ProductionOrderLineNotFound(ILog log, int docEntry, string itemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000536, "No line with item '{1}' found on the production order with DocEntry '{0}'.", docEntry, itemCode);
        }

        /// <summary>
        /// docEntry and lineNum are nullable and fill {0} and {1}; quantity, uomDecimals and
        /// itemCode follow as {2} to {4}.
        /// </summary>
        public static FensanixError QuantityAndNumberOfUomDecimalsAreNotCompatibleForPickListProposalLine(ILog log, int? docEntry, int? lineNum, double quantity, int uomDecimals, string itemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000537, "The quantity {2} of the pick list proposal line with DocEntry '{0}' and line num '{1}' has more decimals than the {3} allowed for the item '{4}'.", docEntry, lineNum, quantity, uomDecimals, itemCode);
        }

        /// <summary>
        /// tableName fills {2}; the quantity is formatted as the double it is given.
        /// </summary>
        public static FensanixError QuantityTooSmallToHaveQuantityUom2ForCatchWeightItem(ILog log, double quantity, string itemCode, string tableName)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000538, "The quantity {0} of the catch weight item '{1}' in '{2}' is too small to have a second quantity.", quantity, itemCode, tableName);
        }

        /// <summary>
        /// Takes an objectType where QuantityTooSmallToHaveQuantityUom2ForCatchWeightItem takes a
        /// table name; either goes into the message as given.
        /// </summary>
        public static FensanixError QuantityUom2CannotBeSetForNonCatchWeightItem(ILog log, string itemCode, string objectType)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000539, "The second quantity can not be set for the item '{0}' in '{1}', because it is not a catch weight item.", itemCode, objectType);
        }

        /// <summary>
        /// Reports the single serial number that already exists.
        /// </summary>
        public static FensanixError SerialNumberAlreadyExistsCantBeImported(ILog log, string serialNumber)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000540, "The serial number '{0}' already exists and can not be imported.", serialNumber);
        }

        /// <summary>
        /// {0} is the serial number found already in stock.
        /// </summary>
        public static FensanixError SerialNumberAlreadyInStock(ILog log, string serialNumber)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000541, "The serial number '{0}' is already in stock.", serialNumber);
        }

        /// <summary>
        /// {0} is the serial number and {1} its item.
        /// </summary>
        public static FensanixError SerialNumberAlreadyLinkedToPickList(ILog log, string serialNumber, string itemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000542, "The serial number '{0}' of the item '{1}' is already linked to a pick list.", serialNumber, itemCode);
        }

        /// <summary>
        /// The format string itself goes into {2} as given.
        /// </summary>
        public static FensanixError SerialNumberDoesNotMatchFormat(ILog log, string serialNumber, string itemCode, string serialNumberFormat)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000543, "The serial number '{0}' of the item '{1}' does not match the format '{2}'.", serialNumber, itemCode, serialNumberFormat);
        }

        /// <summary>
        /// Both ends of the range are reported, start as {0} and end as {1}.
        /// </summary>
        public static FensanixError SerialNumberForRangeAmountDigitsShouldBeEqual(ILog log, string startSerialNumber, string endSerialNumber)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000544, "The serial numbers '{0}' and '{1}' of the range must have the same number of digits.", startSerialNumber, endSerialNumber);
        }

        /// <summary>
        /// Like SerialNumberForRangeAmountDigitsShouldBeEqual, start fills {0} and end {1}.
        /// </summary>
        public static FensanixError SerialNumberForRangePrefixDoesNotMatch(ILog log, string startSerialNumber, string endSerialNumber)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000545, "The serial numbers '{0}' and '{1}' of the range do not have the same prefix.", startSerialNumber, endSerialNumber);
        }

        /// <summary>
        /// Reports one serial number of the range, the one that is not numeric.
        /// </summary>
        public static FensanixError SerialNumberForRangeShouldBeNumeric(ILog log, string serialNumber)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000546, "The serial number '{0}' of the range must be numeric.", serialNumber);
        }

        /// <summary>
        /// {0} is the serial number that is already in stock.
        /// </summary>
        public static FensanixError SerialNumberInStockNotAllowedWhenCreatingNewStock(ILog log, string serialNumber)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000547, "The serial number '{0}' is in stock and can not be used for new stock.", serialNumber);
        }

        /// <summary>
        /// Reports only the serial number, not either transactional info.
        /// </summary>
        public static FensanixError SerialNumberInStockWithAnotherItri(ILog log, string serialNumber)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000548, "The serial number '{0}' is in stock with another item transactional info.", serialNumber);
        }

        /// <summary>
        /// The luid is a plain int here and fills {1}.
        /// </summary>
        public static FensanixError SerialNumberInStockWithAnotherLUID(ILog log, string serialNumber, int luid)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000549, "The serial number '{0}' is in stock on another logistic unit than '{1}'.", serialNumber, luid);
        }

        /// <summary>
        /// code fills {1}, the value the serial number is not available for.
        /// </summary>
        public static FensanixError SerialNumberIsNotAvailable(ILog log, string serialNumber, string code)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000550, "The serial number '{0}' is not available for '{1}'.", serialNumber, code);
        }

        /// <summary>
        /// baseEntry is nullable and fills {2}; baseType fills {1}.
        /// </summary>
        public static FensanixError SerialNumberIsReservedForAnotherDocument(ILog log, string serialNumber, string baseType, int? baseEntry)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000551, "The serial number '{0}' is reserved for the document of type '{1}' with DocEntry '{2}'.", serialNumber, baseType, baseEntry);
        }

        /// <summary>
        /// The line number comes last in the arguments but first in the template wording, filling
        /// {2}.
        /// </summary>
        public static FensanixError SerialNumberLinkMultipleBatchesNotAllowed(ILog log, string baseType, int? baseEntry, int? baseLine)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000552, "Serial numbers of more than one batch can not be linked to the line '{2}' of the document of type '{0}' with DocEntry '{1}'.", baseType, baseEntry, baseLine);
        }

        /// <summary>
        /// Six values in argument order, {0} to {5}; itriKey, sourceLuid and baseEntry may each be
        /// null.
        /// </summary>
        public static FensanixError SerialNumberMoveToOtherLUIDNotAllowedBecauseOfLink(ILog log, string serialNumber, string itemCode, int? itriKey, int? sourceLuid, string baseType, int? baseEntry)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000553, "The serial number '{0}' of the item '{1}' (item transactional info '{2}') can not leave the logistic unit '{3}', because it is linked to the document of type '{4}' with DocEntry '{5}'.", serialNumber, itemCode, itriKey, sourceLuid, baseType, baseEntry);
        }

        /// <summary>
        /// {0} is the serial number that is not in stock.
        /// </summary>
        public static FensanixError SerialNumberNotInStock(ILog log, string serialNumber)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000554, "The serial number '{0}' is not in stock.", serialNumber);
        }

        /// <summary>
        /// baseType fills {3}; itriKey may be null.
        /// </summary>
        public static FensanixError SerialNumberNotLinkedToDocument(ILog log, string serialNumber, string itemCode, int? itriKey, string baseType)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000555, "The serial number '{0}' of the item '{1}' (item transactional info '{2}') is not linked to a document of type '{3}'.", serialNumber, itemCode, itriKey, baseType);
        }

        /// <summary>
        /// errors goes to CreateError ahead of the format values, so it fills no placeholder; {0}
        /// is baseEntry, {1} baseType and {2} the serial number.
        /// </summary>
        public static FensanixError SerialNumberNotValidForMove(ILog log, int? baseEntry, string baseType, string serialNumber, ICollection<FensanixError> errors)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000556, "The serial number '{2}' is not valid for the move based on the document of type '{1}' with DocEntry '{0}'.", errors, baseEntry, baseType, serialNumber);
        }

        /// <summary>
        /// errors is passed ahead of the values, as in SerialNumberNotValidForMove; quantity is a
        /// double and the count an int, so 3 against 2 serial numbers reads "The quantity 3 of the
        /// item ... does not match the 2 serial numbers given."
        /// </summary>
        public static FensanixError SerialNumberQuantityDoesNotMatch(ILog log, string itemCode, double quantity, int numberOfSerialNumbers, ICollection<FensanixError> errors)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000557, "The quantity {1} of the item '{0}' does not match the {2} serial numbers given.", errors, itemCode, quantity, numberOfSerialNumbers);
        }

        /// <summary>
        /// baseEntry is a plain int here while baseLine is nullable; objectType fills {4}.
        /// </summary>
        public static FensanixError SerialNumberWasNotPartOfBaseDocument(ILog log, string serialNumber, string baseType, int baseEntry, int? baseLine, string objectType)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000558, "The serial number '{0}' was not part of the line '{3}' of the base document of type '{1}' with DocEntry '{2}' for the document of type '{4}'.", serialNumber, baseType, baseEntry, baseLine, objectType);
        }

        /// <summary>
        /// The serial numbers are joined with ", " before formatting, so {"S1", "S2"} becomes 'S1,
        /// S2'; string.Join throws ArgumentNullException on a null sequence and gives an empty
        /// string for an empty one.
        /// </summary>
        public static FensanixError SerialNumbersAlreadyUsed(ILog log, IEnumerable<string> serialNumbers, string itemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000559, "The serial numbers '{0}' of the item '{1}' are already used.", string.Join(", ", serialNumbers), itemCode);
        }

        /// <summary>
        /// The two warehouse codes fill {0} and {1} in argument order.
        /// </summary>
        public static FensanixError SerialNumbersCannotBeLinkedToMoveOrderWhenNoSerialNumbersNeedToBeAsked(ILog log, string fromTordeniaWhsCode, string toTordeniaWhsCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000560, "Serial numbers can not be linked to a move order from warehouse '{0}' to warehouse '{1}', because no serial numbers are asked there.", fromTordeniaWhsCode, toTordeniaWhsCode);
        }

        /// <summary>
        /// Joins the serial numbers as SerialNumbersAlreadyUsed does, so the same null and empty
        /// cases apply.
        /// </summary>
        public static FensanixError SerialNumbersDoNotExist(ILog log, IEnumerable<string> serialNumbers, string itemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000561, "The serial numbers '{0}' of the item '{1}' do not exist.", string.Join(", ", serialNumbers), itemCode);
        }

        /// <summary>
        /// The record key fills {0} and the shelf life in days {1}.
        /// </summary>
        public static FensanixError ShelfLifeOfItemBusinessPartnerCanNotBeNegative(ILog log, int internalKey, int shelfLifeInDays)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000562, "The shelf life {1} of the record with key '{0}' can not be negative.", internalKey, shelfLifeInDays);
        }

        /// <summary>
        /// Both bounds are long; the start fills {0} and the end {1}.
        /// </summary>
        public static FensanixError StartSSCCRangeIsLargerThenEndSSCCRange(ILog log, long startRange, long endRange)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000563, "The start '{0}' of the SSCC range is larger than its end '{1}'.", startRange, endRange);
        }

        /// <summary>
        /// totalLength fills {0}, the prefix {1} and the suffix {2}.
        /// </summary>
        public static FensanixError SumOfPrefixSuffixLengthsIsGreaterOrEqualToTotalLength(ILog log, int totalLength, string prefix, string suffix)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000564, "The prefix '{1}' and the suffix '{2}' together are not shorter than the total length {0}.", totalLength, prefix, suffix);
        }

        /// <summary>
        /// docEntry fills {0} and lineNum {1}; the status itself is not reported.
        /// </summary>
        public static FensanixError UndoPickingIncorrectPickListLineStatus(ILog log, int docEntry, int lineNum)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000565, "The picking of the line '{1}' of the pick list with DocEntry '{0}' can not be undone in its status.", docEntry, lineNum);
        }

        /// <summary>
        /// Joins the serial numbers as SerialNumbersAlreadyUsed does; itriKey may be null.
        /// </summary>
        public static FensanixError UndoPickingSerialNumberMoveNotAllowedBecauseNOLinkedPicklist(ILog log, IEnumerable<string> serialNumbers, string itemCode, int? itriKey)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000566, "The picking of the serial numbers '{0}' of the item '{1}' (item transactional info '{2}') can not be undone, because they are linked to no pick list.", string.Join(", ", serialNumbers), itemCode, itriKey);
        }

        public static FensanixError WarehouseTransferNotAllowed(ILog log)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000567, "Moving stock to another warehouse needs a connection to the ERP and a stock transfer provider.");
        }

        /// <summary>
        /// quantityUom2 fills {2}, quantity {3} and tolerancePercentage {4}; the percentage goes
        /// into the text as given, so 5 reads "within 5 percent".
        /// </summary>
        public static FensanixError WeightForCatchWeightIsNotWithinTolerance(ILog log, string itemCode, string objectType, double quantityUom2, double quantity, double tolerancePercentage)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000568, "The weight {2} of the catch weight item '{0}' in '{1}' is not within {4} percent of the quantity {3}.", itemCode, objectType, quantityUom2, quantity, tolerancePercentage);
        }
    }
}
