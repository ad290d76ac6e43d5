/*
 * Turns data-layer failures about stock, picklists, waves, locations, cycle counts, ship-to
 * addresses, barcodes and packaging types into FensanixError values. Each method forwards to
 * Fensanix.Foundation.FensanixErrors.CreateError with the caller's ILog, an integer id and a
 * message text whose placeholders are filled from the values passed after it. Most ids come from
 * casting a TORDENIADataErrorId member to int. The methods keep no state and only return the
 * error, so callers decide whether to throw, return or collect it. This partial class has the same
 * name as the Foundation class, so calls spell out the full namespace; a bare
 * FensanixErrors.CreateError would resolve to this class first.
 */
using Fensanix.Foundation;
using Fensanix.Foundation.Diagnostics;
using System;

namespace Fensanix.Sbo.Logex.Data
{
    public static partial class FensanixErrors
    {
        /// <summary>
        /// Each method here passes a fixed number from TORDENIADataErrorId and a format text to the
        /// shared CreateError, together with the log, so every error is built and logged in one
        /// place. The {n} placeholders refer to argument positions, not to parameter order. Moving
        /// an argument changes which value lands in which part of the text.
        /// </summary>
        public static FensanixError CanBeLinedUpLocationAlreadyAdded(ILog log, string oseProductionLineCode, string canBeLinedUpLocationCode)
        {
            // The text shows {1} before {0}. With oseProductionLineCode 'PL1' and
            // canBeLinedUpLocationCode 'L7', it reads "...location with code 'L7' is added more
            // than once on the ose production line with code 'PL1'."
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CanBeLinedUpLocationAlreadyAdded, "The can be lined up location with code '{1}' is added more than once on the ose production line with code '{0}'.", oseProductionLineCode, canBeLinedUpLocationCode);
        }

