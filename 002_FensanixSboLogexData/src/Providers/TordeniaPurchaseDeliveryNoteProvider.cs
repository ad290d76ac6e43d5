/*
 * Books a goods receipt of logistic units as one purchase delivery note. It first checks the
 * supplier and the location's warehouse. Then, inside one transaction, it finds or creates a
 * logistic unit per received unit, adds a line per received purchase order line, reduces and
 * possibly closes that order line, adds the note and runs the configured put away order generator.
 * Each line's quality status comes from a controller extension whose name and parameters are
 * configured under the same property. Because all database work sits in one transaction scope, a
 * failure at any step leaves nothing booked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Transactions;

using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Common.Providers;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Generators.PutAwayOrderGenerators;
using Fensanix.Sbo.Logex.Data.Generators.QualityStatusReceptionController;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the ERP's purchase delivery notes: books the receipt of logistic units
    /// against purchase order lines.
    /// </summary>
    public class TordeniaPurchaseDeliveryNoteProvider : TordeniaDocumentProvider<TordeniaPurchaseDeliveryNote, TordeniaPurchaseDeliveryNoteLine>
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The property that names the quality status reception controller, and holds its parameters.
        /// </summary>
        private const string QualityStatusReceptionProperty = "QSRCTRL";

        /// <summary>
        /// The property that names the generator of the put away orders for a posted delivery note.
        /// </summary>
        private const string PutAwayOrderGeneratorProperty = "PA_ORD_G";

        public TordeniaPurchaseDeliveryNoteProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// Adds one delivery note of the supplier with a line per received purchase order line of
        /// every logistic unit, on the storage location and its ERP warehouse. A logistic unit
        /// with an SSCC is the existing unit of that SSCC (or a new one with it); one without
        /// gets a new unit. The received quantities are no longer open on the purchase order
        /// lines. The put away order generator then runs for the delivery note. Returns the delivery
        /// note and the LUIDs of the units, in their order.
        /// </summary>
        public KeyValuePair<Collection<DocumentRef>, Collection<int>> AddPurchaseDeliveryNoteListOfLogisticUnits(string cardCode, FolioNumbering folioNumbering, string storageLocationCode,
            Collection<LogisticUnitGoodsReceipt> logisticUnits, string supplierRef, int? containerDocEntry, TordeniaDictionary<string, Collection<QualityValueInfo>> qualityValueInfos,
            ProgressChangedEventHandler progress, bool reserveInvoicesAreAllowed)
        {
            // Both checks run before any transaction starts: the partner must exist in OCRD and be
            // active now, otherwise nothing is touched.
            if (!TordeniaInternalBusinessObjectHelper.DoesBOExists(s_log, Connection, "OCRD", "CardCode", cardCode) || !TordeniaBusinessPartnerProviderCommon.IsBusinessPartnerCurrentlyActive(cardCode, Connection))
            {
                throw new FensanixException(FensanixErrors.BusinessPartnerNotFoundWithCode(s_log, cardCode));
            }

            // Every line is booked on this one storage location and on the ERP warehouse it
            // belongs to; without such a warehouse the receipt is refused.
            TordeniaOseWarehouseInfo warehouseInfo = new TordeniaOseProvider(Connection).GetTordeniaWarehouseInfo(storageLocationCode);
            if (warehouseInfo == null)
            {
                throw new FensanixException(FensanixErrors.OseHasNoWarehouse(s_log, storageLocationCode));
            }

            Collection<DocumentRef> deliveries = new Collection<DocumentRef>();
            Collection<int> luids = new Collection<int>();
            // The scope is completed only after the note is added and the put away orders are
            // generated. An exception before Complete disposes the scope uncompleted, which rolls
            // back the new logistic units, item transactional infos and purchase order changes as
            // well.
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                TordeniaLogisticUnitIDProvider logisticUnitProvider = new TordeniaLogisticUnitIDProvider(Connection);
                TordeniaItemTransactionalInfoProviderBase itriProvider = new TordeniaItemTransactionalInfoProviderBase(Connection);
                TordeniaItemAllConnectionsProvider itemProvider = new TordeniaItemAllConnectionsProvider(Connection);
                TordeniaPurchaseOrderProvider purchaseOrderProvider = new TordeniaPurchaseOrderProvider(Connection);
                // The controller and its parameters are loaded once and reused for every line.
                IQualityStatusReceptionController qualityStatusController = new TordeniaExtensionProvider(Connection).CreateExtensionOfProperty<IQualityStatusReceptionController>(QualityStatusReceptionProperty, "Quality status reception controller");
                TordeniaDictionary<string, TordeniaParameterValue> parameters = new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary(QualityStatusReceptionProperty, true, true, true, true);

                using (TordeniaPurchaseDeliveryNote deliveryNote = GetNewBO())
                {
                    deliveryNote.CardCode = cardCode;
                    deliveryNote.NumAtCard = supplierRef;
                    // luids gets one entry per logistic unit, in input order, even for a unit
                    // without lines, so the caller can match the returned LUIDs to its units by
                    // position.
                    for (int i = 0; i < logisticUnits.Count; i++)
                    {
                        LogisticUnitGoodsReceipt logisticUnit = logisticUnits[i];
                        int luid = GetLogisticUnit(logisticUnitProvider, logisticUnit.SSCC);
                        luids.Add(luid);
                        // A unit whose Lines is null is treated as having no lines.
                        foreach (LogisticUnitGoodsReceiptLine receivedLine in logisticUnit.Lines ?? Enumerable.Empty<LogisticUnitGoodsReceiptLine>())
                        {
                            // The item must exist; this cached info is also what the quality
                            // status controller receives.
                            TordeniaItemInfo itemInfo = itemProvider.GetCachedItemInfo(receivedLine.ItemCode);
                            if (itemInfo == null)
                            {
                                throw new FensanixException(FensanixErrors.ItemNotFoundWithCode(s_log, receivedLine.ItemCode));
                            }

                            TordeniaPurchaseDeliveryNoteLine line = GetNewAddedLine(deliveryNote);
                            // BaseType, BaseEntry and BaseLine point the new line at the purchase
                            // order line that ConsumePurchaseOrderLine then reduces.
                            line.BaseType = SboAttributeHelper.GetObjectType(typeof(TordeniaPurchaseOrder));
                            line.BaseEntry = receivedLine.BaseEntry;
                            line.BaseLine = receivedLine.BaseLine;
                            line.ItemCode = receivedLine.ItemCode;
                            line.Quantity = receivedLine.Quantity;
                            line.OpenQuantity = receivedLine.Quantity;
                            line.WarehouseCode = warehouseInfo.SboWarehouseCode;
                            line.StorageLocationCode = storageLocationCode;
                            line.LogisticUnitIdentKey = luid;
                            // An item transactional info is looked up or created only when a batch
                            // number or a best-before date is given; otherwise the line has none.
                            if (!string.IsNullOrEmpty(receivedLine.BatchNumber) || receivedLine.BestBeforeDate.HasValue)
                            {
                                line.ItemTransactionalInfoKey = itriProvider.GetCreateItemTransactionalInfoKey(receivedLine.ItemCode, receivedLine.BatchNumber, null, receivedLine.BestBeforeDate);
                            }

                            line.QualityStatusCode = qualityStatusController.GetQualityStatusCodeForReception(parameters, itemInfo, receivedLine.BatchNumber, cardCode);
                            // Each received line checks and reduces its own order line, so a
                            // closed or missing order line fails the whole delivery.
                            ConsumePurchaseOrderLine(purchaseOrderProvider, receivedLine);
                        }

                        // Integer percentage of units done: with 3 units the handler sees 33, 66
                        // and 100. The handler is optional.
                        progress?.Invoke(this, new ProgressChangedEventArgs((i + 1) * 100 / logisticUnits.Count, null));
                    }

                    // The key returned by AddBO is the new note's DocEntry, which is both returned
                    // to the caller and handed to the put away generator.
                    int docEntry = Convert.ToInt32(AddBO(deliveryNote));
                    deliveries.Add(new DocumentRef(deliveryNote.ObjType, docEntry));
                    // The generator is created from the configured extension and gets the note,
                    // the default priority's sequence and the storage location; it runs inside the
                    // same transaction.
                    new TordeniaExtensionProvider(Connection).CreateExtensionOfProperty<IPutAwayOrderGenerator>(PutAwayOrderGeneratorProperty, "Put away order generator")
                        .GeneratePutAwayOrdersUsingPurchaseDeliveryNote(docEntry, new TordeniaPriorityProvider(Connection).GetDefaultPriority().Sequence, null, false, storageLocationCode);
                }

                scope.Complete();
            }

            return new KeyValuePair<Collection<DocumentRef>, Collection<int>>(deliveries, luids);
        }

        private static int GetLogisticUnit(TordeniaLogisticUnitIDProvider logisticUnitProvider, string sscc)
        {
            // A unit without SSCC always gets a newly generated logistic unit.
            if (string.IsNullOrEmpty(sscc))
            {
                return logisticUnitProvider.GenerateNewLogisticUnit();
            }

            // An SSCC that is already known reuses that unit's LUID instead of creating a second
            // unit with the same SSCC.
            int? luid = logisticUnitProvider.GetLUIDBySSCC(sscc);
            if (luid.HasValue)
            {
                return luid.Value;
            }

            // Otherwise a new unit with this SSCC is added, and its key becomes the LUID.
            using (TordeniaLogisticUnitID logisticUnit = logisticUnitProvider.GetNewBO())
            {
                logisticUnit.SSCC = sscc;
                return Convert.ToInt32(logisticUnitProvider.AddBO(logisticUnit));
            }
        }

        /// <summary>
        /// The received quantity is no longer open on the purchase order line; a line with nothing
        /// open left is closed. A closed line receives nothing.
        /// </summary>
        private static void ConsumePurchaseOrderLine(TordeniaPurchaseOrderProvider purchaseOrderProvider, LogisticUnitGoodsReceiptLine receivedLine)
        {
            using (TordeniaPurchaseOrderLine orderLine = purchaseOrderProvider.GetDocLineOfBO(receivedLine.BaseEntry, receivedLine.BaseLine, true))
            {
                if (orderLine == null)
                {
                    throw new FensanixException(FensanixErrors.ItemNotFoundInDocument(s_log, receivedLine.ItemCode, SboAttributeHelper.GetObjectType(typeof(TordeniaPurchaseOrder)), receivedLine.BaseEntry, receivedLine.BaseLine));
                }

                // A closed order line accepts no receipt, and the exception fails the whole
                // delivery.
                if (orderLine.LineStatus == TordeniaDocumentLineStatus.Closed)
                {
                    throw new FensanixException(Foundation.Data.Sbo.FensanixErrors.DocumentLineIsClosed(s_log, typeof(TordeniaPurchaseOrderLine).Name, orderLine.DocEntry, orderLine.LineNum));
                }

                // The open quantity never goes below 0. Open 10 with 4 received leaves 6 open; 12
                // received leaves 0 and closes the line, and the excess is not carried anywhere.
                orderLine.OpenQuantity = Math.Max(orderLine.OpenQuantity - receivedLine.Quantity, 0);
                if (orderLine.OpenQuantity <= 0)
                {
                    orderLine.LineStatus = TordeniaDocumentLineStatus.Closed;
                }

                // The update runs inside the caller's transaction scope, so it is rolled back with
                // the rest if the delivery fails.
                purchaseOrderProvider.UpdateLineOfBO(orderLine);
            }
        }
    }
}
