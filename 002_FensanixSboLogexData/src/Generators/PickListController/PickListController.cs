/*
 * Turns the not-ready lines of a pick list into ready lines by assigning them to free stock on
 * storage locations, all inside one transaction. For each not-ready line, MakePicklistReady walks
 * a free-stock view and splits the open quantity over stock records. It updates the original line
 * for the first match and adds a new line for each later one, through the pick list provider.
 * Stock that cannot be taken at once (pallets larger than the need, or full pallets on pick
 * locations) is collected and used in later passes. Any quantity still missing either becomes a
 * not-ready remainder line or adjusts proposal lines when picking only from under-dock locations.
 * Afterwards the pick list may be reloaded, closed or have its status recomputed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Transactions;
using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Data.ViewObjects;

namespace Fensanix.Sbo.Logex.Data.Generators.PickListController
{
    public partial class PickListController : SboProvider, IPickListController
    {
        /// <summary>
        /// Returns true when at least one ready line was written, or a not-ready remainder line was
        /// added for some processed line. Lines of non-inventory items are set Ready without
        /// setting the flag. When pickListLineNum has a value, only the line with that LineNum is
        /// considered; if none matches, nothing is changed and false is returned. The ref parameter
        /// lets the method replace the caller's pick list with a reloaded one in the under-dock
        /// case.
        /// </summary>
        public bool MakePicklistReady(PickListControllerParameters parameters, ref TordeniaPickList pickList, int? pickListLineNum)
        {
            try
            {
                var isPickListLinesReady = false;

                // All provider calls below run inside this scope. If an exception leaves the block
                // before ts.Complete, the scope is disposed without completing, and the work
                // enlisted in it is rolled back.
                using (var ts = TordeniaDbConnection.GetNewTransactionScope())
                {
                    TordeniaPickListProvider pickListProvider = new TordeniaPickListProvider(Connection);
                    TordeniaPickListProposalProviderBase pickListProposalBaseProvider = new TordeniaPickListProposalProviderBase(Connection);
                    TordeniaItemAllConnectionsProvider itemAllConnectionsProvider = new TordeniaItemAllConnectionsProvider(Connection);
                    // Stays null unless picking is restricted to under-dock locations. Null means
                    // no location restriction in the stock loop. It also selects which remainder
                    // handling runs after each line and whether the pick list is reloaded at the
                    // end.
                    Collection<string> locationsUnderDock = null;

                    if (parameters.OnlyPickFromItemUnderDock)
                    {
                        locationsUnderDock = GetLocationsUnderDock(pickList.DestinationStorageLocationCode);
                    }

                    // Stock records on any of these locations are skipped in the allocation loop,
                    // whatever the other rules say.
                    var disallowedStorageLocations = GetDisallowedLocations(Connection);

                    var warehouseProvider = new TordeniaOseWarehouseProvider(Connection);
                    var oseProvider = new TordeniaOseProvider(Connection);
                    // The destination storage location must map to a warehouse, because the
                    // free-stock search and the logistic carrier location both depend on it.
                    TordeniaOseWarehouseInfo oseWarehouseInfo = oseProvider.GetTordeniaWarehouseInfo(pickList.DestinationStorageLocationCode);

                    // The null-conditional covers both a missing info object and a missing
                    // warehouse code; either case aborts the whole method with an exception, and
                    // the transaction is not completed.
                    if (oseWarehouseInfo?.TordeniaWarehouseCode == null)
                    {
                        throw new FensanixException(FensanixErrors.OseHasNoWarehouse(s_log, pickList.DestinationStorageLocationCode));
                    }

                    var warehouse = oseWarehouseInfo.TordeniaWarehouseCode;
                    // Items flagged as logistic carriers may only be taken from this one location;
                    // all other stock records are ignored for them.
                    string storageLocationForLogisticCarriers = warehouseProvider.GetStorageLocationForLogisticCarriersForLocation(warehouse);

                    // Copying the lines into a separate list matters because the loop below adds
                    // new lines to, and removes lines from, pickList.Lines while iterating.
                    var pickLines = pickListLineNum.HasValue ?
                        new List<TordeniaPickListLine>(pickList.Lines.Where(line => line.LineNum == pickListLineNum)) :
                        new List<TordeniaPickListLine>(pickList.Lines);

                    // Distinct item codes of the not-ready lines are collected first so item info
                    // can be fetched in one cached call, instead of once per line. Duplicates are
                    // skipped by the Contains check.
                    Collection<string> itemCodes = new Collection<string>();

                    foreach (TordeniaPickListLine pickListLine in pickLines)
                    {
                        if (pickListLine.PickListLineStatus == TordeniaPickListStatus.NotReady)
                        {
                            if (!itemCodes.Contains(pickListLine.ItemCode))
                            {
                                itemCodes.Add(pickListLine.ItemCode);
                            }
                        }
                    }

                    // Every not-ready line's item code is a key here, so the indexer lookup in the
                    // next loop is expected to find an entry for each processed line.
                    TordeniaDictionary<string, TordeniaItemInfo> itemInfoDictionary = itemAllConnectionsProvider.GetCachedItemInfoInDictionary(itemCodes);

                    foreach (TordeniaPickListLine pickListLine in pickLines)
                    {
                        //tordenia only editables
                        if (pickListLine.PickListLineStatus == TordeniaPickListStatus.NotReady)
                        {
                            var itemInfo = itemInfoDictionary[pickListLine.ItemCode];

                            // Non-inventory items have no stock to reserve, so the line is marked
                            // Ready directly and the stock search is skipped. This does not set
                            // isPickListLinesReady.
                            if (!itemInfo.IsInventoryItem)
                            {
                                pickListLine.PickListLineStatus = TordeniaPickListStatus.Ready;
                                continue;
                            }

                            // Per-UoM quantities are rounded to the item's UoM decimals only when
                            // one UoM equals one base unit. Otherwise they come from a division
                            // and keep 6 decimals. For example, 30 base units at 12 per UoM give
                            // 2.5, which would be lost with 0 decimals.
                            int uomRoundingDecimal = itemInfo.UomDecimals;

                            if (pickListLine.QuantityPerUom != 1)
                            {
                                uomRoundingDecimal = 6;
                            }

                            // The view lists candidate stock records for this line; their order
                            // decides which stock is consumed first. When it has no records, the
                            // line is left NotReady and untouched.
                            using (TordeniaGetFreeStockDetailView freeStockView = GetFreeStockOnPickLocations(warehouse, pickList, pickListLine, parameters))
                            {
                                if (freeStockView.RecordCount > 0)
                                {
                                    // The copy is the template passed to every provider call and
                                    // the source of the original open quantities. pickListLine
                                    // itself is only handed to the update and delete calls.
                                    TordeniaPickListLine pickListLineCopy = RuntimeHelper.DeepCopy(pickListLine);

                                    bool isFirstLineInserted = false;
                                    // Three running remainders are tracked together: the open
                                    // quantity in the line's UoM, the optional second-UoM
                                    // quantity, and the base quantity. For example, OpenQuantity 3
                                    // with QuantityPerUom 12 gives a base remainder of 36. Each
                                    // successful assignment reduces all three.
                                    double pickListLineQuantityPerUom = pickListLineCopy.OpenQuantity;
                                    double? pickListLineQuantityPerUom2 = pickListLineCopy.OpenQuantityUom2;
                                    double pickListLineQuantityBase = pickListLineCopy.OpenQuantity * pickListLineCopy.QuantityPerUom;
                                    // Full pallets on pick locations found by the default ordering
                                    // are collected here for a second pass after the main loop.
                                    var fullPalletsToPick = new Collection<TordeniaPickListLine>();
                                    // Stock records larger than the remaining need, found by the
                                    // biggest-pallet ordering, are collected here for a later pass
                                    // in ascending size.
                                    var lineConversionList = new List<TordeniaPickListLine>();

                                    // The loop ends at the end of the view or once the base
                                    // remainder is zero or less at the item's UoM precision. Every
                                    // path through the body advances the view exactly once, either
                                    // in the skip branch or at the bottom.
                                    while (!freeStockView.EoF && !SboQuantity.IsZeroOrLess(pickListLineQuantityBase, itemInfo.UomDecimals))
                                    {
                                        if (!disallowedStorageLocations.Contains(freeStockView.StorageLocation))
                                        {
                                            // Non-carrier items accept any location; carrier items
                                            // accept only the carrier storage location found for
                                            // the warehouse.
                                            if (!itemInfoDictionary[pickListLineCopy.ItemCode].IsLogisticCarrier || freeStockView.StorageLocation == storageLocationForLogisticCarriers)
                                            {
                                                // With no under-dock restriction every location
                                                // passes; otherwise the stock must lie on one of the
                                                // under-dock locations.
                                                if (locationsUnderDock == null || locationsUnderDock.Contains(freeStockView.StorageLocation))
                                                {
                                                    // Free stock is compared in both units. For example,
                                                    // 30 base units at 12 per UoM against a remainder of
                                                    // 3 UoM / 36 base gives a free quantity of 2.5,
                                                    // calculatedQuantityPerUom = min(3, 2.5) = 2.5 and
                                                    // calculatedQuantityInBase = min(36, 30) = 30.
                                                    double freeQuantity = freeStockView.Quantity / pickListLineCopy.QuantityPerUom;
                                                    var freeQuantityInBase = freeStockView.Quantity;
                                                    double calculatedQuantityPerUom = Math.Min(pickListLineQuantityPerUom, freeQuantity);
                                                    var calculatedQuantityInBase = Math.Min(pickListLineQuantityBase, freeQuantityInBase);

                                                    // The test is at UoM decimals for base and at 6
                                                    // decimals for per-UoM, matching the precisions used
                                                    // when the remainders are rounded.
                                                    if (SboQuantity.IsZeroOrLess(calculatedQuantityInBase, itemInfo.UomDecimals) || SboQuantity.IsZeroOrLess(calculatedQuantityPerUom, 6))
                                                    {
                                                        //Free quantity is too small, we cannot create new lines with quantity = 0
                                                        freeStockView.MoveNext();
                                                        // The continue skips the MoveNext at the bottom, so
                                                        // the view is advanced here before jumping back.
                                                        continue;
                                                    }

                                                    // An empty CustomStockOrderBy matches this branch
                                                    // first, so the *DEFAULT* branch below runs only for
                                                    // that exact text. Any other text falls into the
                                                    // final else.
                                                    if (parameters.CustomStockOrderBy == "*BIGGEST PALLET FIRST*" || String.IsNullOrEmpty(parameters.CustomStockOrderBy))
                                                    {
                                                        // A record bigger than the whole remaining per-UoM
                                                        // need is not split here; it is deferred to the
                                                        // conversion list. For example, 48 base units at 12
                                                        // per UoM give 4, which is more than a remaining 3.
                                                        if (freeQuantity > pickListLineQuantityPerUom)
                                                        {
                                                            // itt is az lesz a helyzet, hogy lusta feltoltes van bekapcsolva, es lentrol csipdesnek a legnagyobb palettat
                                                            // es mivel az nagyobb, mint amit most fel akarunk pickelni, ezert nem eljuk olni, hanem listaba gyujtjuk,
                                                            // es majd a vegen, hogyha maradt meg igeny, abbol tudunk szedni rendelkezesre allo igenyt nagytol a kisebb fele
                                                            var pickListLineForConversion = new TordeniaPickListLine
                                                            {
                                                                LogisticUnitIdentKey = freeStockView.LogUnitIdentKey,
                                                                StorageLocationCode = freeStockView.StorageLocation,
                                                                Quantity = freeStockView.Quantity,
                                                                ItemCode = freeStockView.ItemCode,
                                                                Sequence = freeStockView.Sequence,
                                                                QuantityUom2 = freeStockView.QuantityUom2
                                                            };
                                                            lineConversionList.Add(pickListLineForConversion);
                                                        }
                                                        else
                                                        {
                                                            // The first successful assignment rewrites the
                                                            // existing line in place; every later one adds a new
                                                            // line built from the copy.
                                                            TordeniaPickListLine updatedLine;
                                                            if (!isFirstLineInserted)
                                                            {
                                                                // The second-UoM quantity is passed only for a full
                                                                // pallet whose whole quantity fits within the base
                                                                // remainder, so that pallet is taken complete.
                                                                // Otherwise null is passed.
                                                                updatedLine = pickListProvider.UpdateExistingPickListLineReady(
                                                                    pickList, pickListLine, pickListLineCopy, freeStockView.LogUnitIdentKey, freeStockView.StorageLocation,
                                                                    calculatedQuantityPerUom,
                                                                    freeStockView.Sequence, itemInfo,
                                                                    freeStockView.IsFullPallet && freeStockView.Quantity <= pickListLineQuantityBase ? freeStockView.QuantityUom2 : null);
                                                            }
                                                            else
                                                            {
                                                                //Full pallet -> we need the QuantityUom2 value also
                                                                updatedLine = pickListProvider.AddPickListLineReadyBasedOnExisting(
                                                                    pickList, pickListLineCopy, freeStockView.LogUnitIdentKey, freeStockView.StorageLocation, calculatedQuantityPerUom,
                                                                    freeStockView.Sequence, itemInfo,
                                                                    freeStockView.IsFullPallet && freeStockView.Quantity <= pickListLineQuantityBase ? freeStockView.QuantityUom2 : null);
                                                            }

                                                            // A null result means no line was written; the
                                                            // remainders stay unchanged and the loop moves on to
                                                            // the next stock record.
                                                            if (updatedLine != null)
                                                            {
                                                                // Both remainders are rounded after subtraction so
                                                                // floating-point residue does not keep the loop
                                                                // condition alive. If either second-UoM value is
                                                                // null, the nullable subtraction leaves the
                                                                // second-UoM remainder null.
                                                                pickListLineQuantityPerUom = FormattingHelper.RoundSAPDecimal(pickListLineQuantityPerUom - calculatedQuantityPerUom, uomRoundingDecimal);
                                                                pickListLineQuantityBase = FormattingHelper.RoundSAPDecimal(pickListLineQuantityBase - calculatedQuantityInBase, itemInfo.UomDecimals);
                                                                pickListLineQuantityPerUom2 -= updatedLine.QuantityUom2;

                                                                // The updated original line is already in
                                                                // pickList.Lines, so only lines created after it are
                                                                // added to the in-memory list.
                                                                if (isFirstLineInserted)
                                                                {
                                                                    pickList.Lines.Add(updatedLine);
                                                                }

                                                                isFirstLineInserted = true;
                                                                isPickListLinesReady = true;
                                                            }
                                                        }
                                                    }
                                                    else if (parameters.CustomStockOrderBy == "*DEFAULT*" || String.IsNullOrEmpty(parameters.CustomStockOrderBy))
                                                    {
                                                        // Stock on a non-pick (bulk) location may be taken
                                                        // only as a whole full pallet. This needs one of the
                                                        // two full-LU parameters and a base remainder at
                                                        // least as large as the pallet quantity.
                                                        bool canPick = (parameters.CanPickFullLUFromBulk || parameters.MustFirstPickFullLUFromBulk) && !freeStockView.IsPickLocation && pickListLineQuantityBase >= freeStockView.Quantity && freeStockView.IsFullPallet;
                                                        // Bulk-quantity picking needs a positive
                                                        // BulkPickQuantity for the item and at least that
                                                        // much stock on a non-pick location.
                                                        bool canPickOnBulkQuantity = parameters.CanPickBulkQtyFromBulk && !freeStockView.IsPickLocation && SboQuantity.IsGreaterThanZero(itemInfo.BulkPickQuantity, itemInfo.UomDecimals) && freeStockView.Quantity >= itemInfo.BulkPickQuantity;
                                                        // Partial stock on pick locations, or an allowed
                                                        // full bulk pallet, is assigned with the computed
                                                        // minimum quantities, just like the biggest-pallet
                                                        // branch.
                                                        if ((freeStockView.IsPickLocation && !freeStockView.IsFullPallet) || canPick)
                                                        {
                                                            // Ha nincs egész raklap, akkor biztos, hogy a rendelés nem hasítható
                                                            // vagy ha a rendelés será hasítható, akkor is a pickelés után fog maradni a raklapból
                                                            TordeniaPickListLine updatedLine;
                                                            if (!isFirstLineInserted)
                                                            {
                                                                updatedLine = pickListProvider.UpdateExistingPickListLineReady(
                                                                    pickList, pickListLine, pickListLineCopy, freeStockView.LogUnitIdentKey, freeStockView.StorageLocation,
                                                                    calculatedQuantityPerUom,
                                                                    freeStockView.Sequence, itemInfo,
                                                                    freeStockView.IsFullPallet && freeStockView.Quantity <= pickListLineQuantityBase ? freeStockView.QuantityUom2 : null);
                                                            }
                                                            else
                                                            {
                                                                updatedLine = pickListProvider.AddPickListLineReadyBasedOnExisting(
                                                                    pickList, pickListLineCopy, freeStockView.LogUnitIdentKey, freeStockView.StorageLocation, calculatedQuantityPerUom,
                                                                    freeStockView.Sequence, itemInfo,
                                                                    freeStockView.IsFullPallet && freeStockView.Quantity <= pickListLineQuantityBase ? freeStockView.QuantityUom2 : null);
                                                            }

                                                            if (updatedLine != null)
                                                            {
                                                                pickListLineQuantityPerUom = FormattingHelper.RoundSAPDecimal(pickListLineQuantityPerUom - calculatedQuantityPerUom, uomRoundingDecimal);
                                                                pickListLineQuantityBase = FormattingHelper.RoundSAPDecimal(pickListLineQuantityBase - calculatedQuantityInBase, itemInfo.UomDecimals);
                                                                pickListLineQuantityPerUom2 -= updatedLine.QuantityUom2;

                                                                if (isFirstLineInserted)
                                                                {
                                                                    pickList.Lines.Add(updatedLine);
                                                                }

                                                                isFirstLineInserted = true;
                                                                isPickListLinesReady = true;
                                                            }
                                                        }
                                                        else if (canPickOnBulkQuantity)
                                                        {
                                                            //Q1.1: Ha duplaz, akkor a 2esbol a 1est szallitjuk...
                                                            var pickQuantityPerUom = Math.Truncate(calculatedQuantityInBase / itemInfo.BulkPickQuantity) * itemInfo.BulkPickQuantity / pickListLineCopy.QuantityPerUom;
                                                            var pickQuantityInBase = Math.Truncate(calculatedQuantityInBase / itemInfo.BulkPickQuantity) * itemInfo.BulkPickQuantity;

                                                            //csak akkor igaz, ha ezt a kod reszt a szalagbol nezzuk
                                                            //nem arra kerult a dolog, hogy palett alapbol pickelni, hanem arra, hogy bulkbol picklistre tenni

                                                            if (pickQuantityPerUom > 0 && pickQuantityInBase > 0)
                                                            {
                                                                TordeniaPickListLine updatedLine;
                                                                // Q1.2: ... ezt a QuantityPerUom es Qty-ba teszem bele. Ezzel biztositjuk, hogy ne a raklap se legyen atalakitva es a QtyPerUom se valtozzon.
                                                                // csak ne eromlesszunk rosszabb helyzetbe, mint volt maskor a regi parositasoknal
                                                                // ha tud dolgozni 2 parositas mellett, akkor itt mehet is tovabb a kettoseken... nem fog oda nyulni a program
                                                                if (!isFirstLineInserted)
                                                                {
                                                                    // No second-UoM quantity is passed for bulk-quantity
                                                                    // picks, so the line carries only the multiple of
                                                                    // the bulk unit.
                                                                    updatedLine = pickListProvider.UpdateExistingPickListLineReady(
                                                                        pickList, pickListLine, pickListLineCopy, freeStockView.LogUnitIdentKey, freeStockView.StorageLocation,
                                                                        pickQuantityPerUom,
                                                                        freeStockView.Sequence, itemInfo, null);
                                                                }
                                                                else
                                                                {
                                                                    updatedLine = pickListProvider.AddPickListLineReadyBasedOnExisting(
                                                                        pickList, pickListLineCopy, freeStockView.LogUnitIdentKey, freeStockView.StorageLocation, pickQuantityPerUom,
                                                                        freeStockView.Sequence, itemInfo, null);
                                                                }

                                                                if (updatedLine != null)
                                                                {
                                                                    pickListLineQuantityPerUom = FormattingHelper.RoundSAPDecimal(pickListLineQuantityPerUom - pickQuantityPerUom, uomRoundingDecimal);
                                                                    pickListLineQuantityBase = FormattingHelper.RoundSAPDecimal(pickListLineQuantityBase - pickQuantityInBase, itemInfo.UomDecimals);
                                                                    pickListLineQuantityPerUom2 -= updatedLine.QuantityUom2;

                                                                    if (isFirstLineInserted)
                                                                    {
                                                                        pickList.Lines.Add(updatedLine);
                                                                    }

                                                                    isFirstLineInserted = true;
                                                                    isPickListLinesReady = true;
                                                                }
                                                            }
                                                        }
                                                        else if (freeStockView.IsFullPallet && freeStockView.IsPickLocation)
                                                        {
                                                            //storing list of full pallets, to be able to try picking them last, in case we need it
                                                            //we only store full pallets, because other stock connections we could try to pick first instead
                                                            var pickListLineForConversion = new TordeniaPickListLine
                                                            {
                                                                LogisticUnitIdentKey = freeStockView.LogUnitIdentKey,
                                                                StorageLocationCode = freeStockView.StorageLocation,
                                                                Quantity = freeStockView.Quantity,
                                                                ItemCode = freeStockView.ItemCode,
                                                                Sequence = freeStockView.Sequence,
                                                                QuantityUom2 = freeStockView.QuantityUom2
                                                            };
                                                            fullPalletsToPick.Add(pickListLineForConversion);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        //Ha nem szerepel a default es nem szerepel a biggest sem, akkor kerul ide, de egyelore nem tudunk mit rajta vegrehajtani, csak berakjuk es nem hasitjuk
                                                        TordeniaPickListLine updatedLine;
                                                        if (!isFirstLineInserted)
                                                        {
                                                            updatedLine = pickListProvider.UpdateExistingPickListLineReady(
                                                                pickList, pickListLine, pickListLineCopy, freeStockView.LogUnitIdentKey, freeStockView.StorageLocation,
                                                                calculatedQuantityPerUom,
                                                                freeStockView.Sequence, itemInfo,
                                                                freeStockView.IsFullPallet && freeStockView.Quantity <= pickListLineQuantityBase ? freeStockView.QuantityUom2 : null);
                                                        }
                                                        //Full pallet -> we need the QuantityUom2 value also
                                                        else
                                                        {
                                                            updatedLine = pickListProvider.AddPickListLineReadyBasedOnExisting(
                                                                pickList, pickListLineCopy, freeStockView.LogUnitIdentKey, freeStockView.StorageLocation, calculatedQuantityPerUom,
                                                                freeStockView.Sequence, itemInfo,
                                                                freeStockView.IsFullPallet && freeStockView.Quantity <= pickListLineQuantityBase ? freeStockView.QuantityUom2 : null);
                                                        }

                                                        if (updatedLine != null)
                                                        {
                                                            pickListLineQuantityPerUom = FormattingHelper.RoundSAPDecimal(pickListLineQuantityPerUom - calculatedQuantityPerUom, uomRoundingDecimal);
                                                            pickListLineQuantityBase = FormattingHelper.RoundSAPDecimal(pickListLineQuantityBase - calculatedQuantityInBase, itemInfo.UomDecimals);
                                                            pickListLineQuantityPerUom2 -= updatedLine.QuantityUom2;

                                                            if (isFirstLineInserted)
                                                            {
                                                                pickList.Lines.Add(updatedLine);
                                                            }

                                                            isFirstLineInserted = true;
                                                            isPickListLinesReady = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Reached for filtered-out records and after every branch
                                        // of an accepted record, so each record is visited once.
                                        freeStockView.MoveNext();
                                    }

                                    //Teljes rendeles soros atsorolasa rendelkezesre allo BIGGEST PALLET rendelesre
                                    if ((!SboQuantity.IsZeroOrLess(pickListLineQuantityBase, itemInfo.UomDecimals) || !SboQuantity.IsZeroOrLess(pickListLineQuantityPerUom, 6)) && (parameters.CustomStockOrderBy == "*BIGGEST PALLET FIRST*" || String.IsNullOrEmpty(parameters.CustomStockOrderBy)))
                                    {
                                        // Smallest records are used first, with ties broken by
                                        // logistic unit key, where a null key counts as 0. This
                                        // way the need is met with the smallest oversized stock
                                        // that remains.
                                        foreach (var lineToConvert in lineConversionList.OrderBy(order => order.Quantity).ThenBy(order => order.LogisticUnitIdentKey.GetValueOrDefault()))
                                        {
                                            // The per-UoM quantity is capped by the remainder. For
                                            // example, a 48-unit record at 12 per UoM gives 4;
                                            // with 3 still open it yields 3. The record's
                                            // second-UoM quantity is passed unchanged.
                                            var qtyPerUoMToUse = Math.Min(pickListLineQuantityPerUom, FormattingHelper.RoundSAPDecimal(lineToConvert.Quantity / pickListLineCopy.QuantityPerUom, uomRoundingDecimal));
                                            var qtyToUse = Math.Min(pickListLineQuantityBase, TordeniaItemAllConnectionsProvider.RoundQuantity(itemInfo, lineToConvert.Quantity));

                                            var updatedLine = isFirstLineInserted ? pickListProvider.AddPickListLineReadyBasedOnExisting(
                                                pickList, pickListLineCopy, lineToConvert.LogisticUnitIdentKey, lineToConvert.StorageLocationCode, qtyPerUoMToUse,
                                                lineToConvert.Sequence, itemInfo, lineToConvert.QuantityUom2) : pickListProvider.UpdateExistingPickListLineReady(
                                                pickList, pickListLine, pickListLineCopy, lineToConvert.LogisticUnitIdentKey, lineToConvert.StorageLocationCode, qtyPerUoMToUse,
                                                lineToConvert.Sequence, itemInfo, lineToConvert.QuantityUom2);

                                            if (updatedLine != null)
                                            {
                                                // These remainders are reduced without the rounding
                                                // applied in the main loop.
                                                pickListLineQuantityPerUom -= qtyPerUoMToUse;
                                                pickListLineQuantityBase -= qtyToUse;
                                                pickListLineQuantityPerUom2 -= updatedLine.QuantityUom2;

                                                if (isFirstLineInserted)
                                                {
                                                    pickList.Lines.Add(updatedLine);
                                                }

                                                isFirstLineInserted = true;
                                                isPickListLinesReady = true;
                                            }
                                            // Stops using further records once the base remainder
                                            // reaches zero or below.
                                            if (pickListLineQuantityBase <= 0)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    //Teljes rendeles soros atsorolasa rendelkezesre allo full palettorol
                                    if ((!SboQuantity.IsZeroOrLess(pickListLineQuantityBase, itemInfo.UomDecimals) || !SboQuantity.IsZeroOrLess(pickListLineQuantityPerUom, 6)))
                                    {
                                        foreach (TordeniaPickListLine fullPalletLine in fullPalletsToPick)
                                        {
                                            var qtyPerUoMToUse = Math.Min(pickListLineQuantityPerUom, FormattingHelper.RoundSAPDecimal(fullPalletLine.Quantity / pickListLineCopy.QuantityPerUom, uomRoundingDecimal));
                                            var qtyToUse = Math.Min(pickListLineQuantityBase, TordeniaItemAllConnectionsProvider.RoundQuantity(itemInfo, fullPalletLine.Quantity));

                                            var updatedLine = isFirstLineInserted ? pickListProvider.AddPickListLineReadyBasedOnExisting(
                                                pickList, pickListLineCopy, fullPalletLine.LogisticUnitIdentKey, fullPalletLine.StorageLocationCode, qtyPerUoMToUse,
                                                fullPalletLine.Sequence, itemInfo, fullPalletLine.QuantityUom2) : pickListProvider.UpdateExistingPickListLineReady(
                                                pickList, pickListLine, pickListLineCopy, fullPalletLine.LogisticUnitIdentKey, fullPalletLine.StorageLocationCode, qtyPerUoMToUse,
                                                fullPalletLine.Sequence, itemInfo, fullPalletLine.QuantityUom2);

                                            if (updatedLine != null)
                                            {
                                                pickListLineQuantityPerUom -= qtyPerUoMToUse;
                                                pickListLineQuantityBase -= qtyToUse;
                                                pickListLineQuantityPerUom2 -= updatedLine.QuantityUom2;

                                                if (isFirstLineInserted)
                                                {
                                                    pickList.Lines.Add(updatedLine);
                                                }

                                                isFirstLineInserted = true;
                                                isPickListLinesReady = true;
                                            }
                                            if (pickListLineQuantityBase <= 0)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    //Ha nem sikerult a teljes rendelesi sor atsorolasa van hianyzo, akkor a vegen raksz bele egy not ready rendelest
                                    if (!SboQuantity.IsZeroOrLess(pickListLineQuantityBase, itemInfo.UomDecimals))
                                    {
                                        if (locationsUnderDock == null)//tehat nem a dokkbol akarjuk csipdesni a listat
                                        {
                                            // A not-ready remainder line is written when some
                                            // stock was assigned, or when none was assigned but
                                            // the copy's Quantity differs from the remaining open
                                            // quantity. If nothing was assigned and they are
                                            // equal, the original line stays as it is.
                                            if (isFirstLineInserted || (!isFirstLineInserted && pickListLineCopy.Quantity != pickListLineQuantityPerUom))
                                            {
                                                // When no stock was assigned, the original line is
                                                // removed from the list and deleted before the
                                                // remainder line is added, so the list keeps no line
                                                // with the old quantity.
                                                if (!isFirstLineInserted)
                                                {
                                                    pickList.Lines.Remove(pickListLine);
                                                    pickListProvider.DeletePickListLine(pickListLine, false);
                                                }

                                                // 1. ha a IsFirstLine true-ról false-ra módosult, és a sor módosul (tehát a keresett raklap megkevesebbedett)
                                                // => törlés és újra hozzáadás

                                                // 2. legelső sor, de módosul (tehát a DB-ben lévőnek módosítottuk a mennyiségét)
                                                // => törlés és újra hozzáadás

                                                pickList.Lines.Add(
                                                    pickListProvider.AddPickListLineNotReadyBasedOnExisting(
                                                        pickList, pickListLineCopy, pickListLineQuantityPerUom, pickListLineCopy.Uom,
                                                        pickListLineCopy.QuantityPerUom, itemInfo, pickListLineQuantityPerUom2, false));
                                                isPickListLinesReady = true;
                                            }
                                        }
                                        else //szoval kitoltesbol dokkol tolunk ki
                                        {
                                            // In the under-dock case no not-ready line is created;
                                            // only lines with a BaseEntry update their proposal
                                            // lines.
                                            if (pickListLineCopy.BaseEntry.HasValue)
                                            {
                                                // Equal quantities mean nothing was assigned for
                                                // this line, so the original line is removed and
                                                // deleted before the proposal is adjusted.
                                                if (pickListLineCopy.Quantity == pickListLineQuantityPerUom)
                                                {
                                                    pickList.Lines.Remove(pickListLine);
                                                    pickListProvider.DeletePickListLine(pickListLine, false);
                                                }

                                                // The copy is set to the unassigned quantity before
                                                // being handed to the proposal adjustment.
                                                pickListLineCopy.Quantity = pickListLineQuantityPerUom;

                                                // For the new BOTTOM UP pick concept,
                                                // the picklist line must be created anyway
                                                pickListProposalBaseProvider.AdjustQuantityOfProposalLinesForClosedPickLists(
                                                    pickListLineCopy.BaseEntry.Value,
                                                    new Collection<TordeniaPickListLine>
                                                    {
                                                        pickListLineCopy
                                                    });
                                            }
                                        }
                                    }
                                }
                                continue;
                            }
                        }
                    } // end of foreach

                    //Ha idony locationbol kipickelunk, akkor itt frissitjuk a pick listunkat
                    if (locationsUnderDock != null)
                    {
                        // After under-dock picking the in-memory list may differ from the stored
                        // document, so the pick list is reloaded. The ref parameter hands the
                        // reloaded object back to the caller. A document left with no lines is
                        // closed.
                        pickList = pickListProvider.GetBO(pickList.DocEntry.Value, true);

                        if (pickList.Lines.Count == 0)
                        {
                            pickListProvider.CloseDocument(pickList);
                        }
                    }

                    // The status is recomputed only when at least one not-ready line was
                    // processed, and never for a list that is already closed or force-closed.
                    if (itemCodes != null && itemCodes.Count > 0)
                    {
                        if (pickList.PickListStatus != TordeniaPickListStatus.Closed && pickList.PickListStatus != TordeniaPickListStatus.ForcedClosed)
                        {
                            pickListProvider.UpdatePickListStatus(pickList, true);
                        }
                    }

                    // Completing here commits everything done for all lines at once; any exception
                    // thrown earlier skips it.
                    ts.Complete();
                }
                return isPickListLinesReady;
            }
            catch (Exception e)
            {
                // The exception is logged with an empty message and rethrown with throw, which
                // keeps the original stack trace for the caller.
                s_log.Error("", e);
                throw;
            }
        }
    }
}