        /// <summary>
        /// Only the item code reaches the text, so the minimum and maximum that were compared do
        /// not appear in it. Callers that want the numbers in the log must write them themselves.
        /// </summary>
        public static FensanixError MinimumQuantityLargerThanMaximumQuantity(ILog log, string oseStorageItemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.MinimumQuantityLargerThanMaximumQuantity, "The minimum quantity is larger than the maximum quantity for the storage item with code '{0}'.", oseStorageItemCode);
        }

        /// <summary>
        /// Used when a location lacks the CanBeLinedUp flag. The property name is fixed in the
        /// text, and only the location code is substituted.
        /// </summary>
        public static FensanixError CanBeLinedUpLocationCannotBeLinedUp(ILog log, string canBeLinedUpLocationCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CanBeLinedUpLocationCannotBeLinedUp, "The can be lined up location with code '{0}' cannot be added because it does not have the property 'CanBeLinedUp' set to true.", canBeLinedUpLocationCode);
        }

        /// <summary>
        /// The arguments go in the reverse of the parameter order, so {0} is the location and {1}
        /// the production line. With productionLineCode 'PL1' and canBeLinedUpLocationCode 'L7',
        /// the text ends "...location with code 'L7' is used by the production line with code
        /// 'PL1'." Keep the swap if the parameters are reordered.
        /// </summary>
        public static FensanixError LocationUsedForCanBeLinedUpLocation(ILog log, string productionLineCode, string canBeLinedUpLocationCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.LocationUsedForCanBeLinedUpLocation, "Cannot perform action because the can be lined up location with code '{0}' is used by the production line with code '{1}'.", canBeLinedUpLocationCode, productionLineCode);
        }

        /// <summary>
        /// Same reversal as the method above: locationCode fills {0} and productionLineCode fills
        /// {1}, though the production line is the first parameter.
        /// </summary>
        public static FensanixError LocationUsedByProductionLine(ILog log, string productionLineCode, string locationCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.LocationUsedByProductionLine, "Cannot perform action because the location with code '{0}' is used by the production line with code '{1}'.", locationCode, productionLineCode);
        }

        /// <summary>
        /// This uses the same TORDENIADataErrorId number as the overload below it. Code that checks the
        /// number cannot tell the two apart. Only the text differs: here {2} is the full needed
        /// quantity.
        /// </summary>
        public static FensanixError NotEnoughStockForConsummation(ILog log, string locationCode, string itemCode, double quantity)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.NotEnoughStockForConsumption, "There is not enough stock available to consume from location with code '{0}' for item with code '{1}'. The needed quantity is {2}.", locationCode, itemCode, quantity);
        }

        public static FensanixError NotEnoughStockForConsumption(ILog log, string locationCode, string itemCode, int prodOrderDocEntry, double missingQuantity, double allowedDeviation)
        {
            // The arguments go in parameter order, so prodOrderDocEntry is {2}, missingQuantity
            // {3} and allowedDeviation {4}. The text prints {4} before {3}. With missing 2.5 and
            // deviation 0.1, it reads "The allowed deviation is: '0.1'. The missing quantity is:
            // '2.5'."
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.NotEnoughStockForConsumption, "There is not enough stock available to consume from location with code '{0}' for item with code '{1}' for production order with docentry '{2}'. The allowed deviation is: '{4}'. The missing quantity is: '{3}'.", locationCode, itemCode, prodOrderDocEntry, missingQuantity, allowedDeviation);
        }

        /// <summary>
        /// luid is the integer key of the logistic unit reserved for picking. It fills {0} as a
        /// number, not as a code string.
        /// </summary>
        public static FensanixError MoveOnPickedLuidNotAllowed(ILog log, int luid)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.MoveOnPickedLuidNotAllowed, "You cannot move the item to the logistic unit with key '{0}' because it is used for picking.", luid);
        }

        /// <summary>
        /// Reports the first repeated item code the caller found in a step list's outputs. Only
        /// that one code is named, even if more items repeat.
        /// </summary>
        public static FensanixError StepListInvalidMultipleOutputsWithSameItemCode(ILog log, string itemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.StepListInvalidMultipleOutputsWithSameItemCode, "The steplist is invalid because the output list contains the item with code '{0}' multiple times.", itemCode);
        }

        /// <summary>
        /// The text describes the case where minimum plus replenish quantity is above maximum, for
        /// example minimum 10 and replenish 5 against maximum 12, since 15 is more than 12. As in
        /// the plain minimum/maximum error, only the item code is passed.
        /// </summary>
        public static FensanixError MinimumAndReplenishQuantityLargerThanMaximumQuantity(ILog log, string oseStorageItemCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.MinimumQuantityLargerThanMaximumQuantity, "The sum of minimum quantity and replenish quantity is larger than the maximum quantity for the storage item with code '{0}'.", oseStorageItemCode);
        }

        public static FensanixError ExtraDbNameNotFilledIn(ILog log)
        {
            // This method takes no values besides the log. The table name is a fixed argument that
            // fills {0}, so the text always names the same table.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.ExtraDbNameNotFilledIn, "The extra database name is not filled in in the database table {0}", "TORDENIA_EXDB");
        }

        public static FensanixError LinkPickListLastMoveQuantityBelowZero(ILog log, int pickListDocEntry, int? pickListLineNum, int moveDocEntry, int moveLineNum)
        {
            // The four keys fill {0} to {3} in parameter order. pickListLineNum is nullable and is
            // passed as it is, with no default put in its place when it is null.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.LinkPickListLastMoveQuantityBelowZero, "The quantity for link between picklist with docentry '{0} and linenum '{1}' and last move with docentry '{2} and linenum '{3}' goes below zero.", pickListDocEntry, pickListLineNum, moveDocEntry, moveLineNum);
        }

        public static FensanixError ReportFilterScriptCompileError(ILog log, string errorMsg)
        {
            // The compiler message follows a line break (\r\n), so a message of several lines
            // starts on a line of its own below the fixed sentence.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.ReportFilterScriptCompileError, "Trying to compile a report filter script resulted in error:\r\n{0}", errorMsg);
        }

        /// <summary>
        /// Same layout as the compile error, with the script's runtime message on the lines after
        /// the fixed sentence, but with a separate id so callers can tell compile failures from
        /// execution failures.
        /// </summary>
        public static FensanixError ReportFilterScriptExecuteError(ILog log, string errorMsg)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.ReportFilterScriptExecuteError, "Trying to execute a report filter script resulted in error:\r\n{0}", errorMsg);
        }

        public static FensanixError CannotUpgradeDBVersionOpenPickList(ILog log, int dbVersion)
        {
            // dbVersion is the version the upgrade was aiming for, not the current one. The text
            // tells the user to go back to the previous install and close all open picklists
            // first.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotUpgradeDBVersionOpenPickList, "Cannot upgrade the database to version '{0}' because there are open picklists. Please re-install previous version and make sure that there are no open picklist.", dbVersion);
        }

        public static FensanixError QuantityPerUomOrUomMayNotBeDifferentBetweenPicklistLineAndMoveLine(ILog log, int? pickListDocEntry, int? pickListLineNum, int? moveDocEntry, int? moveLineNum, double quantityPerUomPickListLine, double quantityPerUomMoveLine, string uomPickListLine, string uomMoveLine)
        {
            // The arguments are not in parameter order. The picklist line's quantity per Uom and
            // its Uom fill {4} and {5}, and the move line's fill {6} and {7}. So uomPickListLine,
            // the seventh parameter, lands in {5}, and quantityPerUomMoveLine, the sixth, lands in
            // {6}. The four nullable keys fill {0} to {3} as they are.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.QuantityPerUomOrUomMayNotBeDifferentBetweenPicklistLineAndMoveLine, "The quantity per Uom '{4}' or Uom '{5}' for link between picklist with docentry '{0} and linenum '{1}' and quantity per Uom '{6}' or uom '{7}' of move with docentry '{2}' and linenum '{3}' must be the same. This is not the case.", pickListDocEntry, pickListLineNum, moveDocEntry, moveLineNum, quantityPerUomPickListLine, uomPickListLine, quantityPerUomMoveLine, uomMoveLine);
        }

        public static FensanixError QuantityPerUomOrUomMayNotBeDifferentBetweenMoveOrderLineAndMoveLine(ILog log, int? moveOrderDocEntry, int? moveOrderLineNum, int? moveDocEntry, int? moveLineNum, double quantityPerUomMoveOrderLine, double quantityPerUomMoveLine, string uomMoveOrderLine, string uomMoveLine)
        {
            // Built like the picklist variant: the move order line's quantity per Uom and Uom fill
            // {4} and {5}, and the move line's fill {6} and {7}. Here each pair is printed side by
            // side inside one set of quotes, for example '12 BOX'.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.QuantityPerUomOrUomMayNotBeDifferentBetweenMoveOrderLineAndMoveLine, "The quantity per Uom or Uom '{4} {5}' for link between move order with docentry '{0}' and linenum '{1}' and quantity per Uom '{6} {7}' of move with docentry '{2}' and linenum '{3}' must be the same. This is not the case.", moveOrderDocEntry, moveOrderLineNum, moveDocEntry, moveLineNum, quantityPerUomMoveOrderLine, uomMoveOrderLine, quantityPerUomMoveLine, uomMoveLine);
        }

        public static FensanixError UnknownRestLocationForProductionLine(ILog log, string restLocationCode, string productionLineCode)
        {
            // restLocationCode fills {0} and productionLineCode fills {1}, matching the parameter
            // order.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.UnknownRestLocationForProductionLine, "The rest location with code '{0}' for the production line with code '{1}' not found.", restLocationCode, productionLineCode);
        }

        /// <summary>
        /// Covers a production line that names itself as its own rest location.
        /// RestLocationForProductionLineCannotBeProductionLine further down covers a rest location
        /// that is some other production line.
        /// </summary>
        public static FensanixError RestLocationForProductionLineCannotBeProductionLineItself(ILog log, string productionLineCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 3000142, "The rest location for the production line with code '{0}' cannot be the production line itself.", productionLineCode);
        }

        /// <summary>
        /// This and the next three methods share one text pattern and differ only in id and in the
        /// kind of document named: picklist, route, purchase return or sales return. Callers can
        /// tell them apart by the number.
        /// </summary>
        public static FensanixError CannotDeleteReasonThatIsUsedByPickList(ILog log, string reasonCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotDeleteReasonThatIsUsedByPickList, "The reason with code '{0}' cannot be deleted because it is used by at least 1 picklist.", reasonCode);
        }

        public static FensanixError CannotDeleteReasonThatIsUsedByRoute(ILog log, string reasonCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotDeleteReasonThatIsUsedByRoute, "The reason with code '{0}' cannot be deleted because it is used by at least 1 route.", reasonCode);
        }

        public static FensanixError CannotDeleteReasonThatIsUsedByPurchaseReturn(ILog log, string reasonCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotDeleteReasonThatIsUsedByPurchaseReturn, "The reason with code '{0}' cannot be deleted because it is used by at least 1 purchase return.", reasonCode);
        }

        public static FensanixError CannotDeleteReasonThatIsUsedBySalesReturn(ILog log, string reasonCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotDeleteReasonThatIsUsedBySalesReturn, "The reason with code '{0}' cannot be deleted because it is used by at least 1 sales return.", reasonCode);
        }

        /// <summary>
        /// itemTransactionalInfoKey is nullable and fills {1}. The three values together name the
        /// exact stock bucket that ran short.
        /// </summary>
        public static FensanixError NotEnoughFreeStock(ILog log, string itemCode, int? itemTransactionalInfoKey, string qualityStatusCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.NotEnoughFreeStock, "There is not enough free stock for item with code '{0}', itemtransactionalinfokey '{1}', and qualitystatus '{2}'.", itemCode, itemTransactionalInfoKey, qualityStatusCode);
        }

        /// <summary>
        /// All three keys are nullable. {0} is the proposal entry, and {1} with {2} point to the
        /// order line it is measured against.
        /// </summary>
        public static FensanixError QuantityOnProposalLineMoreThanOrderedQuantity(ILog log, int? proposalEntry, int? baseEntry, int? baseLineNum)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.QuantityOnProposalLineMoreThanOrderedQuantity, "The quantity for proposal with entry '{0}' is more than what is ordered for order with entry '{1}', linenum '{2}'.", proposalEntry, baseEntry, baseLineNum);
        }

        public static FensanixError CannotCloseWaveWithOpenPickList(ILog log, int waveKey)
        {
            // Blocks closing a wave while picklists in it are still open. Only the wave key is
            // reported, not which picklists are open.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotCloseWaveWithOpenPickList, "Cannot close the wave witk key '{0}' because there are one or more open picklists.", waveKey);
        }

        public static FensanixError WaveAlreadyLocked(ILog log, int lockedBy, int waveKey)
        {
            // The arguments are reversed against the parameters: waveKey fills {0} and lockedBy
            // fills {1}. With lockedBy 7 and waveKey 42, it reads "The wave with key '42' is
            // already locked by the user with id '7'."
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.WaveAlreadyLocked, "The wave with key '{0}' is already locked by the user with id '{1}'.", waveKey, lockedBy);
        }

        /// <summary>
        /// Locking is refused for a closed wave. This error differs from WaveAlreadyLocked, which
        /// covers an open wave held by another user.
        /// </summary>
        public static FensanixError CannotLockClosedWave(ILog log, int waveKey)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotLockClosedWave, "Cannot lock the wave with key '{0}' because the wave is closed.", waveKey);
        }

        /// <summary>
        /// Only the key that was looked up is reported.
        /// </summary>
        public static FensanixError WaveNotFound(ILog log, int waveKey)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.WaveNotFound, "The wave with key '{0}' was not found.", waveKey);
        }

        public static FensanixError UnexpectedError(ILog log, Exception ex)
        {
            // msg starts as null. If ex is null it stays null, and the concatenation below treats
            // null as empty, giving just "An unexpected error occurred.".
            string msg = null;
            if (ex != null)
            {
                // Each message goes on its own line after the fixed sentence. Only the first
                // InnerException is read, so deeper inner exceptions are left out of the text.
                msg += Environment.NewLine;
                msg += ex.Message;
                if (ex.InnerException != null)
                {
                    msg += Environment.NewLine;
                    msg += ex.InnerException.Message;
                }
            }
            // Only the format text is passed, with no placeholder arguments. With ex.Message
            // "Timeout" and no inner exception, the text is "An unexpected error occurred."
            // followed by a line break and "Timeout".
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.UnexpectedError, "An unexpected error occurred." + msg);
        }

        public static FensanixError RouteLineOpenWhenClosingPickListProposal(ILog log, int docEntry)
        {
            // docEntry fills {0} without quotes around it, unlike most texts in this class.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.RouteLineOpenWhenClosingPickListProposal, "The Picklist Proposal with doc entry {0} cannot be closed because the route line is not closed.", docEntry);
        }

        public static FensanixError PickListProposalClosedWhenCreatingPickList(ILog log, int docEntry)
        {
            // Used when a picklist is built from a proposal that has already been closed. The
            // proposal's doc entry is the only value given.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.PickListProposalClosedWhenCreatingPickList, "The picklist cannot be created because the Picklist Proposal with doc entry {0} is closed.", docEntry);
        }

        public static FensanixError QuantityNotRoundedCorrectly(ILog log, double quantity, int numberOfDecimals, string itemCode)
        {
            // {0} is the quantity, {1} the number of decimals allowed for the item and {2} the
            // item code. For example, 1.234 with 2 decimals for item 'X' reads "The quantity
            // '1.234' is not rounded to '2' decimals for item with code 'X'".
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.QuantityNotRoundedCorrectly, "The quantity '{0}' is not rounded to '{1}' decimals for item with code '{2}'", quantity, numberOfDecimals, itemCode);
        }

        public static FensanixError QuantityToReleaseForPickListNotComplete(ILog log, double quantity, int pickListDocEntry, string itemCode)
        {
            // quantity is the amount that could not be released, and pickListDocEntry fills {1},
            // which the text calls "id".
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.QuantityToReleaseForPickListNotComplete, "The quantity '{0}' could not be released for picklist with id '{1}' and itemCode '{2}'", quantity, pickListDocEntry, itemCode);
        }

        public static FensanixError QualityStatusCodeNotAllowedOnProductionLine(ILog log, string productionLineCode, string qualityStatusCode)
        {
            // Reversed against the parameters: qualityStatusCode fills {0} and productionLineCode
            // fills {1}.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.QualityStatusCodeNotAllowedOnProductionLine, "The quality status '{0}' is not allowed on the production line '{1}'", qualityStatusCode, productionLineCode);
        }

        public static FensanixError InactiveStorageLocationUsedForInventory(ILog log, string storageLocationCode)
        {
            // Used when a location that still holds stock is being made inactive. The text states
            // the rule: a location in use for storage must stay active.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.InactiveStorageLocationUsedForInventory, "The storage location '{0}' is used to store products. So the storage location cannot be inactive", storageLocationCode);
        }

        public static FensanixError CannotDeleteSystemConfig(ILog log, string configCode)
        {
            // Refuses deletion of a configuration record that is marked as a system configuration.
            // Only its code is reported.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotDeleteSystemConfiguration, "The config with code '{0}' cannot be deleted because it is a system configuration", configCode);
        }

        public static FensanixError FileNotFound(ILog log, string filePath)
        {
            // filePath is printed as given, so a relative path shows up relative in the text.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.FileNotFound, "The file '{0}' cannot be found", filePath);
        }

        public static FensanixError NoShipToAddressFoundForBP(ILog log, string cardCode)
        {
            // cardCode is the business partner code. This error covers a partner with no ship-to
            // address at all, before any field comparison.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.NoShipToAddressFoundForBP, "The businesspartner with code '{0}' has no ship to address", cardCode);
        }

        public static FensanixError IncorrectCountryImportedShipToAddressFoundForBP(ILog log, string cardCode, string bpCountry, string importedCountry)
        {
            // This and the next three methods compare one field of the partner's ship-to address
            // with the imported value. {0} is the card code, {1} the value stored for the partner
            // and {2} the imported value. The text shows {1} first. For country 'BE' against
            // imported 'NL' on partner 'C1', it reads "The country 'BE' of the ship to address for
            // businesspartner with code 'C1' is different from the imported country 'NL'".
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.IncorrectCountryImportedShipToAddressFoundForBP, "The country '{1}' of the ship to address for businesspartner with code '{0}' is different from the imported country '{2}'", cardCode, bpCountry, importedCountry);
        }

        public static FensanixError IncorrectZipCodeImportedShipToAddressFoundForBP(ILog log, string cardCode, string bpZipCode, string importedZipCode)
        {
            // Same layout as the country check, using the zip code.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.IncorrectZipCodeImportedShipToAddressFoundForBP, "The zip code '{1}' of the ship to address for businesspartner with code '{0}' is different from the imported zip code '{2}'", cardCode, bpZipCode, importedZipCode);
        }

        public static FensanixError IncorrectStreetImportedShipToAddressFoundForBP(ILog log, string cardCode, string bpStreet, string importedStreet)
        {
            // Same layout, using the street.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.IncorrectStreetImportedShipToAddressFoundForBP, "The street '{1}' of the ship to address for businesspartner with code '{0}' is different from the imported street '{2}'", cardCode, bpStreet, importedStreet);
        }

        public static FensanixError IncorrectCityImportedShipToAddressFoundForBP(ILog log, string cardCode, string bpCity, string importedCity)
        {
            // Same layout, using the city.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.IncorrectCityImportedShipToAddressFoundForBP, "The city '{1}' of the ship to address for businesspartner with code '{0}' is different from the imported city '{2}'", cardCode, bpCity, importedCity);
        }

        public static FensanixError ItemCanNotBeStoredOnStorageLocationForReturnableItems(ILog log, string itemCode, string storageLocationCode)
        {
            // The rule runs one way: a location kept for returnable items accepts only returnable
            // items, so {0} is an item lacking that flag.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.ItemCanNotBeStoredOnStorageLocationForReturnableItems, "The item with code '{0}' that is not a returnable item can not be stored on the location '{1}' that is used for storing the returnable items.", itemCode, storageLocationCode);
        }

        public static FensanixError AnotherProductionOrderActiveOnProductionLine(ILog log, string productionLine, int prodDocNum)
        {
            // prodDocNum is the document number of the order already active on the line, not the
            // one being started.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.AnotherProductionOrderActiveOnProductionLine, "The production line with code '{0}' has already an active production order linked to it with number '{1}'.", productionLine, prodDocNum);
        }

        public static FensanixError StillItemsToLineUp(ILog log, int productionDocNum)
        {
            // productionDocNum identifies the order whose lining up is still unfinished.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.StillItemsToLineUp, "There are still items to line up for production order with docnum '{0}'.", productionDocNum);
        }

        public static FensanixError EndlessLoopDetected(ILog log, int depth, string methodName)
        {
            // Reversed against the parameters: methodName fills {0} and depth fills {1}. With
            // depth 100 and methodName "Resolve", it reads "The method with name 'Resolve' has
            // been looped 100 times..."
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.EndlessLoopDetected, "The method with name '{0}' has been looped {1} times. This means there was an endless loop.", methodName, depth);
        }

        public static FensanixError CannotFindProductionOrderForIngredientThatNeedsToBeProduced(ILog log, int productionDocentry, string itemCode)
        {
            // Reversed against the parameters: itemCode fills {0} and productionDocentry fills
            // {1}.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotFindProductionOrderForIngredientThatNeedsToBeProduced, "Cannot find production order for ingredient '{0}' of productionorder with docentry '{1}'", itemCode, productionDocentry);
        }

        public static FensanixError DifferentWarehousesWhenCreatingWave(ILog log)
        {
            // This method takes no values besides the log, so the text does not say which
            // warehouses differ.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.DifferentWarehousesWhenCreatingWave, "There are picklist proposals with destination locations located on different warehouses. This is not possible.");
        }

        public static FensanixError RestLocationForProductionLineCannotBeProductionLine(ILog log, string restLocationCode, string productionLineCode)
        {
            // Covers a rest location that is itself a production line. The case of a line pointing
            // to itself is handled by RestLocationForProductionLineCannotBeProductionLineItself.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.RestLocationForProductionLineCannotBeProductionLine, "The rest location with code '{0}' for the production line with code '{1}' cannot be a production line.", restLocationCode, productionLineCode);
        }

        public static FensanixError MoveFromOrToLostAndFoundLocationOnlyAllowedForTypeCycleCounting(ILog log, string storageLocationCode)
        {
            // A move to or from the lost-and-found location is allowed only with the
            // cycle-counting move type. {0} is that location's code.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.MoveFromOrToLostAndFoundLocationOnlyAllowedForTypeCycleCounting, "The move from or to the 'Lost and found' location '{0}' is only allowed for move type 'Cycle counting'.", storageLocationCode);
        }

        public static FensanixError LockedLocationCannotBeLockedByAnotherUser(ILog log, string storageLocationCode, int toBeLockedBy, int lockedBy)
        {
            // {1} is the user asking for the lock and {2} the user who holds it. The arguments
            // match the parameter order.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.LockedLocationCannotBeLockedByAnotherUser, "The location '{0}' cannot be locked by user '{1}', because it is locked by user '{2}'", storageLocationCode, toBeLockedBy, lockedBy);
        }

        public static FensanixError SkippingCountIsNotAllowed(ILog log, string storageLocationCode)
        {
            // Raised when a location in a count is marked as skipped but skipping is not allowed.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.SkippingCountIsNotAllowed, "Counting location '{0}' cannot be skipped.", storageLocationCode);
        }

        public static FensanixError UnknownCycleCountType(ILog log, string cycleCountType)
        {
            // The unrecognised type string is echoed back unchanged in {0}.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.UnknownCycleCountType, "The cucle count type '{0}' is not known by the system.", cycleCountType);
        }

        public static FensanixError StorageLocationCanNotBeTheLostAndFoundLocationInWarehouse(ILog log, string tordeniaWarehouseCode, string storageLocationCode)
        {
            // Reversed against the parameters: storageLocationCode fills {0} and
            // tordeniaWarehouseCode fills {1}. The text lists what a lost-and-found location
            // needs: active, non-pick and in that warehouse.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.StorageLocationCanNotBeTheLostAndFoundLocationInWarehouse, "The storage location with code '{0}' can not be the lost and found location in the warehouse with code '{1}'. The storage location must be an active, non pick storage location in the warehouse..", storageLocationCode, tordeniaWarehouseCode);
        }

        public static FensanixError CannotMoveFromOrToLockedLocation(ILog log, string locationCode)
        {
            // Moves in either direction are refused while the location is locked, such as during
            // counting.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotMoveFromOrToLockedLocation, "Cannot move items to or from the storage location with code '{0}' because the location is locked.", locationCode);
        }

        public static FensanixError LostAndFoundLocationCannotBePickLocation(ILog log, string storageLocationCode)
        {
            // A location used as lost and found may not also be a pick location.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.LostAndFoundLocationCannotBePickLocation, "The storage location '{0}' is used as 'Lost and Found' location. So the storage location cannot be a pick location", storageLocationCode);
        }

        public static FensanixError InactiveStorageLocationUsedForLostAndFound(ILog log, string storageLocationCode)
        {
            // This and the next two methods keep a location active while it serves a warehouse
            // role: lost and found, logistic carriers or returnable items. They differ only in id
            // and in the role named.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.InactiveStorageLocationUsedForLostAndFound, "The storage location '{0}' is used as 'Lost and Found' location. So the storage location cannot be inactive", storageLocationCode);
        }

        public static FensanixError InactiveStorageLocationUsedForLogisticCarriers(ILog log, string storageLocationCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.InactiveStorageLocationUsedForLogisticCarriers, "The storage location '{0}' is used as 'Logistic carrier' location. So the storage location cannot be inactive", storageLocationCode);
        }

        public static FensanixError InactiveStorageLocationUsedForReturnableItems(ILog log, string storageLocationCode)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.InactiveStorageLocationUsedForReturnableItems, "The storage location '{0}' is used as 'Returnable items' location. So the storage location cannot be inactive", storageLocationCode);
        }

        public static FensanixError NoLostAndFoundLocationSet(ILog log, string storageLocationCode, string tordeniaWhsCode)
        {
            // Counting needs a lost-and-found location in the warehouse. {0} is the counted
            // location and {1} the warehouse without one.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.NoLostAndFoundLocationSet, "The storage location '{0}' is being counted, but there is no 'Lost and Found' location defined for the warehouse with code '{1}'.", storageLocationCode, tordeniaWhsCode);
        }

        public static FensanixError CountedLocationCannotBeProcessedBecauseActivePicklistLocksStock(ILog log, string storageLocationCode, int picklistDocEntry)
        {
            // The count cannot be processed while a picklist still reserves stock on that
            // location. The text tells the user to close the picklist first.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CountedLocationCannotBeProcessedBecauseActivePicklistLocksStock, "The storage location '{0}' is being counted, but the stock is locked by picklist '{1}'. You have to close the picklist first.", storageLocationCode, picklistDocEntry);
        }

        public static FensanixError NotEnoughStockToPerformIssue(ILog log, string itemCode, string locationCode, int? itemTransactionalInfoKey, int? luid)
        {
            // The last two keys are nullable and are passed as they are. Together with item and
            // location, they name the exact stock that fell short for the goods issue.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.NotEnoughStockToPerformIssue, "There is not enough stock for item with code '{0}', location '{1}', item transactional info key '{2}' and logistic unit id '{3}' to perform the goods issue.", itemCode, locationCode, itemTransactionalInfoKey, luid);
        }

        public static FensanixError DuplicatedBarcodeInItemPackagingType(ILog log, string barcode, string itemCode, string packagingTypeCode)
        {
            // Covers a barcode already used on an item and packaging type pair.
            // DuplicatedBarcodeInItem below covers the case at item level.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.DuplicatedBarcodeInItemPackagingType, "The barcode '{0}' is already used for item '{1}' and packaging type '{2}'.", barcode, itemCode, packagingTypeCode);
        }

        public static FensanixError DuplicatedBarcodeInItem(ILog log, string barcode, string itemCode)
        {
            // Item-level counterpart of the packaging-type duplicate: {0} is the barcode and {1}
            // the item that already has it.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.DuplicatedBarcodeInItem, "The barcode '{0}' is already used for item '{1}'.", barcode, itemCode);
        }

        public static FensanixError TempInventoryLockingStorageLocationCodeNotFilledIn(ILog log, string inventoryLockingLevel)
        {
            // This and the next four methods report a field that the chosen inventory locking
            // level needs but that is empty. Each names the missing field in its text and has its
            // own id, and {0} is the level.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.TempInventoryLockingStorageLocationCodeNotFilledIn, "The storage location code must be filled in for inventory locking level '{0}'.", inventoryLockingLevel);
        }

        public static FensanixError TempInventoryLockingBatchnumberNotFilledIn(ILog log, string inventoryLockingLevel)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.TempInventoryLockingBatchnumberNotFilledIn, "The batchnumber must be filled in for inventory locking level '{0}'.", inventoryLockingLevel);
        }

        public static FensanixError TempInventoryLockingBestBeforeDateNotFilledIn(ILog log, string inventoryLockingLevel)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.TempInventoryLockingBestBeforeDateNotFilledIn, "The best before date must be filled in for inventory locking level '{0}'.", inventoryLockingLevel);
        }

        public static FensanixError TempInventoryLockingItemCodeNotFilledIn(ILog log, string inventoryLockingLevel)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.TempInventoryLockingItemCodeNotFilledIn, "The item code must be filled in for inventory locking level '{0}'.", inventoryLockingLevel);
        }

        public static FensanixError TempInventoryLockingQualityStatusCodeNotFilledIn(ILog log, string inventoryLockingLevel)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.TempInventoryLockingQualityStatusCodeNotFilledIn, "The quality status code must be filled in for inventory locking level '{0}'.", inventoryLockingLevel);
        }

        public static FensanixError PickListProposalCanOnlyBeCreatedFromOpenUnchangedDocument(ILog log)
        {
            // Takes no values besides the log. Callers use it when the source document is not open
            // or has unsaved changes.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.PickListProposalCanOnlyBeCreatedFromOpenUnchangedDocument, "A PickList Proposal can only be created from an open and unchanged document.");
        }

        public static FensanixError ContactPersonNotFound(ILog log, string contactName, string cardCode)
        {
            // contactName fills {0} and cardCode fills {1}, matching the parameter order.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.RestLocationForProductionLineCannotBeProductionLine, "The contact person with name '{0}' for business partner with code '{1}' cannot be found.", contactName, cardCode);
        }

        public static FensanixError NotEnoughFreeStockToChangeBatchNumberForPickList(ILog log, double freeQty, double openQty, int pickListDocEntry)
        {
            // Arguments in parameter order, but the text uses {0}, {2}, {1}. Free 3 and open 5 on
            // picklist 88 reads "The quantity of free stock is '3', but the open quantity of
            // picklist '88' is '5'."
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.NotEnoughFreeStockToChangeBatchNumberForPickList, "The quantity of free stock is '{0}', but the open quantity of picklist '{2}' is '{1}'. So this batch number cannot be taken.", freeQty, openQty, pickListDocEntry);
        }

        public static FensanixError ChangingBatchNumberForPickListIsNotAllowedBecauseOtherBatchIsAlreadyPicked(ILog log, int pickedItri, int newItri, int pickListDocEntry)
        {
            // pickedItri is the batch already picked and newItri the batch being refused. The text
            // prints {0}, then the picklist {2}, then {1}.
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.ChangingBatchNumberForPickListIsNotAllowedBecauseOtherBatchIsAlreadyPicked, "Multiple batches not allowed: The batch with key '{0}' has already been picked for picklist '{2}' so the batch with key '{1}' is not allowed.", pickedItri, newItri, pickListDocEntry);
        }

        public static FensanixError CannotPackQuantity(ILog log, double quantityToPack, double remainingQuantity, int pickListDocEntry)
        {
            // The text prints the quantity to pack {0}, the picklist {2}, then the remaining
            // quantity {1}. Packing 10 with 4 left on picklist 88 gives "...'10' of picklist '88'
            // cannot be packed. There remains '4'..."
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotPackQuantity, "The quantity to pack '{0}' of picklist '{2}' cannot be packed. There remains '{1}' of stock unable to pack.", quantityToPack, remainingQuantity, pickListDocEntry);
        }

        public static FensanixError CannotDeleteItemPackagingTypeBecauseItIsUsed(ILog log, string packagingTypeCode, string itemCode, string columnName)
        {
            // The text is chosen by columnName. If it is null or empty, the second text, which has
            // no {2}, is used, and columnName is passed but shows up nowhere. For column "U_Pack",
            // the first text ends "It is used in column U_Pack."
            return Fensanix.Foundation.FensanixErrors.CreateError(log, (int)TORDENIADataErrorId.CannotDeleteItemPackagingTypeBecauseItIsUsed, (!string.IsNullOrEmpty(columnName)) ? "The item packaging type with code '{0}' for item '{1}' cannot be deleted. It is used in column {2}." : "The item packaging type with code '{0}' for item '{1}' cannot be deleted because it is in use.", packagingTypeCode, itemCode, columnName);
        }
    }
}
