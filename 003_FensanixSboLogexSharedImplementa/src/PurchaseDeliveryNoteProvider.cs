/*
 * Creates purchase delivery notes for a list of logistic units over an SBO connection. The
 * request's shared types are mapped to local ones, TordeniaPurchaseDeliveryNoteProvider does the
 * work, and its result pair is mapped back into the shared result.
 */
using System;
using System.Collections.ObjectModel;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
    /// <summary>
    /// Provider for Purchase Delivery Notes operations between TORDENIA and SBO/SLD databases.
    /// </summary>
    public class PurchaseDeliveryNoteProvider : ITordeniaPurchaseDeliveryNoteProvider
    {
        public AddPurchaseDeliveryNoteListOfLogisticUnitsResult AddPurchaseDeliveryNoteListOfLogisticUnits(ConnectionParams connectionParams,
            AddPurchaseDeliveryNoteListOfLogisticUnitsParams addPurchaseDeliveryNoteListOfLogisticUnitsParams)
        {
            // The call returns a pair: Key holds the created delivery document references, Value
            // the logistic unit IDs. FolioNumbering is converted by explicit cast, and the
            // logistic units and quality value infos go through Mapper before the call.
            System.Collections.Generic.KeyValuePair<Collection<DocumentRef>, Collection<Int32>> result =
                ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, delegate(TordeniaDbConnection conn)
                {
                    return new TordeniaPurchaseDeliveryNoteProvider(conn).AddPurchaseDeliveryNoteListOfLogisticUnits(
                        addPurchaseDeliveryNoteListOfLogisticUnitsParams.CardCode,
                        (FolioNumbering)addPurchaseDeliveryNoteListOfLogisticUnitsParams.FolioNumbering,
                        addPurchaseDeliveryNoteListOfLogisticUnitsParams.StorageLocationCode,
                        Mapper.LocalCollectionOfLogisticUnitGoodsReceipts(
                            addPurchaseDeliveryNoteListOfLogisticUnitsParams.LogisticUnits),
                        addPurchaseDeliveryNoteListOfLogisticUnitsParams.SupplierRef,
                        addPurchaseDeliveryNoteListOfLogisticUnitsParams.ContainerDocEntry,
                        Mapper.LocalDictionaryOfQualityValueInfoCollections(
                            addPurchaseDeliveryNoteListOfLogisticUnitsParams.ListOfQualityValueInfos), null,
                        addPurchaseDeliveryNoteListOfLogisticUnitsParams.ReserveInvoicesAreAllowed);
                });
            // Only the document references are remapped to shared types; the LUID collection is
            // passed through as returned.
            return new AddPurchaseDeliveryNoteListOfLogisticUnitsResult()
            {
                CreatedDeliveries = Mapper.SharedCollectionOfDocumentRefs(result.Key),
                ListOfLUIDs = result.Value
            };
        }
    }
}
