/*
 * Builds pick list proposals for sales orders, warehouse transfer requests and production orders,
 * one proposal per document. Each public entry point picks the pick object type and the
 * destination and hands over to Generate. Generate resolves the warehouse once, then calls
 * GenerateForDocument for each document and reports progress after each one. GenerateForDocument
 * reads the document's open lines with a query chosen by document type, builds proposal lines with
 * a quality status and stock status from GetStockStatus, and validates the proposal before adding
 * it in its own transaction scope. Documents that yield no open quantity produce no proposal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Data.SearchObjects;
using Fensanix.Sbo.Logex.Data.SearchParams;
using Fensanix.Sbo.Logex.Data.ViewObjects;

namespace Fensanix.Sbo.Logex.Data.Generators.PickListProposalGenerators
{
    /// <summary>
    /// Makes one pick list proposal per document for the open quantity of its lines that no proposal has taken yet,
    /// the stock being reserved at item and quality status level (the item's released status, else the company's).
    /// </summary>
    public class DefaultPickListProposalGenerator : SboProvider, IPickListProposalGenerator
    {
        /// <summary>
        /// Logger for this class, named after the declaring type.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Raised once per document, with the share of documents done as a percentage and the
        /// document as user state.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        public Collection<int> GeneratePickListProposalsForSalesDocs(IDictionary<string, TordeniaParameterValue> parameters, Collection<DocumentRef> salesDocuments, List<DocumentLineRef> salesDocumentLines, string warehouse, string loadingDock, out Collection<DocumentRef> salesDocumentsInError)
        {
            // The out collection exists even when no document fails; passing it makes Generate
            // collect failing sales documents instead of stopping at them.
            salesDocumentsInError = new Collection<DocumentRef>();
            return Generate(TordeniaPickObjectType.SalesOrder, salesDocuments, salesDocumentLines, warehouse, loadingDock, salesDocumentsInError);
        }

        public Collection<int> GeneratePickListProposalsForWarehouseTransferRequests(IDictionary<string, TordeniaParameterValue> parameters, Collection<DocumentRef> whsTransferRequests, List<DocumentLineRef> whsTransferRequestLines, string warehouse, string loadingDock)
        {
            // With no error collection, the first failing request throws and ends the run;
            // proposals of the documents before it have already been added.
            return Generate(TordeniaPickObjectType.WhsTransfer, whsTransferRequests, whsTransferRequestLines, warehouse, loadingDock, null);
        }

        /// <summary>
        /// The components go to the production line.
        /// </summary>
        public Collection<int> GeneratePickListProposalsForProductionOrders(IDictionary<string, TordeniaParameterValue> parameters, Collection<DocumentRef> productionOrders, string warehouse, string productionLine)
        {
            // With no line selection every open component line counts, and the production line is
            // used as the destination location.
            return Generate(TordeniaPickObjectType.WhsTransferProd, productionOrders, null, warehouse, productionLine, null);
        }

        /// <summary>
        /// The default generator picks the components of production orders through pick list proposals and makes no
        /// transfer requests.
        /// </summary>
        public Collection<int> GenerateInventoryTransferRequestForProductionOrders(IDictionary<string, TordeniaParameterValue> parameters, Collection<DocumentRef> productionOrders, string warehouse, string productionLine)
        {
            throw new NotSupportedException("The default pick list proposal generator makes no inventory transfer requests for production orders.");
        }

        /// <summary>
        /// Documents that fail go to documentsInError when it is given; otherwise the error is thrown.
        /// </summary>
        private Collection<int> Generate(TordeniaPickObjectType pickObjectType, Collection<DocumentRef> documents, List<DocumentLineRef> documentLines, string warehouse, string destination, Collection<DocumentRef> documentsInError)
        {
            var result = new Collection<int>();
            // An empty warehouse means no warehouse filter; a warehouse with no SBO warehouse code
            // mapped stops the whole run before any document is read.
            string sboWarehouse = string.IsNullOrEmpty(warehouse) ? null : new TordeniaOseWarehouseProvider(Connection).GetSboWarehouseCodeForTordeniaWarehouse(warehouse);
            if (!string.IsNullOrEmpty(warehouse) && sboWarehouse == null)
            {
                throw new FensanixException(FensanixErrors.PickListProposalCanOnlyBeCreatedIfWarehouseIsSet(s_log));
            }
            for (int i = 0; i < documents.Count; i++)
            {
                try
                {
                    int? docEntry = GenerateForDocument(pickObjectType, documents[i], documentLines, warehouse, sboWarehouse, destination);
                    if (docEntry.HasValue)
                    {
                        result.Add(docEntry.Value);
                    }
                }
                catch (FensanixException e) when (documentsInError != null)
                {
                    s_log.Error("GeneratePickListProposals - No proposal for document " + documents[i] + ".", e);
                    documentsInError.Add(documents[i]);
                }
                // Integer percentage: with 3 documents the events carry 33, 66 and 100. With no
                // documents no event is raised and the result is empty.
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs((i + 1) * 100 / documents.Count, documents[i]));
            }
            return result;
        }

        private int? GenerateForDocument(TordeniaPickObjectType pickObjectType, DocumentRef document, List<DocumentLineRef> documentLines, string warehouse, string sboWarehouse, string destination)
        {
            var proposalProvider = new TordeniaPickListProposalProviderBase(Connection);
            var itemProvider = new TordeniaItemAllConnectionsProvider(Connection);
            TordeniaPickListProposal proposal = proposalProvider.GetNewBO();
            proposal.PickObjType = pickObjectType;
            proposal.DestinationStorageLocation = destination;
            string releasedQualityStatusCode;
            // With no company record, or none set, the company fallback quality status stays null.
            using (TordeniaOseCompany company = new TordeniaOseCompanyProvider(Connection).GetCompany())
            {
                releasedQualityStatusCode = company?.DefaultReleasedQualityStatusCodeReception;
            }

            // A document of the production add-on's customer order type always uses the add-on
            // query, whatever the pick object type; every other document uses the query of its
            // pick object type. The add-on query does not use @whs.
            using (ISboRecordset lines = SboRecordsetHelperCommon.RunQuery(s_log, SboHelperBase.IsSameObjectType(SboObjectType.BeasCustomerOrder, document.DocType) ? GetOpenBeasLinesQuery() : GetOpenLinesQuery(pickObjectType, sboWarehouse), Connection, new Dictionary<string, object>
                   {
                       { "@objType", document.DocType }, { "@docEntry", document.DocEntry }, { "@open", "O" }, { "@whs", sboWarehouse }
                   }))
            {
                for (; !lines.EoF; lines.MoveNext())
                {
                    int lineNum = lines.GetTypedValue<int>("LineNum");
                    double quantity = lines.GetTypedValue<double>("Quantity");
                    // Header values are set from every row, skipped ones included, so the last
                    // row's values stand; the queries take them from the document header, so all
                    // rows of one document give the same values.
                    proposal.CardCode = lines.GetTypedValue<string>("CardCode");
                    proposal.DueDate = lines.GetTypedValue<DateTime?>("DueDate");
                    if (pickObjectType != TordeniaPickObjectType.SalesOrder)
                    {
                        // A transfer request moves to the warehouse the query mapped from its
                        // target; a production order moves to the warehouse that was passed in, at
                        // the destination location.
                        proposal.MoveToWarehouse = pickObjectType == TordeniaPickObjectType.WhsTransfer ? lines.GetTypedValue<string>("MoveToWarehouse") : warehouse;
                        proposal.MoveToLocationCode = pickObjectType == TordeniaPickObjectType.WhsTransferProd ? destination : null;
                    }
                    // Skips lines with no remaining quantity and, when a line selection is given,
                    // lines that are not in it; a match needs the same entry, line number and
                    // object type.
                    if (quantity <= 0 || (documentLines != null && !documentLines.Any(l => l.DocEntry == document.DocEntry && l.LineNum == lineNum && SboHelperBase.IsSameObjectType(l.DocType, document.DocType))))
                    {
                        continue;
                    }

                    TordeniaItemInfo item = itemProvider.GetCachedItemInfo(lines.GetTypedValue<string>("ItemCode"));
                    TordeniaPickListProposalLine line = proposalProvider.GetNewAddedLine(proposal, true);
                    line.BaseType = document.DocType;
                    // BaseEntry comes from the query: the document line's DocEntry for standard
                    // documents, or the request's DocEntry for the add-on.
                    line.BaseEntry = lines.GetTypedValue<int>("BaseEntry");
                    line.BaseLine = lineNum;
                    line.ItemCode = item.ItemCode;
                    line.ItemDescription = item.Description;
                    // The item's released quality status wins; otherwise the company's is used,
                    // which may be null.
                    line.QualityStatusCode = string.IsNullOrEmpty(item.ReleasedQualityStatusCodeReception) ? releasedQualityStatusCode : item.ReleasedQualityStatusCodeReception;
                    // Only inventory items get item and quality level locking; other items are not
                    // locked.
                    line.InventoryLockingLevel = item.IsInventoryItem ? TordeniaInventoryLockingLevel.ItemQuality : TordeniaInventoryLockingLevel.None;
                    line.Quantity = quantity;
                    line.OpenQuantity = quantity;
                    line.Uom = item.InventoryUom;
                    // The quantity is already in the inventory unit, so one unit holds one piece
                    // and the second unit is calculated from the pieces.
                    line.QuantityPerUom = 1;
                    line.Uom2 = item.Uom2;
                    line.QuantityUom2 = TordeniaItemAllConnectionsProvider.CalculateWeightFromPieces(quantity, item);
                    if (item.IsInventoryItem)
                    {
                        // Full status counts all free stock; the not expired status counts only
                        // stock still good at the due date, or today when there is no due date.
                        line.FullStockStatus = GetStockStatus(proposal, line, warehouse, null);
                        line.NotExpiredStockStatus = GetStockStatus(proposal, line, warehouse, proposal.DueDate ?? DateTime.Today);
                    }
                    else
                    {
                        line.FullStockStatus = TordeniaPickListProposalStockStatus.All;
                        line.NotExpiredStockStatus = TordeniaPickListProposalStockStatus.All;
                    }
                }
            }

            // A document without a usable line yields null and nothing is saved.
            if (proposal.Lines.Count == 0)
            {
                s_log.InfoFormat("GeneratePickListProposals - Document {0} has no open quantity left for a proposal.", document);
                return null;
            }
            // Checked before the proposal's own transaction, so a document in error leaves the caller's transaction usable.
            Collection<FensanixError> errors = proposalProvider.IsNewBOValid(proposal);
            if (errors.Count > 0)
            {
                // Only the first validation error is thrown.
                throw new FensanixException(errors[0]);
            }
            // The proposal is added in its own scope, so each document's proposal is committed on
            // its own.
            using (var transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                proposalProvider.AddBO(proposal);
                transaction.Complete();
            }
            return proposal.DocEntry;
        }

        /// <summary>
        /// The open lines of the document (in the warehouse, when given) with the quantity that no proposal has taken yet.
        /// </summary>
        private static string GetOpenLinesQuery(TordeniaPickObjectType pickObjectType, string sboWarehouse)
        {
            // Defaults are for sales orders. Transfer requests filter on the from warehouse, have
            // no customer, and take the Tordenia warehouse with the lowest code mapped to the
            // target SBO warehouse. Production orders have no warehouse column, so they are never
            // filtered by warehouse, and they have neither customer nor due date.
            string header = "ORDR", lines = "RDR1", warehouseColumn = "L.\"WhsCode\"", card = "H.\"CardCode\"", dueDate = "H.\"DocDueDate\"", moveTo = "NULL";
            if (pickObjectType == TordeniaPickObjectType.WhsTransfer)
            {
                header = "OWTQ";
                lines = "WTQ1";
                warehouseColumn = "L.\"FromWhsCod\"";
                card = "NULL";
                dueDate = "H.\"DocDate\"";
                moveTo = "(SELECT MIN(W.\"Code\") FROM \"TORDENIA_OSWH\" W WHERE W.\"SboWhsCode\" = H.\"ToWhsCode\")";
            }
            else if (pickObjectType == TordeniaPickObjectType.WhsTransferProd)
            {
                header = "OWOR";
                lines = "WOR1";
                warehouseColumn = null;
                card = "NULL";
                dueDate = "NULL";
            }
            // Quantity is the open quantity minus the quantity other records already locked for
            // the same object type, entry and line, with 0 when there are none; for example, 10
            // open with 3 and 2 locked gives 5. The document values go in as parameters, while the
            // table and column names are fixed strings chosen above.
            return "SELECT L.\"LineNum\", L.\"DocEntry\" AS \"BaseEntry\", L.\"ItemCode\", " + card + " AS \"CardCode\", " + dueDate + " AS \"DueDate\", " + moveTo + " AS \"MoveToWarehouse\","
                + " L.\"OpenQty\" - IFNULL((SELECT SUM(K.\"LockedQuantity\") FROM \"TORDENIA_DOLL\" K WHERE K.\"ObjType\" = @objType AND K.\"DocEntry\" = L.\"DocEntry\" AND K.\"LineNum\" = L.\"LineNum\"), 0) AS \"Quantity\""
                + " FROM \"" + header + "\" H INNER JOIN \"" + lines + "\" L ON L.\"DocEntry\" = H.\"DocEntry\""
                + " WHERE H.\"DocEntry\" = @docEntry AND H.\"DocStatus\" = @open AND L.\"LineStatus\" = @open"
                + (warehouseColumn != null && sboWarehouse != null ? " AND " + warehouseColumn + " = @whs" : string.Empty)
                + " ORDER BY L.\"LineNum\"";
        }

        /// <summary>
        /// The component line of the production add-on's work order that a line of its proposal request (the document)
        /// names, with the quantity that no open proposal line has taken yet: based on the request, the line being the
        /// component's number.
        /// </summary>
        private static string GetOpenBeasLinesQuery()
        {
            // Quantity is the component's open quantity minus what open proposal lines of the same
            // type, request and component number already hold; for example, 8 open with 5 proposed
            // gives 3. The document's DocEntry is matched against the request's LineNum.
            return "SELECT S.\"NUMMER\" AS \"LineNum\", R.\"DocEntry\" AS \"BaseEntry\", S.\"ItemCode\", NULL AS \"CardCode\", NULL AS \"DueDate\", NULL AS \"MoveToWarehouse\","
                + " S.\"OpenQty\" - IFNULL((SELECT SUM(K.\"Quantity\") FROM \"TORDENIA_PLPL\" K WHERE K.\"BaseType\" = @objType AND K.\"BaseEntry\" = R.\"DocEntry\" AND K.\"BaseLine\" = S.\"NUMMER\" AND K.\"LineStatus\" = @open), 0) AS \"Quantity\""
                + " FROM \"BEAS_WMS_PROPOSALPICKING\" R INNER JOIN \"BEAS_FTSTL\" S ON S.\"BELNR_ID\" = R.\"WoDocEntry\" AND S.\"BELPOS_ID\" = R.\"WoLineNumber\" AND S.\"POS_ID\" = R.\"WoLineNumber2\""
                + " WHERE R.\"LineNum\" = @docEntry ORDER BY S.\"NUMMER\"";
        }

        /// <summary>
        /// Whether the free stock covers the line; with a date, only stock that has not expired by then (plus the
        /// customer's shelf life) counts.
        /// </summary>
        private TordeniaPickListProposalStockStatus GetStockStatus(TordeniaPickListProposal proposal, TordeniaPickListProposalLine line, string warehouse, DateTime? date)
        {
            // Shelf life is added to the date only when a date is given; the quality filter
            // applies only when the line has a quality status, and disallowed locations are left
            // out.
            var freeStockParams = new GetFreeStockParams
            {
                ItemCode = line.ItemCode,
                TordeniaWarehouseCode = warehouse,
                CardCode = proposal.CardCode,
                DateToGetExpiredStock = date,
                AddShelfLifeToDateToGetExpiredStock = date.HasValue,
                QualityStatusCodes = line.QualityStatusCode == null ? null : new Collection<string> { line.QualityStatusCode },
                ExcludeDisallowedLocations = true,
                GroupingLevel = InventoryGroupingLevel.BatchNumberBestBeforeDate,
                OrderBy = FreeStockOrderBy.FEFO_PickLocation
            };
            double free = 0;
            using (var freeStock = new TordeniaInventoryProvider(Connection).GetFreeStock<TordeniaGetFreeStockBatchNumberBestBeforeDateView>(freeStockParams))
            {
                for (; !freeStock.EoF; freeStock.MoveNext())
                {
                    // Only the sum of the quantities matters; the grouping and the ordering do not
                    // change it.
                    free += freeStock.Quantity;
                }
            }
            // Free stock is compared with the line quantity in base units. With 10 needed, 12 free
            // gives All, 4 gives Partially and 0 gives None.
            if (free >= line.Quantity * line.QuantityPerUom)
            {
                return TordeniaPickListProposalStockStatus.All;
            }
            return free > 0 ? TordeniaPickListProposalStockStatus.Partially : TordeniaPickListProposalStockStatus.None;
        }
    }
}
