/*
 * Stores pick list proposals, which are header-and-line documents that lock stock against sales
 * orders, invoices, stock transfers and production documents before pick lists are made, and
 * enforces their business rules. Add, update and delete each run inside a transaction scope. They
 * recompute the header stock statuses from the lines and fire a transaction notification after the
 * base provider writes. Line-level overrides keep base-document line locks and inventory locking
 * details in step with each proposal line. Later steps call back in: pick lists consume proposal
 * lines, closed pick lists shrink or close them, and quantity adjustments replace them.
 * Generation, ordering and the manager screen are handed to generator and controller types that
 * are resolved from extension settings and cached in static fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Transactions;
using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Generators.PickListProposalGenerators;
using Fensanix.Sbo.Logex.Data.Generators.PicklistProposalManagerController;
using Fensanix.Sbo.Logex.Data.SearchObjects;
using Fensanix.Sbo.Logex.Data.SearchParams;
using Fensanix.Sbo.Logex.Data.ViewObjects;
using Fensanix.Sbo.Logex.Data.Common.Providers;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Document provider for TordeniaPickListProposal headers and lines. Most overrides call the
    /// base implementation and add locking work before or after that call, so the position of the
    /// base call matters wherever it is noted below.
    /// </summary>
    public class TordeniaPickListProposalProviderBase : TordeniaDocumentProvider<TordeniaPickListProposal, TordeniaPickListProposalLine>
    {
        /// <summary>
        /// Generator type resolved from the extension named by the PLPGEN property and shared by
        /// every instance. Null means it has not been found yet, so the lookup is tried again on
        /// the next call.
        /// </summary>
        private static Type s_pickListProposalGeneratorType;
        /// <summary>
        /// Controller type for the proposal manager screen, resolved from the PPMCTRL extension.
        /// Besides null (not resolved yet) it can hold typeof(DBNull) as a marker that no extension
        /// is configured, so later calls return null without querying.
        /// </summary>
        private static Type s_picklistProposalManagerControllerType;

        /// <summary>
        /// Leaves Connection unset; it must be assigned before any member that reads Connection is
        /// used, because every helper provider here is built from it.
        /// </summary>
        public TordeniaPickListProposalProviderBase()
        {
        }

        /// <summary>
        /// Binds the provider to an existing connection; every helper provider created inside this
        /// class is constructed on this same Connection.
        /// </summary>
        public TordeniaPickListProposalProviderBase(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// New lines start with both stock statuses at None, so GetStockStatus always reads a
        /// defined value when SetStockStatuses rolls them up to the header.
        /// </summary>
        protected override TordeniaPickListProposalLine GetNewLine(TordeniaPickListProposal bo, bool autoLineNum)
        {
            TordeniaPickListProposalLine line = base.GetNewLine(bo, autoLineNum);
            line.FullStockStatus = TordeniaPickListProposalStockStatus.None;
            line.NotExpiredStockStatus = TordeniaPickListProposalStockStatus.None;
            return line;
        }

        /// <summary>
        /// Logger shared by all instances. It is handed to the error factory methods and query
        /// helpers, and GetPicklistProposalManagerController uses it as its lock object.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Only sales orders, invoices, stock transfers, stock transfer drafts, production
        /// orders and the production add-on's work orders are accepted as base documents. A line
        /// with no base type passes this check.
        /// </summary>
        protected override void CheckBOLine(Collection<FensanixError> errors, TordeniaPickListProposalLine line)
        {
            // Base line checks run first, so their errors appear in the collection before the
            // base-type error.
            base.CheckBOLine(errors, line);

            if (line.BaseType != null)
            {
                if (!SboHelperBase.IsSameObjectType(SboObjectType.rSalesOrder, line.BaseType)
                    && !SboHelperBase.IsSameObjectType(SboObjectType.rInvoice, line.BaseType)
                    && !SboHelperBase.IsSameObjectType(SboObjectType.rStockTransfer, line.BaseType)
                    && !SboHelperBase.IsSameObjectType(SboObjectType.rStockTransferDraft, line.BaseType)
                    && !SboHelperBase.IsSameObjectType(SboObjectType.rProduction, line.BaseType)
                    && !SboHelperBase.IsSameObjectType(SboObjectType.BeasCustomerOrder, line.BaseType))
                {
                    // The error is added to the collection, not thrown, so every line is still
                    // checked in the same pass.
                    errors.Add(FensanixErrors.NotSupportedBaseTypeForPickListProposalLine(s_log, line.DocEntry, line.LineNum, line.BaseType));
                }
            }
        }

        /// <summary>
        /// Checks the business object.
        /// </summary>
        /// <param name="errors">The list with errors.</param>
        /// <param name="bo">The business object.</param>
        protected override void CheckBO(Collection<FensanixError> errors, TordeniaPickListProposal bo, bool baseDocumentIsClosing)
        {
            // A proposal being closed is checked only for open pick lists. The business-partner
            // and move-location checks apply only to proposals that stay open.
            if (bo.DocStatus == TordeniaDocumentStatus.Closed)
            {
                using (TransactionScope transaction = TordeniaDbConnection.GetNewTransactionScope())
                {
                    TordeniaCommandProviderInternal commandProvider = new TordeniaCommandProviderInternal(Connection);

                    // If it is closed we need to check if there are picklists on it.
                    string query = SboCommands.GetQueryGetTheOpenedPicklistInPicklistProposal(bo.DocEntry.Value, Connection.DbCultureInfo);
                    // Any row returned by the opened-pick-list query means at least one pick list
                    // made from this proposal is still open, and that blocks the close. DocEntry
                    // must have a value here.
                    if (commandProvider.RunQuery(query).RecordCount > 0)
                    {
                        errors.Add(FensanixErrors.PickListStilOpenWhenClosingPickListProposal(s_log, bo.DocEntry.Value));
                    }
                    transaction.Complete();
                }
            }
            else
            {
                // The partner must be active when a card code is set. For sales-order proposals
                // the check also runs when the card code is empty, and the empty code is then
                // passed to the activity check as it is.
                if (!string.IsNullOrEmpty(bo.CardCode)
                    || bo.PickObjType == TordeniaPickObjectType.SalesOrder)
                {
                    if (!TordeniaBusinessPartnerProviderCommon.IsBusinessPartnerCurrentlyActive(bo.CardCode, Connection))
                    {
                        errors.Add(FensanixErrors.CannotCreateUpdatePickListProposalForFrozenBusinessPartner(s_log, bo.CardCode, bo.CardName));
                    }
                }
                // Warehouse transfer proposals, including the production variant, must name both a
                // target warehouse and a target location. DocEntry falls back to -1 in the error
                // when the proposal is not saved yet.
                if (bo.PickObjType == TordeniaPickObjectType.WhsTransfer
                    || bo.PickObjType == TordeniaPickObjectType.WhsTransferProd)
                {
                    if (string.IsNullOrEmpty(bo.MoveToLocationCode) || string.IsNullOrEmpty(bo.MoveToWarehouse))
                    {
                        errors.Add(FensanixErrors.PickListProposalForMoveNeedsMoveToLocations(s_log, bo.DocEntry ?? -1));
                    }
                }
            }

            // Item info is fetched once for the distinct item codes of all lines, so the per-line
            // check reads items from this dictionary instead of querying once per line.
            TordeniaItemAllConnectionsProvider itemAllConnectionsProvider = new TordeniaItemAllConnectionsProvider(Connection);
            TordeniaDictionary<string, TordeniaItemInfo> itemCodeToItemInfoDic = itemAllConnectionsProvider.GetCachedItemInfoInDictionary(bo.Lines.Select(s => s.ItemCode).Distinct().ToList());

            if (bo.DocStatus != TordeniaDocumentStatus.Closed)
            {
                foreach (TordeniaPickListProposalLine line in bo.Lines)
                {
                    //e.g.: if number of uom decimals is set to 0 (piece), then quantity in pieces should not have decimals
                    TordeniaItemInfo item = itemCodeToItemInfoDic[line.ItemCode];
                    // Only open lines with QuantityPerUom 1 are checked. The quantity rounded to 7
                    // decimals must equal the quantity rounded to the item's UomDecimals. For
                    // example, 2.5 with UomDecimals 0 fails because rounding to 0 decimals cannot
                    // give 2.5, while 2 passes with any setting.
                    if (line.LineStatus != TordeniaDocumentLineStatus.Closed && line.QuantityPerUom == 1 && Math.Round(line.Quantity, 7, MidpointRounding.AwayFromZero) != FormattingHelper.RoundSAPDecimal(line.Quantity, item.UomDecimals))
                    {
                        errors.Add(FensanixErrors.QuantityAndNumberOfUomDecimalsAreNotCompatibleForPickListProposalLine(s_log, line.DocEntry, line.LineNum, line.Quantity, item.UomDecimals, item.ItemCode));
                    }
                }
            }

            // The base document checks run last, after the proposal-specific errors have been
            // collected.
            base.CheckBO(errors, bo, baseDocumentIsClosing);
        }

        /// <summary>
        /// For sales order, invoice, stock transfer and stock transfer draft bases, the base line's
        /// quantity is locked before the base add. Production and work-order bases get no line
        /// lock. Inventory locking runs only after base.AddLine, because AddInventoryLocking reads
        /// DocEntry.Value and LineNum.Value, and both must be set by then.
        /// </summary>
        protected override void AddLine(SboBusinessObject bo, TordeniaBusinessObjectLine line)
        {
            TordeniaPickListProposal pickListProposal = bo as TordeniaPickListProposal;
            TordeniaPickListProposalLine proposalLine = line as TordeniaPickListProposalLine;

            // Objects that are not proposals, and lines with no base type, skip the line lock and
            // go straight to the base add.
            if (pickListProposal != null)
            {
                if (proposalLine?.BaseType != null)
                {
                    if (SboHelperBase.IsSameObjectType(SboObjectType.rSalesOrder, proposalLine.BaseType)
                        || SboHelperBase.IsSameObjectType(SboObjectType.rInvoice, proposalLine.BaseType)
                        || SboHelperBase.IsSameObjectType(SboObjectType.rStockTransfer, proposalLine.BaseType)
                        || SboHelperBase.IsSameObjectType(SboObjectType.rStockTransferDraft, proposalLine.BaseType))
                    {
                        TordeniaDocumentLineLockProvider documentLineLockProvider = new TordeniaDocumentLineLockProvider(Connection);
                        documentLineLockProvider.LockQuantitySalesOrderLineByPickListProposalLine(proposalLine);
                    }
                }
            }

            base.AddLine(bo, line);

            // Inventory is locked only for a positive quantity and a locking level other than
            // None, and the new locking gets the status code RESERVED.
            if (pickListProposal != null && proposalLine != null && proposalLine.Quantity > 0 && proposalLine.InventoryLockingLevel != TordeniaInventoryLockingLevel.None)
            {
                //Add locked quantity to proposal line
                AddInventoryLocking(pickListProposal, proposalLine, "RESERVED");
            }
        }

        /// <summary>
        /// Creates an inventory locking detail based on the picklist line and reserves the quantities if the picklist is uplodaded to SAP.
        /// </summary>
        /// <param name="pickListProposal">The pick list proposal.</param>
        /// <param name="line">The pick list proposal line.</param>
        /// <param name="inventoryLockStatusCode">The inventory lock status code.</param>
        protected virtual void AddInventoryLocking(TordeniaPickListProposal pickListProposal, TordeniaPickListProposalLine line, string inventoryLockStatusCode)
        {
            // Both arguments are validated first, so a null proposal or line stops the method
            // before any locking row is read or written.
            Validate.IsNotNull(pickListProposal, "PickListProposal");
            Validate.IsNotNull(line, "PickListProposalLine");

            if (s_log.IsDebugEnabled)
            {
                s_log.DebugFormat("Adding inventory locking for pick list proposal line with DocEntry '{0}' and LineNum '{1}'.", line.DocEntry, line.LineNum);
            }

            TordeniaItemAllConnectionsProvider itemAllConnectionsProvider = new TordeniaItemAllConnectionsProvider(Connection);
            TordeniaItemInfo item = itemAllConnectionsProvider.GetCachedItemInfo(line.ItemCode);
            // Items flagged AddNonInventoryItemOnPickList get no locking at all; the method
            // returns before any locking provider is created.
            if (item.AddNonInventoryItemOnPickList)
            {
                return;
            }
            TordeniaInventoryLockingDetailProvider lockingProvider = new TordeniaInventoryLockingDetailProvider(Connection);
            TordeniaTempInventoryLockingProvider tempProvider = new TordeniaTempInventoryLockingProvider(Connection);
            // The Tordenia warehouse code comes from the proposal's destination storage location
            // and stays null when no warehouse info is found. It is stamped on the new locking
            // detail and on the extra temp locking.
            string tordeniaWhsCode = null;
            TordeniaOseProvider oseProvider = new TordeniaOseProvider(Connection);
            TordeniaOseWarehouseInfo warehouseInfo = oseProvider.GetTordeniaWarehouseInfo(pickListProposal.DestinationStorageLocation);
            if (warehouseInfo != null)
            {
                tordeniaWhsCode = warehouseInfo.TordeniaWarehouseCode;
            }

            // Existing locking details for this item, customer, base document line and
            // transactional key are used up first, in the order returned. The line quantity is
            // converted to base units; for example, 3 with QuantityPerUom 12 gives 36 to cover.
            CollectionWithDispose<TordeniaInventoryLockingDetail> incomingInventoryLockingDetails = lockingProvider.GetInventoryLockingDetailsByCustomerOrOrderOrBase(line.ItemCode, pickListProposal.CardCode, line.BaseType, line.BaseEntry.Value, line.BaseLine, line.ItemTransactionalInfoKey, true);
            double quantity = line.Quantity * line.QuantityPerUom;
            if (incomingInventoryLockingDetails != null)
            {
                foreach (TordeniaInventoryLockingDetail incomingInventoryLockingDetail in incomingInventoryLockingDetails)
                {
                    // Each detail takes as much as still remains, rounded to the item's decimals.
                    // Example: 10 needed against details of 6 and 8. The first takes 6, leaving 4;
                    // the second takes 4, leaving 0, and the loop then stops.
                    double lockQuantity = FormattingHelper.RoundSAPDecimal(Math.Min(quantity, incomingInventoryLockingDetail.Quantity), item.UomDecimals);
                    quantity -= lockQuantity;

                    // Details at ItemQuality level still reduce the remaining quantity, but they
                    // are neither moved nor changed.
                    if (incomingInventoryLockingDetail.InventoryLockingLevel != TordeniaInventoryLockingLevel.ItemQuality)
                    {
                        // A fully used detail is moved. A temp locking copy is recorded as held by
                        // this proposal line (type TORDENIA_PLPH, entry and line number), and then
                        // the detail itself is deleted. In the example, the 6-unit detail is
                        // handled this way.
                        if (lockQuantity >= incomingInventoryLockingDetail.Quantity)
                        {
                            using (TordeniaTempInventoryLocking tempInventoryLocking = tempProvider.GetNewBO())
                            {
                                tempProvider.CopyFromInventoryLockingDetail(tempInventoryLocking, incomingInventoryLockingDetail);
                                tempInventoryLocking.LockedByType = "TORDENIA_PLPH";
                                tempInventoryLocking.LockedByEntry = pickListProposal.DocEntry.Value;
                                tempInventoryLocking.LockedByLine = line.LineNum.Value;
                                tempProvider.AddBO(tempInventoryLocking);
                            }
                            lockingProvider.DeleteBO(incomingInventoryLockingDetail);
                        }
                        else
                        {
                            // A partly used detail keeps the remainder (8 - 4 = 4 in the example)
                            // and gets its Uom2 weight recomputed. The temp copy is taken after
                            // this reduction, so its Quantity and QuantityUom2 are then
                            // overwritten with the consumed 4 before the detail is saved.
                            incomingInventoryLockingDetail.Quantity = FormattingHelper.RoundSAPDecimal(incomingInventoryLockingDetail.Quantity - lockQuantity, item.UomDecimals);
                            incomingInventoryLockingDetail.QuantityUom2 = TordeniaItemAllConnectionsProvider.CalculateWeightFromPieces(incomingInventoryLockingDetail.Quantity, item);
                            using (TordeniaTempInventoryLocking tempInventoryLocking = tempProvider.GetNewBO())
                            {
                                tempProvider.CopyFromInventoryLockingDetail(tempInventoryLocking, incomingInventoryLockingDetail);
                                tempInventoryLocking.LockedByType = "TORDENIA_PLPH";
                                tempInventoryLocking.LockedByEntry = pickListProposal.DocEntry.Value;
                                tempInventoryLocking.LockedByLine = line.LineNum.Value;
                                tempInventoryLocking.Quantity = (lockQuantity);
                                tempInventoryLocking.QuantityUom2 = TordeniaItemAllConnectionsProvider.CalculateWeightFromPieces(tempInventoryLocking.Quantity, item);
                                tempProvider.AddBO(tempInventoryLocking);
                            }
                            lockingProvider.UpdateBO(incomingInventoryLockingDetail, false, false);
                        }
                    }
                    // Stops as soon as the full line quantity is covered; any details after that
                    // point are left untouched.
                    if (quantity <= 0)
                    {
                        break;
                    }
                }
            }
            // Every line that gets this far receives its own locking detail for the full line
            // quantity in base units, whether or not the incoming details covered it. Its base is
            // the proposal line itself, which is how DeleteInventoryLocking and CloseLine find it
            // later.
            using (TordeniaInventoryLockingDetail inventoryLockingDetail = lockingProvider.GetNewBO())
            {
                inventoryLockingDetail.BaseType = pickListProposal.ObjType;
                inventoryLockingDetail.BaseEntry = pickListProposal.DocEntry.Value;
                inventoryLockingDetail.BaseLine = line.LineNum.Value;
                inventoryLockingDetail.ItemTransactionalInfoKey = line.ItemTransactionalInfoKey;
                inventoryLockingDetail.ItemCode = line.ItemCode;
                inventoryLockingDetail.LogisticUnitIdentKey = line.LogisticUnitIdentKey;
                inventoryLockingDetail.Quantity = FormattingHelper.RoundSAPDecimal(line.Quantity * line.QuantityPerUom, item.UomDecimals);
                inventoryLockingDetail.QualityStatusCode = line.QualityStatusCode;
                inventoryLockingDetail.InventoryLockingLevel = line.InventoryLockingLevel;
                inventoryLockingDetail.InventoryLockStatusCode = inventoryLockStatusCode;
                inventoryLockingDetail.QuantityUom2 = line.QuantityUom2;
                inventoryLockingDetail.Uom2 = line.Uom2;
                inventoryLockingDetail.TordeniaWhsCode = tordeniaWhsCode;
                lockingProvider.AddBO(inventoryLockingDetail);
            }

            //Add temp locking.
            if (line.QuantityForTempLock != null)
            {
                // A QuantityForTempLock value adds one more temp locking at ItemQuality level,
                // with no base document and the customer taken from the header. Its quantity is
                // used as given, with no rounding or unit conversion.
                using (TordeniaTempInventoryLocking tempInventoryLocking = tempProvider.GetNewBO())
                {
                    tempInventoryLocking.LockedByType = "TORDENIA_PLPH";
                    tempInventoryLocking.LockedByEntry = pickListProposal.DocEntry.Value;
                    tempInventoryLocking.LockedByLine = line.LineNum.Value;
                    tempInventoryLocking.BaseType = null;
                    tempInventoryLocking.BaseEntry = 0;
                    tempInventoryLocking.BaseLine = 0;
                    tempInventoryLocking.ItemTransactionalInfoKey = null;
                    tempInventoryLocking.ItemCode = line.ItemCode;
                    tempInventoryLocking.LogisticUnitIdentKey = line.LogisticUnitIdentKey;
                    tempInventoryLocking.Quantity = line.QuantityForTempLock.Value;
                    tempInventoryLocking.QualityStatusCode = line.QualityStatusCode;
                    tempInventoryLocking.InventoryLockingLevel = TordeniaInventoryLockingLevel.ItemQuality;
                    tempInventoryLocking.InventoryLockStatusCode = inventoryLockStatusCode;
                    tempInventoryLocking.CardCode = pickListProposal.CardCode;
                    tempInventoryLocking.CardName = pickListProposal.CardName;
                    tempInventoryLocking.QuantityUom2 = line.QuantityUom2;
                    tempInventoryLocking.Uom2 = line.Uom2;
                    tempInventoryLocking.TordeniaWhsCode = tordeniaWhsCode;
                    tempProvider.AddBO(tempInventoryLocking);
                }
            }
        }

        /// <summary>
        /// Reverses AddLine in the opposite order. The base line lock is released and the line's
        /// locking details are deleted before the base removes the line.
        /// </summary>
        protected override void DeleteLine(TordeniaBusinessObjectLine line)
        {
            TordeniaPickListProposalLine proposalLine = line as TordeniaPickListProposalLine;

            if (proposalLine?.BaseType != null)
            {
                if (SboHelperBase.IsSameObjectType(SboObjectType.rSalesOrder, proposalLine.BaseType)
                    || SboHelperBase.IsSameObjectType(SboObjectType.rInvoice, proposalLine.BaseType)
                    || SboHelperBase.IsSameObjectType(SboObjectType.rStockTransfer, proposalLine.BaseType)
                    || SboHelperBase.IsSameObjectType(SboObjectType.rStockTransferDraft, proposalLine.BaseType))
                {
                    TordeniaDocumentLineLockProvider documentLineLockProvider = new TordeniaDocumentLineLockProvider(Connection);
                    documentLineLockProvider.UnlockQuantitySalesOrderLineByPickListProposalLine(proposalLine);
                }
            }

            if (proposalLine != null)
            {
                //Delete quanitty locked.
                DeleteInventoryLocking(proposalLine);
            }

            base.DeleteLine(line);
        }

        /// <summary>
        /// Deletes every locking detail based on this proposal type, DocEntry and LineNum, inside
        /// its own transaction scope; DocEntry must have a value. Temp lockings recorded by
        /// AddInventoryLocking are not touched by this method.
        /// </summary>
        protected virtual void DeleteInventoryLocking(TordeniaPickListProposalLine line)
        {
            Validate.IsNotNull(line, "PickListProposalLine");

            using (TransactionScope transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                TordeniaInventoryLockingDetailProvider lockingProvider = new TordeniaInventoryLockingDetailProvider(Connection);

                foreach (TordeniaInventoryLockingDetail incomingInventoryLockingDetail in lockingProvider.GetInventoryLockingDetailsByBase(SboAttributeHelper.GetObjectType(typeof(TordeniaPickListProposal)), line.DocEntry.Value, line.LineNum, true))
                {
                    lockingProvider.DeleteBO(incomingInventoryLockingDetail);
                }

                transaction.Complete();
            }
        }

        /// <summary>
        /// Adds the business object.
        /// </summary>
        /// <param name="bo">The business object.</param>
        /// <returns>The value of the unique field in the SBO database table.</returns>
        public override string AddBO(TordeniaPickListProposal bo)
        {
            // Header stock statuses are computed from the lines before the insert, so the stored
            // header agrees with its lines.
            string docEntry;
            using (TransactionScope transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                SetStockStatuses(bo);
                // Item caching is switched on through a static call for the duration of the
                // insert. The finally block switches it off even when base.AddBO throws, so later
                // operations do not keep using the cache.
                try
                {
                    //Optimization to cache Itri on AddBO during doc upload
                    TordeniaInventoryLockingDetailProvider.SetCachingItri(true);

                    docEntry = base.AddBO(bo);
                }
                finally
                {
                    TordeniaInventoryLockingDetailProvider.SetCachingItri(false);
                }

                // The Add notification runs after the insert and before the serial links are
                // written, inside the same scope.
                base.RunTransactionNotification(bo, SboTransactionType.Add);

                TordeniaSerialNumberLinkToDocumentProvider linkProvider = new TordeniaSerialNumberLinkToDocumentProvider(Connection);

                // Serial numbers listed on the lines are linked to the saved proposal with base
                // type TORDENIA_PLPH. This relies on bo.DocEntry having a value after base.AddBO.
                // Lines with a null or empty list add no links.
                foreach (TordeniaPickListProposalLine line in bo.Lines)
                {
                    if (line.ListOfSerialNumbers != null && line.ListOfSerialNumbers.Count > 0)
                    {
                        foreach (SerialNumberInfo serialInfo in line.ListOfSerialNumbers)
                        {
                            using (TordeniaSerialNumberLinkToDocument linkObj = linkProvider.GetNewBO())
                            {
                                linkObj.BaseEntry = bo.DocEntry.Value;
                                linkObj.BaseLine = line.LineNum;
                                linkObj.BaseType = "TORDENIA_PLPH";
                                linkObj.SerialKey = serialInfo.SerialKey;
                                linkProvider.AddBO(linkObj);
                            }
                        }
                    }
                }

                // Completing the scope commits the insert, the notification and the links
                // together. An exception before this point leaves the scope uncompleted, so none
                // of them is kept.
                transaction.Complete();
            }

            return docEntry;
        }

        /// <summary>
        /// Updates the business object.
        /// </summary>
        /// <param name="bo">The business object.</param>
        /// <param name="onlyUpdateHeader">if set to <c>true</c> the document will be updated only in the TORDENIA-table.</param>
        /// <param name="baseDocumentIsClosing">if set to <c>true</c> the base document of this picklist is closing at the same time as this picklist proposal line is closing.</param>
        public override void UpdateBO(TordeniaPickListProposal bo, bool onlyUpdateHeader, bool baseDocumentIsClosing)
        {
            // Same pattern as AddBO without the serial links: statuses are recomputed, the base
            // update runs, then the Update notification fires, all in one scope.
            using (TransactionScope transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                SetStockStatuses(bo);
                base.UpdateBO(bo, onlyUpdateHeader, baseDocumentIsClosing);
                base.RunTransactionNotification(bo, SboTransactionType.Update);
                transaction.Complete();
            }
        }

        public override void DeleteBO(TordeniaPickListProposal bo)
        {
            // Lockings are reset before the base delete, and then the Delete notification fires;
            // all three steps share one scope.
            using (TransactionScope transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                CleanupLockings(bo);
                base.DeleteBO(bo);

                base.RunTransactionNotification(bo, SboTransactionType.Delete);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Only delegates to the base. AdjustQuantityOfProposalLinesForClosedPickLists calls it
        /// once a proposal has no lines left.
        /// </summary>
        public override void CloseDocument(TordeniaPickListProposal document)
        {
            base.CloseDocument(document);
        }

        /// <summary>
        /// Cleanups the lockings.
        /// </summary>
        /// <param name="document">The document.</param>
        protected void CleanupLockings(TordeniaPickListProposal document)
        {
            // Asks whether any pick list made from the proposal is still open and passes the
            // answer to ResetTempLockingToLocking, which handles the document's temp lockings.
            // DocEntry must have a value.
            TordeniaTempInventoryLockingProvider tempProvider = new TordeniaTempInventoryLockingProvider(Connection);

            string query = SboCommands.GetQueryGetTheOpenedPicklistInPicklistProposal(document.DocEntry.Value, Connection.DbCultureInfo);

            bool allPickListClosed = false;
            using (ISboRecordset resultSet = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
            {
                // allPickListClosed is true only when the opened-pick-list query returns no rows.
                allPickListClosed = resultSet.RecordCount == 0;
            }

            tempProvider.ResetTempLockingToLocking(document, allPickListClosed);
        }

        protected override void CloseLine(TordeniaPickListProposalLine line)
        {
            // The base close runs first. Then the base line lock is released for the four
            // sales-type bases, and then the line's locking details are deleted. Unlike
            // DeleteInventoryLocking, this has no scope of its own and reads LineNum.Value, so the
            // line must already be numbered.
            base.CloseLine(line);

            if (SboHelperBase.IsSameObjectType(SboObjectType.rSalesOrder, line.BaseType)
                || SboHelperBase.IsSameObjectType(SboObjectType.rInvoice, line.BaseType)
                || SboHelperBase.IsSameObjectType(SboObjectType.rStockTransfer, line.BaseType)
                || SboHelperBase.IsSameObjectType(SboObjectType.rStockTransferDraft, line.BaseType))
            {
                //Unlock quantity
                TordeniaDocumentLineLockProvider documentLineLockProvider = new TordeniaDocumentLineLockProvider(Connection);
                documentLineLockProvider.UnlockQuantitySalesOrderLineByPickListProposalLine(line);
            }

            //Delete connection for destinations
            TordeniaInventoryLockingDetailProvider lockingDetailProvider = new TordeniaInventoryLockingDetailProvider(Connection);
            foreach (TordeniaInventoryLockingDetail incomingInventoryLockingDetail in lockingDetailProvider.GetInventoryLockingDetailsByBase(SboAttributeHelper.GetObjectType(typeof(TordeniaPickListProposal)), line.DocEntry.Value, line.LineNum.Value, true))
            {
                lockingDetailProvider.DeleteBO(incomingInventoryLockingDetail);
            }
        }

        /// <summary>
        /// Consumes the pick list proposal line by pick list line when pick list is uploaded to SBO.
        /// </summary>
        /// <param name="pickListLine">The pick list line.</param>
        internal void ConsumePickListProposalLineByPickListLine(TordeniaPickListLine pickListLine)
        {
            // Called when a pick list line made from a proposal line is uploaded.
            // pickListLine.BaseEntry and BaseLine point to the proposal line and must both have
            // values.
            using (TransactionScope transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                if (s_log.IsDebugEnabled)
                {
                    s_log.DebugFormat("PickListLine with docEntry '{0}' and lineNum '{1}' is consuming '{2}' items from line of type '{3}' docEntry '{4}' and lineNum '{5}'.",
                        pickListLine.DocEntry, pickListLine.LineNum, pickListLine.Quantity, pickListLine.BaseType, pickListLine.BaseEntry, pickListLine.BaseLine);
                }

                // Loads the single proposal line that the pick list line refers to.
                TordeniaPickListProposalLine line = GetDocLineOfBO(pickListLine.BaseEntry.Value, pickListLine.BaseLine.Value, true);

                // If the base document of the proposal is not a sales order, then we only need to set this var
                // If base document of the proposal is a salesOrder, then the real decrement will be done by the picking activity of the picklist
                if (pickListLine.Quantity <= line.Quantity && line.PickListQuantity == 0)
                {
                    // Reached only when the pick list does not exceed the line and nothing was
                    // consumed before. Example: for a line of 10, a first pick of 4 sets 4; a
                    // later pick of 3 leaves it at 4; a first pick of 12 leaves it at 0. Any value
                    // above 0 later blocks deletion in IsDeleteBOValid.
                    line.PickListQuantity = pickListLine.Quantity;
                }

                // The line's locking details are released whatever happened to PickListQuantity,
                // and then only this line is saved.
                DeleteInventoryLocking(line);
                UpdateLineOfBO(line);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Rolls one stock-status property of all lines up into a single header value. It reads the
        /// property through reflection so that the same code serves FullStockStatus and
        /// NotExpiredStockStatus. The first line seeds the result, and any mix of values gives
        /// Partially. Examples: All, All gives All; All, None gives Partially; None, None gives
        /// None; a proposal with no lines gives All.
        /// </summary>
        private static TordeniaPickListProposalStockStatus GetStockStatus(
            TordeniaPickListProposal pickListProposal, PropertyInfo lineProperty)
        {
            TordeniaPickListProposalStockStatus stockStatus = TordeniaPickListProposalStockStatus.All;
            bool first = true;

            foreach (TordeniaPickListProposalLine line in pickListProposal.Lines)
            {
                TordeniaPickListProposalStockStatus lineStatus = (TordeniaPickListProposalStockStatus)lineProperty.GetValue(line, null);

                if (first)
                {
                    stockStatus = lineStatus;
                    first = false;
                    continue;
                }

                switch (lineStatus)
                {
                    case TordeniaPickListProposalStockStatus.None:
                        if (stockStatus == TordeniaPickListProposalStockStatus.All)
                        {
                            stockStatus = TordeniaPickListProposalStockStatus.Partially;
                        }
                        break;

                    case TordeniaPickListProposalStockStatus.Partially:
                        stockStatus = TordeniaPickListProposalStockStatus.Partially;
                        break;

                    case TordeniaPickListProposalStockStatus.All:
                        if (stockStatus != TordeniaPickListProposalStockStatus.All)
                        {
                            stockStatus = TordeniaPickListProposalStockStatus.Partially;
                        }
                        break;

                    // A line status other than None, Partially or All throws, which stops the add
                    // or update that called SetStockStatuses.
                    default:
                        throw new FensanixException(string.Format("Not supported pick list proposal stock status '{0}'", line.NotExpiredStockStatus));
                }
            }

            return stockStatus;
        }

        /// <summary>
        /// Called at the start of AddBO and UpdateBO. The two property names are looked up by
        /// string, so renaming either line property would make GetProperty return null and break
        /// GetStockStatus.
        /// </summary>
        private static void SetStockStatuses(TordeniaPickListProposal pickListProposal)
        {
            Type typeOfLine = typeof(TordeniaPickListProposalLine);
            pickListProposal.FullStockStatus = GetStockStatus(pickListProposal, typeOfLine.GetProperty("FullStockStatus"));
            pickListProposal.NotExpiredStockStatus = GetStockStatus(pickListProposal, typeOfLine.GetProperty("NotExpiredStockStatus"));
        }

        /// <summary>
        /// A proposal with any line already consumed by a pick list (PickListQuantity above 0)
        /// cannot be deleted. That error is added to the errors from the base validation, and the
        /// scan stops at the first such line.
        /// </summary>
        public override Collection<FensanixError> IsDeleteBOValid(TordeniaPickListProposal bo)
        {
            Collection<FensanixError> errors = base.IsDeleteBOValid(bo);

            bool hasQuantity = false;
            foreach (TordeniaPickListProposalLine line in bo.Lines)
            {
                if(line.PickListQuantity > 0)
                {
                    hasQuantity = true;
                    break;
                }
            }
            if (hasQuantity)
            {
                errors.Add(FensanixErrors.PickListProposalAlreadyUsed(s_log, bo.DocEntry.Value));
            }
            return errors;
        }

        /// <summary>
        /// Gets the pick list proposals of route line.
        /// </summary>
        /// <param name="routeDocEntry">The doc entry of the route.</param>
        /// <param name="routeLineNum">The line num of the route line.</param>
        /// <returns>The record set with the docEntry of the route</returns>
        public ISboRecordset GetPickListProposalsOfRouteLine(int routeDocEntry, int? routeLineNum)
        {
            // The recordset is returned open; the caller owns it and has to dispose it.
            string query = SboCommands.GetQueryGetPickListProposalsOfRouteLine(routeDocEntry, routeLineNum, Connection.DbCultureInfo);
            return SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null);
        }

        /// <summary>
        /// Gets the open pick list proposals of route line.
        /// </summary>
        /// <param name="routeDocEntry">The doc entry of the route.</param>
        /// <param name="routeLineNum">The line num of the route line.</param>
        /// <returns>The record set with the docEntry of the route</returns>
        public ISboRecordset GetOpenPickListProposalsOfRouteLine(int routeDocEntry, int? routeLineNum)
        {
            // Same as GetPickListProposalsOfRouteLine, but the query keeps only open proposals.
            // The caller disposes the returned recordset.
            string query = SboCommands.GetQueryGetOpenPickListProposalsOfRouteLine(routeDocEntry, routeLineNum, Connection.DbCultureInfo);
            return SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null);
        }

        /// <summary>
        /// Gets the pick list proposal of route for customer on address.
        /// </summary>
        /// <param name="route">The route code.</param>
        /// <param name="cardCode">The code of the customer.</param>
        /// <param name="shipToCode">The shipping address.</param>
        /// <returns></returns>
        public int? GetPickListProposalOfRouteForCustomerOnAddress(int route, string cardCode, string shipToCode)
        {
            s_log.DebugFormat("Getting pick list proposal of route with code '{0}' for customer with code '{1}' at address '{2}'.", route, cardCode, shipToCode);

            // At most one proposal may match. No row gives null, one row gives its DocEntry, and
            // more rows throw a FensanixException that carries the count.
            int? pickListProposalOfRouteForCustomerOnAddress = null;

            string query = SboCommands.GetQueryGetPickListProposalOfRouteForCustomerOnAddress(route, cardCode, shipToCode, Connection.DbCultureInfo);
            using (ISboRecordset resultSet = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
            {
                int recordCount = resultSet.RecordCount;
                switch (recordCount)
                {
                    case 0:
                        s_log.DebugFormat("Pick list proposal of route with code '{0}' for customer with code '{1}' at address '{2}' does not exist.", route, cardCode, shipToCode);
                        break;
                    case 1:
                        pickListProposalOfRouteForCustomerOnAddress = (int)resultSet["DocEntry"];
                        s_log.DebugFormat("Pick list proposal of route with code '{0}' for customer with code '{1}' at address '{2}' found with entry '{3}'.", route, cardCode, shipToCode, pickListProposalOfRouteForCustomerOnAddress.Value);
                        break;
                    default:
                        s_log.DebugFormat("'{0}' Pick list proposal stops found with code '{1}' for customer with code '{2}' at address '{3}'", recordCount, route, cardCode, shipToCode);
                        throw new FensanixException(Fensanix.Foundation.Data.Sbo.FensanixErrors.MoreThanOneBusinessObjectFound(s_log, typeof(TordeniaOseGeneral).ToString(), recordCount));
                }
            }

            return pickListProposalOfRouteForCustomerOnAddress;
        }

        /// <summary>
        /// Gets the pick list proposal of for customer and ship to address.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <param name="shipToAddress">The ship to address.</param>
        /// <returns>The pick list proposals for cusomter/ship to address</returns>
        public Collection<int> GetPickListProposalForCustomerAndShipToAddress(string customer, string shipToAddress)
        {
            s_log.DebugFormat("Getting pick list proposal for customer '{0}' with ship to address '{1}'", customer, shipToAddress);

            Collection<int> pickListProposalOfRouteForCustomerOnAddress = new Collection<int>();

            // Collects every matching DocEntry in recordset order. No match gives an empty
            // collection, never null.
            string query = SboCommands.GetQueryGetPickListProposalForCustomerAndShipToAddress(customer, shipToAddress, Connection.DbCultureInfo);
            using (ISboRecordset resultSet = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
            {
                while (!resultSet.EoF)
                {
                    pickListProposalOfRouteForCustomerOnAddress.Add(resultSet.GetTypedValue<int>("DocEntry"));
                    resultSet.MoveNext();
                }
            }

            return pickListProposalOfRouteForCustomerOnAddress;
        }

        /// <summary>
        /// Gets the pick list proposals for document references.
        /// </summary>
        /// <param name="docRefs">The document references.</param>
        /// <returns>The pick list proposals.</returns>
        public Collection<int> GetPickListProposalsForDocRef(Collection<DocumentRef> docRefs, string tordeniaWarehouseCode)
        {
            s_log.Debug("Getting pick list proposal for doc refs");

            Collection<int> pickListProposalForDocRef = new Collection<int>();

            // An empty reference list returns an empty collection without building or running a
            // query. A null list throws on Count.
            if (docRefs.Count == 0)
            {
                return pickListProposalForDocRef;
            }
            
            string query = SboCommands.GetQueryGetPickListProposalsForDocRef(docRefs, tordeniaWarehouseCode, Connection.DbCultureInfo);
            using (ISboRecordset resultSet = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
            {
                while (!resultSet.EoF)
                {
                    pickListProposalForDocRef.Add((resultSet.GetTypedValue<int>("DocEntry")));
                    resultSet.MoveNext();
                }
            }

            return pickListProposalForDocRef;
        }

        /// <summary>
        /// Generates the pick list proposals for given sales orders.
        /// </summary>
        /// <param name="salesOrderDocEntries">The sales documents.</param>
        /// <param name="warehouse">The Warehouse.</param>
        /// <param name="progress">The progress event handler.</param>
        /// <param name="overruleParameters">The overrule parameters.</param>
        /// <returns>
        /// The new generated picking lists.
        /// </returns>
        public Collection<int> GeneratePickListProposalsForSalesOrders(Collection<DocumentRef> salesOrderDocEntries, string warehouse, ProgressChangedEventHandler progress, IDictionary<string, TordeniaParameterValue> overruleParameters, string loadingDock)
        {
            // Convenience overload that discards the list of sales documents in error. The
            // loadingDock argument moves to a different position when forwarded.
            Collection<DocumentRef> notUsed;
            return GeneratePickListProposalsForSalesOrders(salesOrderDocEntries, warehouse, loadingDock, progress, overruleParameters, out notUsed);
        }

        /// <summary>
        /// Generates the pick list proposals for given sales orders.
        /// </summary>
        /// <param name="salesOrderDocEntries">The sales documents.</param>
        /// <param name="warehouse">The Warehouse.</param>
        /// <param name="progress">The progress event handler.</param>
        /// <param name="overruleParameters">The overrule parameters.</param>
        /// <param name="salesDocumentsInError">The sales documents in error.</param>
        /// <returns>
        /// The new generated picking lists.
        /// </returns>
        public Collection<int> GeneratePickListProposalsForSalesOrders(Collection<DocumentRef> salesOrderDocEntries, string warehouse, string loadingDock, ProgressChangedEventHandler progress, IDictionary<string, TordeniaParameterValue> overruleParameters, out Collection<DocumentRef> salesDocumentsInError)
        {
            // Forwards with salesOrderDocLines set to null, which the main overload treats the
            // same way as an empty line list.
            salesDocumentsInError = null;
            return GeneratePickListProposalsForSalesOrders(salesOrderDocEntries, null, warehouse, loadingDock, progress, overruleParameters, out salesDocumentsInError);
        }

        /// <summary>
        /// Generates the pick list proposals for given sales orders.
        /// </summary>
        /// <param name="salesOrderDocEntries">The sales documents.</param>
        /// <param name="salesOrderDocLines">The sales document lines.</param>
        /// <param name="warehouse">The Warehouse.</param>
        /// <param name="progress">The progress event handler.</param>
        /// <param name="overruleParameters">The overrule parameters.</param>
        /// <returns>
        /// The new generated picking lists.
        /// </returns>
        public Collection<int> GeneratePickListProposalsForSalesOrders(Collection<DocumentRef> salesOrderDocEntries, List<DocumentLineRef> salesOrderDocLines, string warehouse, string loadingDock, ProgressChangedEventHandler progress, IDictionary<string, TordeniaParameterValue> overruleParameters, out Collection<DocumentRef> salesDocumentsInError)
        {
            // Returns null when no generator type can be resolved or no PLPGEN parameters are
            // found, and salesDocumentsInError then stays null as well.
            salesDocumentsInError = null;
            Collection<int> result = null;

            IPickListProposalGenerator generator = GetPickListProposalGenerator();
            IDictionary<string, TordeniaParameterValue> parameters = GetParametersProposalGenerator();

            if (generator != null && parameters != null)
            {
                //Overrule paramteres
                if (overruleParameters != null)
                {
                    // Overrides are applied to a deep copy, so the dictionary returned by
                    // GetParametersProposalGenerator is not changed. Each key in
                    // overruleParameters replaces or adds that parameter.
                    IDictionary<string, TordeniaParameterValue> workingParams = RuntimeHelper.DeepCopy(parameters);
                    foreach (KeyValuePair<string, TordeniaParameterValue> pair in overruleParameters)
                    {
                        workingParams[pair.Key] = pair.Value;
                    }

                    parameters = workingParams;
                }

                // Each call builds a new generator instance, so the progress handler is attached
                // to this instance only.
                if (progress != null)
                {
                    generator.ProgressChanged += progress;
                }

                // A null or empty line list is passed to the generator as null.
                if (salesOrderDocLines != null && salesOrderDocLines.Count > 0)
                {
                    result = generator.GeneratePickListProposalsForSalesDocs(parameters, salesOrderDocEntries, salesOrderDocLines, warehouse, loadingDock, out salesDocumentsInError);
                }
                else
                {
                    result = generator.GeneratePickListProposalsForSalesDocs(parameters, salesOrderDocEntries, null, warehouse, loadingDock, out salesDocumentsInError);
                }
            }

            return result;
        }

        /// <summary>
        /// Generates the pick list proposals for specific warehouse transfer requests.
        /// </summary>
        /// <param name="whsTransferRequests">The warehouse transfer request docEntries.</param>
        /// <param name="warehouse">The warehouse.</param>
        /// <param name="progress">The progress event handler.</param>
        /// <param name="overruleParameters">The overrule parameters.</param>
        /// <returns></returns>
        public Collection<int> GeneratePickListProposalsForWarehouseTransferRequests(Collection<DocumentRef> whsTransferRequests, string warehouse, string loadingDock, ProgressChangedEventHandler progress, IDictionary<string, TordeniaParameterValue> overruleParameters)
        {
            // Overload without a line filter; it passes null for the request lines.
            return GeneratePickListProposalsForWarehouseTransferRequests(whsTransferRequests, null, warehouse, loadingDock, progress, overruleParameters);
        }

        /// <summary>
        /// Generates the pick list proposals for specific warehouse transfer requests.
        /// </summary>
        /// <param name="whsTransferRequests">The warehouse transfer request docEntries.</param>
        /// <param name="warehouse">The warehouse.</param>
        /// <param name="progress">The progress event handler.</param>
        /// <param name="overruleParameters">The overrule parameters.</param>
        /// <returns></returns>
        public Collection<int> GeneratePickListProposalsForWarehouseTransferRequests(Collection<DocumentRef> whsTransferRequests, List<DocumentLineRef> whsTransferRequestLines, string warehouse, string loadingDock, ProgressChangedEventHandler progress, IDictionary<string, TordeniaParameterValue> overruleParameters)
        {
            // Same flow as the sales-order method: resolve the generator and parameters, apply
            // overrides to a copy, attach progress, then delegate. It returns null when either is
            // missing. Unlike that method, whsTransferRequestLines is passed through as given,
            // whether empty or not.
            Collection<int> result = null;

            IPickListProposalGenerator generator = GetPickListProposalGenerator();
            IDictionary<string, TordeniaParameterValue> parameters = GetParametersProposalGenerator();

            if (generator != null && parameters != null)
            {
                //Overrule paramteres
                if (overruleParameters != null)
                {
                    IDictionary<string, TordeniaParameterValue> workingParams = RuntimeHelper.DeepCopy(parameters);
                    foreach (KeyValuePair<string, TordeniaParameterValue> pair in overruleParameters)
                    {
                        workingParams[pair.Key] = pair.Value;
                    }

                    parameters = workingParams;
                }

                if (progress != null)
                {
                    generator.ProgressChanged += progress;
                }
                result = generator.GeneratePickListProposalsForWarehouseTransferRequests(parameters, whsTransferRequests, whsTransferRequestLines, warehouse, loadingDock);
            }

            return result;
        }

        /// <summary>
        /// Generates the pick list proposals for given production orders.
        /// </summary>
        /// <param name="productionOrders">The production orders.</param>
        /// <param name="warehouse">The Warehouse.</param>
        /// <param name="progress">The progress event handler.</param>
        /// <param name="overruleParameters">The overrule parameters.</param>
        /// <returns>
        /// The new generated picking lists.
        /// </returns>
        public Collection<int> GeneratePickListProposalsForProduction(Collection<DocumentRef> productionOrders, string warehouse, string productionLine, ProgressChangedEventHandler progress, IDictionary<string, TordeniaParameterValue> overruleParameters)
        {
            // Same pattern for production orders. The production line is passed to the generator,
            // and null is returned when the generator or the parameters are missing.
            Collection<int> result = null;

            IPickListProposalGenerator generator = GetPickListProposalGenerator();
            IDictionary<string, TordeniaParameterValue> parameters = GetParametersProposalGenerator();

            if (generator != null && parameters != null)
            {
                //Overrule paramteres
                if (overruleParameters != null)
                {
                    IDictionary<string, TordeniaParameterValue> workingParams = RuntimeHelper.DeepCopy(parameters);
                    foreach (KeyValuePair<string, TordeniaParameterValue> pair in overruleParameters)
                    {
                        workingParams[pair.Key] = pair.Value;
                    }

                    parameters = workingParams;
                }

                if (progress != null)
                {
                    generator.ProgressChanged += progress;
                }

                result = generator.GeneratePickListProposalsForProductionOrders(parameters, productionOrders, warehouse, productionLine);
            }

            return result;
        }

        /// <summary>
        /// Generates the inventory tranfer request for given production orders.
        /// </summary>
        /// <param name="productionOrders">The production orders.</param>
        /// <param name="warehouse">The Warehouse.</param>
        /// <param name="progress">The progress event handler.</param>
        /// <param name="overruleParameters">The overrule parameters.</param>
        /// <returns>The new generated picking lists.</returns>
        public Collection<int> GenerateInventoryTransferRequestForProductionOrders(Collection<DocumentRef> productionOrders, string warehouse, string productionLine, ProgressChangedEventHandler progress, IDictionary<string, TordeniaParameterValue> overruleParameters)
        {
            // Unlike the other generate methods, this starts with an empty collection, so callers
            // get an empty result rather than null when no generator or parameters exist.
            Collection<int> result = new Collection<int>();
            IPickListProposalGenerator generator = GetPickListProposalGenerator();
            IDictionary<string, TordeniaParameterValue> parameters = GetParametersProposalGenerator();

            if (generator != null && parameters != null)
            {
                //Overrule paramteres
                if (overruleParameters != null)
                {
                    IDictionary<string, TordeniaParameterValue> workingParams = RuntimeHelper.DeepCopy(parameters);
                    foreach (KeyValuePair<string, TordeniaParameterValue> pair in overruleParameters)
                    {
                        workingParams[pair.Key] = pair.Value;
                    }

                    parameters = workingParams;
                }

                if (progress != null)
                {
                    generator.ProgressChanged += progress;
                }
                result = generator.GenerateInventoryTransferRequestForProductionOrders(parameters, productionOrders, warehouse, productionLine);
            }

            return result;
        }

        /// <summary>
        /// Used by every generate method, by GetBaseDocumentOrderBy and by both Show methods. A new
        /// parameter provider is created on each call, so this class caches nothing here.
        /// </summary>
        public TordeniaDictionary<string, TordeniaParameterValue> GetParametersProposalGenerator()
        {
            TordeniaParameterValueProvider parameterValueProvider = new TordeniaParameterValueProvider(Connection);
            // This reads the parameter values of the PLPGEN property. The meaning of the four
            // flags is set by TordeniaParameterValueProvider.
            return parameterValueProvider.GetParameterValuesAsDictionary("PLPGEN", true, true, true, true);
        }

        /// <summary>
        /// Resolves the generator type with a double-checked lock. The PLPGEN property names an
        /// extension whose Type string is resolved to a .NET type. Only the type is cached; each
        /// call creates a fresh instance and gives it this provider's Connection. The type must
        /// implement IPickListProposalGenerator and have a public parameterless constructor. When
        /// the extension or type is missing, an error is logged, the field stays null, and null is
        /// returned.
        /// </summary>
        protected IPickListProposalGenerator GetPickListProposalGenerator()
        {
            if (s_pickListProposalGeneratorType == null)
            {
                lock (this)
                {
                    if (s_pickListProposalGeneratorType == null)
                    {
                        TordeniaPropertyProvider propertyProvider = new TordeniaPropertyProvider(Connection);
                        TordeniaProperty property = propertyProvider.GetBO("PLPGEN");

                        TordeniaExtensionProvider extensionProvider = new TordeniaExtensionProvider(Connection);

                        using (TordeniaExtension extension = extensionProvider.GetBO(property.ExtensionCode))
                        {
                            if (extension != null)
                            {
                                string generatorType = extension.Type;
                                s_pickListProposalGeneratorType = TypeResolver.GetType(generatorType, false);
                                if (s_pickListProposalGeneratorType == null)
                                {
                                    s_log.ErrorFormat("GetPickListProposalGenerator - The picklist proposal generator of type '{0}' can NOT be found.", generatorType);
                                }
                            }
                            else
                            {
                                s_log.ErrorFormat("Picklist proposal generator - No picklist proposal generator is set.");
                            }
                        }
                    }
                }
            }

            if (s_pickListProposalGeneratorType != null)
            {
                IPickListProposalGenerator generator = (IPickListProposalGenerator)Activator.CreateInstance(s_pickListProposalGeneratorType);
                generator.Connection = Connection;
                return generator;
            }

            return null;
        }
        /// <summary>
        /// Replaces proposal lines whose quantity was adjusted. A list entry with the same
        /// InternalKey that differs in Quantity marks its line for replacement. So does a differing
        /// QuantityUom2, but only for lines with MinimumQuantityUom2Required and a supplied value.
        /// Each marked line is removed together with its locks, then re-added under a new line
        /// number with the adjusted quantity after free stock and ordered quantity are checked.
        /// Errors abort the whole scope.
        /// </summary>
        public void UpdateAfterQuantityAdjustment(TordeniaPickListProposal pickListProposal, string tordeniaWarehouseCode, Collection<PicklistProposalLineInfo> list)
        {
            int lineNum = 0;
            foreach (TordeniaPickListProposalLine line in pickListProposal.Lines)
            {
                lineNum = Math.Max(lineNum, line.LineNum.Value + 1);
            }

            Validate.IsNotNull(pickListProposal, "PickListProposal");

            using (TransactionScope transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                TordeniaDocumentLineLockProvider documentLineLockProvider = new TordeniaDocumentLineLockProvider(Connection);
                TordeniaTempInventoryLockingProvider tempProvider = new TordeniaTempInventoryLockingProvider(Connection);
                TordeniaInventoryLockingDetailProvider lockingProvider = new TordeniaInventoryLockingDetailProvider(Connection);
                TordeniaSerialNumberLinkToDocumentProvider linkp = new TordeniaSerialNumberLinkToDocumentProvider(Connection);
                TordeniaItemAllConnectionsProvider itemAllConnectionsProvider = new TordeniaItemAllConnectionsProvider(Connection);

                Collection<TordeniaPickListProposalLine> linesToDelete = new Collection<TordeniaPickListProposalLine>();

                // Each line is compared only with the first list entry that has the same
                // InternalKey. Lines with no matching entry stay unchanged.
                foreach (TordeniaPickListProposalLine line in pickListProposal.Lines)
                {
                    foreach (PicklistProposalLineInfo lineInfo in list)
                    {
                        if (line.InternalKey == lineInfo.InternalKey)
                        {
                            if (line.Quantity != lineInfo.Quantity || (line.MinimumQuantityUom2Required && lineInfo.QuantityUom2 != null && line.QuantityUom2 != lineInfo.QuantityUom2)) //opened pick lists are not taken into account since only the initial qty of a 'fake' pl line needs to be deleted at this moment
                            {
                                linesToDelete.Add(line);
                            }
                            break; //if lines have been found then break
                        }
                    }

                }

                // This block is skipped when no line changed, but the proposal is still saved by
                // the final UpdateBO.
                if (linesToDelete.Count > 0)
                {
                    Collection<string> updatedItemCodes = new Collection<string>();
                    foreach (TordeniaPickListProposalLine line in linesToDelete)
                    {
                        // The old line leaves Lines before any save, and its base line lock is
                        // released immediately.
                        pickListProposal.Lines.Remove(line);

                        documentLineLockProvider.UnlockQuantitySalesOrderLineByPickListProposalLine(line);

                        // Temp lockings held by the old line are turned back into locking details.
                        // This undoes the moves made in AddInventoryLocking before the temp rows
                        // are deleted by query.
                        CollectionWithDispose<TordeniaTempInventoryLocking> tempInventoryLockings = tempProvider.GetTempInventoryLockingByLockedBy(pickListProposal.ObjType, pickListProposal.DocEntry.Value, line.LineNum);
                        if (tempInventoryLockings != null)
                        {
                            foreach (TordeniaTempInventoryLocking tempInventoryLocking in tempInventoryLockings)
                            {
                                using (TordeniaInventoryLockingDetail inventoryLockingDetail = lockingProvider.GetNewBO())
                                {
                                    lockingProvider.CopyFromTempInventoryLocking(inventoryLockingDetail, tempInventoryLocking);
                                    lockingProvider.AddBO(inventoryLockingDetail);
                                }
                            }
                        }
                    }
                    // The removed lines, their locking details and their temp lockings are deleted
                    // by direct queries. Then only the header is saved, with onlyUpdateHeader set
                    // to true.
                    string query = SboCommands.GetQueryDeleteProposalLines(linesToDelete, Connection.DbCultureInfo);
                    SboRecordsetHelperCommon.RunQueryNoReturn(s_log, query, Connection);
                    query = SboCommands.GetQueryDeleteLockingFromProposalLines(pickListProposal.DocEntry.Value, linesToDelete, Connection.DbCultureInfo);
                    SboRecordsetHelperCommon.RunQueryNoReturn(s_log, query, Connection);
                    query = SboCommands.GetQueryDeleteTempLockingFromProposalLines(pickListProposal.DocEntry.Value, linesToDelete, Connection.DbCultureInfo);
                    SboRecordsetHelperCommon.RunQueryNoReturn(s_log, query, Connection);

                    UpdateBO(pickListProposal, true, false);

                    // leftQuantity holds the open quantity per base line under the key
                    // ObjType|DocEntry|LineNum; for example, a base line with 10 open is stored as
                    // 10. It is filled only for sales-order proposals, so other types skip the
                    // ordered-quantity check and the status adjustment.
                    TordeniaDictionary<string, double> leftQuantity = new TordeniaDictionary<string, double>();

                    if (pickListProposal.PickObjType == TordeniaPickObjectType.SalesOrder)
                    {
                        query = SboCommands.GetQueryGetOpenQuantityBySalesDocLines(linesToDelete, Connection.DbTool);

                        using (ISboRecordset resultSet = new TordeniaCommandProviderInternal(Connection).RunQuery(query))
                        {
                            while (!resultSet.EoF)
                            {
                                string objType = Convert.ToString(resultSet["ObjType"]);
                                int docEntry = resultSet.GetTypedValue<int>("DocEntry");
                                int docLineNum = resultSet.GetTypedValue<int>("LineNum");
                                double openQty = resultSet.GetTypedValue<double>("OpenQty");
                                leftQuantity.Add(objType + "|" + docEntry + "|" + docLineNum, openQty);
                                resultSet.MoveNext();
                            }
                        }
                    }

                    // Company info is read lazily, only when a base line becomes over-allocated,
                    // and is then reused for the rest of the loop.
                    TordeniaOseCompanyProvider oseCompanyProvider = new TordeniaOseCompanyProvider(Connection);
                    TordeniaOseCompanyInfo oseCompanyInfo = null;
                    TordeniaInventoryProvider inventoryProvider = new TordeniaInventoryProvider(Connection);
                    List<FensanixException> errors = new List<FensanixException>();
                    foreach (TordeniaPickListProposalLine line in linesToDelete)
                    {
                        TordeniaItemInfo item = itemAllConnectionsProvider.GetCachedItemInfo(line.ItemCode);
                        // When a second replaced line for the same item code is reached, the
                        // proposal is fully saved first and the set starts again. This stores the
                        // new line for that item added earlier in the loop before the next one is
                        // built.
                        if (updatedItemCodes.Contains(line.ItemCode))
                        {
                            UpdateBO(pickListProposal, false, false);
                            updatedItemCodes.Clear();
                        }
                        updatedItemCodes.Add(line.ItemCode);
                        double quantity = 0;
                        // Free stock is summed only for locked inventory items. The query matches
                        // the item, transactional key, quality status and customer, uses FEFO by
                        // pick location and the due date plus shelf life, excludes disallowed
                        // locations, ignores the line's own base document and stays within this
                        // Tordenia warehouse.
                        if (line.InventoryLockingLevel != TordeniaInventoryLockingLevel.None && item.IsInventoryItem)
                        {
                            GetFreeStockParams freeStockParams = new GetFreeStockParams()
                            {
                                ItemTransactionalInfoKey = line.ItemTransactionalInfoKey,
                                GroupingLevel = InventoryGroupingLevel.BatchNumberBestBeforeDate,
                                ItemCode = line.ItemCode,
                                CardCode = pickListProposal.CardCode,
                                DateToGetExpiredStock = pickListProposal.DueDate,
                                QualityStatusCodes = new Collection<string>() { line.QualityStatusCode },
                                AddShelfLifeToDateToGetExpiredStock = true,
                                OrderBy = FreeStockOrderBy.FEFO_PickLocation,
                                IgnoreDocEntry = line.BaseEntry,
                                IgnoreDocLine = line.BaseLine,
                                IgnoreDocType = line.BaseType,
                                ExcludeDisallowedLocations = true,
                                TordeniaWarehouseCode = tordeniaWarehouseCode
                            };

                            // A logistic unit on the line narrows the stock query to that unit and
                            // groups by LUID instead of by batch and best-before date.
                            if (line.LogisticUnitIdentKey != null)
                            {
                                freeStockParams.LogisticUnitIdentificationKey = line.LogisticUnitIdentKey;
                                freeStockParams.GroupingLevel = InventoryGroupingLevel.LUID;
                            }

                            using (TordeniaGetFreeStockBatchNumberBestBeforeDateView freeStock = inventoryProvider.GetFreeStock<TordeniaGetFreeStockBatchNumberBestBeforeDateView>(freeStockParams))
                            {
                                while (!freeStock.EoF)
                                {
                                    quantity = quantity + freeStock.Quantity;
                                    freeStock.MoveNext();
                                }
                            }
                        }

                        PicklistProposalLineInfo picklistProposalLineInfo = null;
                        foreach (PicklistProposalLineInfo picklistProposalLine in list)
                        {
                            if (picklistProposalLine.InternalKey == line.InternalKey)
                            {
                                picklistProposalLineInfo = picklistProposalLine;
                                break;
                            }
                        }

                        // Unlocked or non-inventory lines treat the requested quantity as
                        // available, so they never fail the free-stock check that follows.
                        if (line.InventoryLockingLevel == TordeniaInventoryLockingLevel.None || !item.IsInventoryItem) // na tej zasadzie fake pick listy nie beda mialy nigdy quantity != 0
                        {
                            quantity = picklistProposalLineInfo.Quantity * line.QuantityPerUom;
                        }

                        // Available stock is compared in base units. A request of 5 with
                        // QuantityPerUom 12 needs 60, so 48 free adds a NotEnoughFreeStock error.
                        if (quantity < picklistProposalLineInfo.Quantity * line.QuantityPerUom)
                        {
                            errors.Add(new FensanixException(FensanixErrors.NotEnoughFreeStock(s_log, line.ItemCode, line.ItemTransactionalInfoKey, line.QualityStatusCode)));
                        }

                        string lineConnection = line.BaseType + "|" + line.BaseEntry + "|" + line.BaseLine;

                        // Each new quantity is subtracted from its base line's open quantity.
                        // Example: open 10 and new 6 leaves 4; new 12 leaves -2, which is an error
                        // unless the company allows proposals above the ordered quantity.
                        if (leftQuantity.ContainsKey(lineConnection))
                        {
                            leftQuantity[lineConnection] -= picklistProposalLineInfo.Quantity;
                            if (leftQuantity[lineConnection] < 0)
                            {
                                if (oseCompanyInfo == null)
                                {
                                    oseCompanyInfo = oseCompanyProvider.GetCompanyInfo();
                                }
                                if (!oseCompanyInfo.AllowPickListProposalExceedOrderedQuantity)
                                {
                                    errors.Add(new FensanixException(FensanixErrors.QuantityOnProposalLineMoreThanOrderedQuantity(s_log, pickListProposal.DocEntry, line.BaseEntry, line.BaseLine)));
                                }
                            }
                        }

                        // The replacement line copies the old line's base reference, item, units,
                        // flags and statuses, and takes the adjusted quantity and the next free
                        // line number.
                        TordeniaPickListProposalLine newLine = GetNewAddedLine(pickListProposal);
                        newLine.SetLineNum(lineNum);
                        lineNum++;
                        newLine.BaseEntry = line.BaseEntry;
                        newLine.BaseLine = line.BaseLine;
                        newLine.BaseType = line.BaseType;
                        newLine.FullStockStatus = line.FullStockStatus;
                        newLine.InventoryLockingLevel = line.InventoryLockingLevel;
                        newLine.ItemCode = line.ItemCode;
                        newLine.ItemDescription = line.ItemDescription;
                        newLine.ItemTransactionalInfoKey = line.ItemTransactionalInfoKey;
                        newLine.LogisticUnitIdentKey = line.LogisticUnitIdentKey;
                        newLine.NotExpiredStockStatus = line.NotExpiredStockStatus;
                        newLine.QualityStatusCode = line.QualityStatusCode;
                        newLine.Quantity = picklistProposalLineInfo.Quantity;
                        newLine.QuantityPerUom = line.QuantityPerUom;
                        newLine.Uom = line.Uom;
                        newLine.Uom2 = line.Uom2;
                        newLine.ForceBatch = line.ForceBatch;
                        newLine.IsSampleOrder = line.IsSampleOrder;
                        newLine.MinimumQuantityUom2Required = line.MinimumQuantityUom2Required;
                        // A supplied Uom2 quantity is kept only for lines that require a minimum
                        // Uom2 quantity. Otherwise the weight is derived from the piece quantity.
                        if (newLine.MinimumQuantityUom2Required && picklistProposalLineInfo.QuantityUom2 != null)
                        {
                            newLine.QuantityUom2 = picklistProposalLineInfo.QuantityUom2;
                        }
                        else
                        {
                            newLine.QuantityUom2 = TordeniaItemAllConnectionsProvider.CalculateWeightFromPieces(newLine.Quantity, item);
                        }

                        // Serial-number links of serial-managed items are moved to the new line
                        // number. If there are more links than the new quantity in base units, an
                        // error is reported and the links are left as they are.
                        if (item.HasSerialNumber || item.HasSAPSerialNumber)
                        {
                            CollectionWithDispose<TordeniaSerialNumberLinkToDocument> serialNumberLinks = linkp.GetLinkedDocumentSerialNumberObject("TORDENIA_PLPH", line.DocEntry.Value, line.BaseLine);
                            if (serialNumberLinks.Count > 0)
                            {
                                if (Convert.ToDouble(serialNumberLinks.Count) > picklistProposalLineInfo.Quantity * line.QuantityPerUom)
                                {
                                    errors.Add(new FensanixException(FensanixErrors.LinkedSerialNumbersDoNotMatchDocumentQuantity(s_log, "TORDENIA_PLPH", line.DocEntry.Value, line.LineNum.Value)));
                                }
                                else
                                {
                                    foreach (TordeniaSerialNumberLinkToDocument linkObj in serialNumberLinks)
                                    {
                                        linkObj.BaseLine = newLine.LineNum;
                                        linkp.UpdateBO(linkObj, false, false);
                                    }
                                }
                            }
                        }
                    }

                    // Only the first collected error is thrown and the others are dropped.
                    // Throwing here skips transaction.Complete, so the scope discards every change
                    // made so far.
                    if (errors.Count > 0)
                    {
                        throw errors[0];
                    }
                    // After this save, the stock statuses of the new lines are adjusted per base
                    // line, according to what remains open on that base line.
                    UpdateBO(pickListProposal, false, false);
                    foreach (string key in leftQuantity.Keys)
                    {
                        string[] connection = key.Split(new char[] { '|' });
                        if (leftQuantity[key] > 0)//we only care about quantities of the documents that appear on the pick list proposal
                        {
                            // While quantity is still open on the base line, the last matching
                            // line is set to Partially on both statuses. This happens only if
                            // every matching line is All on both; a single match that is not All
                            // leaves them all unchanged.
                            TordeniaPickListProposalLine line = null;
                            foreach (TordeniaPickListProposalLine newLine in pickListProposal.Lines)
                            {
                                if (newLine.BaseType == connection[0] && newLine.BaseEntry.ToString() == connection[1] && newLine.BaseLine.ToString() == connection[2])
                                {
                                    if (newLine.NotExpiredStockStatus == TordeniaPickListProposalStockStatus.All && newLine.FullStockStatus == TordeniaPickListProposalStockStatus.All)
                                    {
                                        line = newLine;
                                    }
                                    else
                                    {
                                        line = null;
                                        break;
                                    }
                                    
                                }
                            }
                            if (line != null)
                            {
                                line.FullStockStatus = TordeniaPickListProposalStockStatus.Partially;
                                line.NotExpiredStockStatus = TordeniaPickListProposalStockStatus.Partially;
                            }
                        }
                        else if (leftQuantity[key] == 0)
                        {
                            // With nothing left open, every line of that base line is marked All
                            // on both statuses. A negative remainder changes no status.
                            foreach (TordeniaPickListProposalLine newLine in pickListProposal.Lines)
                            {
                                if (newLine.BaseType == connection[0] && newLine.BaseEntry.ToString() == connection[1] && newLine.BaseLine.ToString() == connection[2])
                                {
                                    newLine.FullStockStatus = TordeniaPickListProposalStockStatus.All;
                                    newLine.NotExpiredStockStatus = TordeniaPickListProposalStockStatus.All;
                                }
                            }
                        }
                    }
                }
                // Saved again on both paths, so the status changes are stored, and a call with no
                // changed lines still saves the proposal.
                UpdateBO(pickListProposal, false, false);
                transaction.Complete();
            }
        }

        public void UpdateRouteLine(int docEntry, int? routeDocEntry, int? routeLineNum, string locationCode)
        {
            // Sets the route line and location on the proposal, then the route of its pick lists.
            // Both queries share one scope, so they commit or roll back together.
            using (TransactionScope transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                string query = SboCommands.GetQueryUpdateRouteLineOfPickListProposal(docEntry, routeDocEntry, routeLineNum, locationCode, Connection.DbCultureInfo);
                SboRecordsetHelperCommon.RunQueryNoReturn(s_log, query, Connection);

                //Update Route Lines on Pick List Proposal
                query = SboCommands.GetQueryUpdateRouteOfPickListsOnProposal(docEntry, routeDocEntry, Connection.DbCultureInfo);
                SboRecordsetHelperCommon.RunQueryNoReturn(s_log, query, Connection);

                transaction.Complete();
            }
        }

        public void CopyPickListProposal(TordeniaPickListProposal source, TordeniaPickListProposal destination)
        {
            // Copies only the customer, destination, dates, remarks, route and ship-to fields. The
            // destination's DocEntry, status and other header fields stay as they were. Each
            // source line is then copied and added.
            destination.CardCode = source.CardCode;
            destination.CardName = source.CardName;
            destination.DestinationStorageLocation = source.DestinationStorageLocation;
            destination.DueDate = source.DueDate;
            destination.PickPackRemarks = source.PickPackRemarks;
            destination.Remarks = source.Remarks;
            destination.RouteLineDocEntry = source.RouteLineDocEntry;
            destination.RouteLineLineNum = source.RouteLineLineNum;
            destination.ShipToAddress = source.ShipToAddress;
            destination.ShipToCode = source.ShipToCode;

            foreach (TordeniaPickListProposalLine line in source.Lines)
            {
                CopyPickListProposalLine(line, destination, true);
            }
        }

        public TordeniaPickListProposalLine CopyPickListProposalLine(TordeniaPickListProposalLine sourceLine, TordeniaPickListProposal destination, bool addToBO)
        {
            // The new line gets no automatic line number. With addToBO it is added through
            // base.AddLine, not this class's override, so no base line lock or inventory locking
            // is created. Its fields are filled after the add, on the same object.
            TordeniaPickListProposalLine newLine = GetNewLine(destination, false);
            if (addToBO)
            {
                base.AddLine(destination, newLine);
            }

            newLine.BaseEntry = sourceLine.BaseEntry;
            newLine.BaseLine = sourceLine.BaseLine;
            newLine.BaseType = sourceLine.BaseType;
            newLine.InventoryLockingLevel = sourceLine.InventoryLockingLevel;
            newLine.ItemCode = sourceLine.ItemCode;
            newLine.ItemDescription = sourceLine.ItemDescription;
            newLine.ItemTransactionalInfoKey = sourceLine.ItemTransactionalInfoKey;
            newLine.LogisticUnitIdentKey = sourceLine.LogisticUnitIdentKey;
            // PickListQuantity is reset so that the copy counts as not yet consumed and
            // IsDeleteBOValid allows deleting it.
            newLine.PickListQuantity = 0;
            newLine.QualityStatusCode = sourceLine.QualityStatusCode;
            newLine.Quantity = sourceLine.Quantity;
            newLine.QuantityPerUom = sourceLine.QuantityPerUom;
            newLine.QuantityUom2 = sourceLine.QuantityUom2;
            newLine.Uom = sourceLine.Uom;
            newLine.Uom2 = sourceLine.Uom2;
            newLine.FullStockStatus = sourceLine.FullStockStatus;
            newLine.NotExpiredStockStatus = sourceLine.NotExpiredStockStatus;
            newLine.ForceBatch = sourceLine.ForceBatch;

            return newLine;
        }

        public void AdjustQuantityOfProposalLinesForClosedPickLists(int docEntry, Collection<TordeniaPickListLine> pickListLines)
        {
            // Applies closed pick lists to a proposal. Each line referenced by a pick list line
            // (its BaseEntry and BaseLine) is either reduced or closed. Example: for a proposal
            // line of 10, a pick list of 4 sets Quantity and OpenQuantity to 6 and, for sales-type
            // bases with a lock, lowers the base line lock by 4. A pick list of 10 closes the line
            // instead.
            using (TransactionScope transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                TordeniaDocumentLineLockProvider documentLineLockProvider = new TordeniaDocumentLineLockProvider(Connection);
                Collection<TordeniaPickListProposalLine> lineToClose = new Collection<TordeniaPickListProposalLine>();

                // A missing proposal is skipped without error, and the scope still completes.
                using (TordeniaPickListProposal tempObject = GetBO(docEntry))
                {
                    if (tempObject != null)
                    {
                        foreach (TordeniaPickListProposalLine lineObject in tempObject.Lines)
                        {
                            foreach (TordeniaPickListLine pickListLine in pickListLines)
                            {
                                if (pickListLine.BaseLine == lineObject.LineNum && pickListLine.BaseEntry == lineObject.DocEntry)
                                {
                                    if (pickListLine.Quantity != lineObject.Quantity)
                                    {
                                        lineObject.Quantity -= pickListLine.Quantity;
                                        lineObject.OpenQuantity -= pickListLine.Quantity;
                                        // Uom2 quantities are reduced only when both the proposal
                                        // line and the pick list line have one.
                                        if (lineObject.QuantityUom2 != null && pickListLine.QuantityUom2 != null)
                                        {
                                            lineObject.QuantityUom2 = lineObject.QuantityUom2 - pickListLine.QuantityUom2;
                                        }
                                        //feature drop! refund of the stock for picklists not preconsumed - i.e. when the stock is prereserved by a proposal
                                        //and the baseline was changed and closed the prereserved quantity should be refunded to the new baseline
                                        if (lineObject.BaseType != null
                                            && (SboHelperBase.IsSameObjectType(SboObjectType.rSalesOrder, lineObject.BaseType)
                                            || SboHelperBase.IsSameObjectType(SboObjectType.rInvoice, lineObject.BaseType)
                                            || SboHelperBase.IsSameObjectType(SboObjectType.rStockTransferDraft, lineObject.BaseType)
                                            || SboHelperBase.IsSameObjectType(SboObjectType.rStockTransfer, lineObject.BaseType)))
                                        {
                                            TordeniaDocumentLineLock documentLineLock = null;
                                            using (documentLineLock = documentLineLockProvider.GetDocumentLineLockByDocument(lineObject.BaseType,
                                                lineObject.BaseEntry.Value, lineObject.BaseLine.Value, lineObject.ItemTransactionalInfoKey))
                                            {
                                                // When no document line lock exists, nothing is
                                                // given back to the base line.
                                                if (documentLineLock != null)
                                                {
                                                    documentLineLock.LockedQuantity -= pickListLine.Quantity;
                                                    if (documentLineLock.LockedQuantityUom2 != null && pickListLine.QuantityUom2 != null)
                                                    {
                                                        documentLineLock.LockedQuantityUom2 = documentLineLock.LockedQuantityUom2 - pickListLine.QuantityUom2;
                                                    }
                                                    documentLineLockProvider.UpdateBO(documentLineLock, false, false);
                                                }
                                            }
                                            // Both branches break after a reduction, so a reduced
                                            // line is never added to lineToClose.
                                            break;
                                        }
                                        else
                                            break; //if the baseType is not another SD doc, then no need to try and add locking for this doc
                                    }
                                    // Reached only when the pick list quantity equals the line
                                    // quantity.
                                    lineToClose.Add(lineObject);
                                    break;
                                }
                            }

                        }
                        // Lines are closed after the scan, through this class's CloseLine, which
                        // also releases the base line lock and the locking details.
                        foreach (TordeniaPickListProposalLine line in lineToClose)
                        {
                            CloseLine(line);
                        }

                        UpdateBO(tempObject, false, false);

                        // The whole document is closed only when it holds no lines after the
                        // update.
                        if (tempObject.Lines.Count == 0)
                        {
                            CloseDocument(tempObject);
                        }
                    }
                }
                transaction.Complete();
            }
        }

        public static TordeniaPickListProposal Clone(TordeniaPickListProposal src)
        {
            // Builds a detached copy from business-object metadata: the SBO fields plus every
            // header and line property that maps to a column. Properties without a
            // ColumnDefinition keep their defaults, and reference-type values are shared with the
            // source rather than duplicated. No provider or connection is involved.
            BusinessObjectInfo appMenuInfo = BusinessObjectsInfo.Instance[typeof(TordeniaPickListProposal)];
            BusinessObjectInfo appMenuAppObjectInfo = BusinessObjectsInfo.Instance[typeof(TordeniaPickListProposalLine)];

            TordeniaPickListProposal dest = new TordeniaPickListProposal();
            dest.CopySboBusinesObjectFields(src);

            foreach (BusinessObjectPropertyInfo propInfo in appMenuInfo.Properties)
            {
                if (propInfo.ColumnDefinition != null)
                {
                    object value = propInfo.PropertyInfo.GetValue(src, null);
                    propInfo.PropertyInfo.SetValue(dest, value, null);
                }
            }

            foreach (TordeniaPickListProposalLine item in src.Lines)
            {
                TordeniaPickListProposalLine newLine = new TordeniaPickListProposalLine();

                foreach (BusinessObjectPropertyInfo propInfo in appMenuAppObjectInfo.Properties)
                {
                    if (propInfo.ColumnDefinition != null)
                    {
                        object value = propInfo.PropertyInfo.GetValue(item, null);
                        propInfo.PropertyInfo.SetValue(newLine, value, null);
                    }
                }

                dest.Lines.Add(newLine);
            }

            return dest;
        }

        /// <summary>
        /// Gets the base document order.
        /// </summary>
        /// <returns></returns>
        public BaseDocumentOrderBy GetBaseDocumentOrderBy()
        {
            // Reads PBD-ORDB from the generator parameters and converts it, with DocDueDate as the
            // fallback for the converter. When no parameters are returned, DocDueDate is used
            // directly.
            IDictionary<string, TordeniaParameterValue> generatorParameter = GetParametersProposalGenerator();

            if (generatorParameter != null)
            {
                //Get the order by parameter setting with default set to Oldest baseDocument on top
                return TordeniaBaseDocumentOrderByConvertor.GetBaseDocumentOrderByParam(
                    TordeniaParameterValueProvider.GetParameterValue<string>(generatorParameter,
                        "PBD-ORDB",
                        "DocDueDate"),
                    BaseDocumentOrderBy.DocDueDate);

            }

            return BaseDocumentOrderBy.DocDueDate;
        }

        /// <summary>
        /// Determines whether [show proposals with pick lists].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [show proposals with pick lists]; otherwise, <c>false</c>.
        /// </returns>
        public bool ShowProposalsWithPickLists()
        {
            // True only when a generator can be resolved, parameters exist and PPG-SPWP is set;
            // otherwise false. A generator instance is created just to check that one resolves.
            IPickListProposalGenerator generator = GetPickListProposalGenerator();
            TordeniaDictionary<string, TordeniaParameterValue> parameters = GetParametersProposalGenerator();
            return (generator != null && parameters != null && TordeniaParameterValueProvider.GetParameterValue(parameters, "PPG-SPWP", false));
        }

        /// <summary>
        /// Determines whether [show proposals info screen].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [show proposals info screen]; otherwise, <c>false</c>.
        /// </returns>
        public bool ShowProposalsInfoScreen()
        {
            // The opposite default to ShowProposalsWithPickLists: a missing generator or missing
            // parameters gives true. Otherwise PPG-SPIS decides, and it defaults to false.
            IPickListProposalGenerator generator = GetPickListProposalGenerator();
            TordeniaDictionary<string, TordeniaParameterValue> parameters = GetParametersProposalGenerator();
            return (generator == null || parameters == null || TordeniaParameterValueProvider.GetParameterValue(parameters, "PPG-SPIS", false));
        }

        /// <summary>
        /// Gets the ShelfLifeOverride value for the given document/item combination
        /// </summary>
        /// <param name="objType">Type of the obj.</param>
        /// <param name="docEntry">The doc entry.</param>
        /// <param name="lineNumber">The line number.</param>
        /// <returns></returns>
        public int? GetShelfLifeOverride(string objType, int docEntry, int lineNumber)
        {
            // Only object type "17" (the sales order line query) and "13" (the reserve invoice
            // query) are looked up. Any other type returns null without a query, and an empty
            // result or a null column also gives null.
            int? shelfLifeOverride = null;
            string query = null;

            if (objType == "17")
            {
                query = SboCommands.GetShelfLifeOverrideForSalesOrderLine(docEntry, lineNumber, Connection.DbCultureInfo, Connection.DbTool);
            }
            else if (objType == "13")
            {
                query = SboCommands.GetShelfLifeOverrideForARReserveInvoice(docEntry, lineNumber, Connection.DbCultureInfo, Connection.DbTool);
            }

            if (query != null)
            {
                using (ISboRecordset eoSet = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
                {
                    if (!eoSet.EoF)
                    {
                        shelfLifeOverride = eoSet.GetTypedValue<int?>("U_TORDENIA_SHLF");
                    }
                }
            }

            return shelfLifeOverride;
        }

        /// <summary>
        /// Gets the pickListProposal baseType.
        /// </summary>
        /// <param name="pickListProposalDocEntry">The pickListProposalDocEntry.</param>
        /// <param name="baseType">BaseType.</param>
        /// <param name="baseEntry">DocEntry.</param>
        /// <param name="baseLine">LineNum.</param>
        public void GetPickListProposalBaseType(int pickListProposalDocEntry, out string baseType, out int? baseEntry, out int? baseLine)
        {
            // The outputs are reset first, so a proposal with no base document leaves all three
            // null. Only the first row is read.
            baseType = null;
            baseEntry = null;
            baseLine = null;

            string query = SboCommands.GetQueryGetPickListProposalBaseDocument(pickListProposalDocEntry, Connection.DbCultureInfo, Connection.DbTool);
            using (ISboRecordset eoSet = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
            {
                if (!eoSet.EoF)
                {
                    baseType = eoSet.GetTypedValue<string>("BaseType");
                    baseEntry = eoSet.GetTypedValue<int?>("BaseEntry");
                    baseLine = eoSet.GetTypedValue<int?>("BaseLine");
                }
            }
        }

        /// <summary>
        /// Gets pick list proposals for the given docEntries.
        /// </summary>
        /// <param name="proposalsDocEntry">The ProposalsDocEntries.</param>
        /// <returns>
        /// Proposals with the given docEntry.
        /// </returns>
        public List<TordeniaPickListProposal> GetPickListProposals(List<int> proposalsDocEntry)
        {
            List<TordeniaPickListProposal> pickListProposals = new List<TordeniaPickListProposal>();
            // Loads all proposals whose DocEntry is in the list with one IN query. The column name
            // and the values go through SqlCommandHelper escaping and formatting, not raw
            // concatenation.
            string whereClause = string.Format("{0} IN ({1})", SqlCommandHelper.EscapeTableColumnName("TORDENIA_PLPH", "DocEntry"),
                    SqlCommandHelper.FormatAndEscapeColumnValue(proposalsDocEntry, Connection.DbCultureInfo));

            GetBOsByWhereClause(s_log, whereClause, null, -1, false, pickListProposals, true);
            return pickListProposals;
        }

        public IPicklistProposalManagerController GetPicklistProposalManagerController()
        {
            // Double-checked lazy resolution like the generator's, but locked on s_log and with
            // different outcomes. No extension caches typeof(DBNull) and returns null, so later
            // calls return null without querying. A type that cannot be resolved throws. A new
            // controller instance is created on each call.
            if (s_picklistProposalManagerControllerType == null)
            {
                lock (s_log)
                {
                    if (s_picklistProposalManagerControllerType == null)
                    {
                        TordeniaPropertyProvider propertyProvider = new TordeniaPropertyProvider(Connection);
                        TordeniaProperty property = propertyProvider.GetBO("PPMCTRL");

                        TordeniaExtensionProvider extensionProvider = new TordeniaExtensionProvider(Connection);

                        using (TordeniaExtension extension = extensionProvider.GetBO(property.ExtensionCode))
                        {
                            if (extension == null)
                            {
                                s_picklistProposalManagerControllerType = typeof(DBNull);
                                s_log.InfoFormat("Picklist Proposal Manager - No controller is set.");
                                return null;
                            }

                            string controllerType = extension.Type;
                            s_picklistProposalManagerControllerType = TypeResolver.GetType(controllerType, false);
                            if (s_picklistProposalManagerControllerType == null)
                            {
                                throw new FensanixException("Picklist proposal manager - The controller of type '" + controllerType + "' can NOT be found.");
                            }
                        }
                    }
                }
            }
            else if (s_picklistProposalManagerControllerType == typeof(DBNull))
            {
                return null;
            }
            return (IPicklistProposalManagerController)Activator.CreateInstance(s_picklistProposalManagerControllerType);
        }

        public string GetPicklistProposalManagerQuery(PicklistProposalManagerParams queryParams, PicklistProposalManagerOptions options)
        {
            IPicklistProposalManagerController pickListManagerCont = GetPicklistProposalManagerController();
            TordeniaDictionary<string, TordeniaParameterValue> parameters = GetParametersPicklistProposalManagerController();

            // Returns null when there is no controller or no PPMCTRL parameters. Any option other
            // than Transfer or Sales is treated as Production before the controller supplies the
            // order-by and view name for the query.
            if (pickListManagerCont != null && parameters != null)
            {
                if (options != PicklistProposalManagerOptions.Transfer && options != PicklistProposalManagerOptions.Sales)
                {
                    //We don't support other modules yet, so default is Production
                    options = PicklistProposalManagerOptions.Production;
                }
                string orderBy = pickListManagerCont.GetOrderBy(parameters, options);
                string viewName = pickListManagerCont.GetViewName(parameters, options);

                return SboCommands.GetPicklistProposalManagerQuery(orderBy, viewName, queryParams, Connection.DbTool);
            }

            return null;
        }

        /// <summary>
        /// Parameter set for the manager controller, read the same way as the PLPGEN parameters but
        /// under PPMCTRL.
        /// </summary>
        public TordeniaDictionary<string, TordeniaParameterValue> GetParametersPicklistProposalManagerController()
        {
            TordeniaParameterValueProvider parameterValueProvider = new TordeniaParameterValueProvider(Connection);
            return parameterValueProvider.GetParameterValuesAsDictionary("PPMCTRL", true, true, true, true);
        }

        public string GetPicklistProposalManagerScreenLocalizationKey(PicklistProposalManagerOptions option)
        {
            IPicklistProposalManagerController picklistProposalManagerController = GetPicklistProposalManagerController();
            TordeniaDictionary<string, TordeniaParameterValue> parameters = GetParametersPicklistProposalManagerController();

            // Null when no controller or parameters are available. Otherwise the controller picks
            // the key for the given option, which is passed through as it is, without the mapping
            // to Production that GetPicklistProposalManagerQuery applies.
            if (picklistProposalManagerController != null && parameters != null)
            {
                return picklistProposalManagerController.GetLocalizationKey(parameters, option);
            }
            return null;
        }
    }
}
