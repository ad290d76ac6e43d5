/*
 * Data access for inventory locking details, the reservations of stock. Queries read keys first
 * and then load each locking by key into a disposable collection that the caller must dispose.
 * Moves carry matching lockings to the destination, splitting one when it is larger than what is
 * left to move. Single lockings are added, updated or removed after validation, and a refusal is
 * returned rather than thrown. Changes run in their own transaction scope and lock the rows they
 * read with FOR UPDATE. A thread-static switch makes validation read item codes from a cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Transactions;

using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Shared.Enums;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the inventory locking details (TORDENIA_INLD): the stock reserved for a base
    /// document, a customer or an order line.
    /// </summary>
    public class TordeniaInventoryLockingDetailProvider : TordeniaDataInternalKeyProvider<TordeniaInventoryLockingDetail>
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// While set, CheckBO reads the item of a transactional info key from the cache, so a
        /// document upload that adds many lockings reads every key once.
        /// </summary>
        [ThreadStatic]
        private static bool s_cachingItri;

        public TordeniaInventoryLockingDetailProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// Set it to true before a bulk upload and back to false afterwards; otherwise later checks
        /// on this thread keep reading the cache.
        /// </summary>
        public static void SetCachingItri(bool caching)
        {
            s_cachingItri = caching;
        }

        /// <summary>
        /// A locking's transactional info must exist.
        /// </summary>
        protected override void CheckBO(Collection<FensanixError> errors, TordeniaInventoryLockingDetail bo, bool baseDocumentIsClosing)
        {
            // The base checks run first, and their errors stay in the same collection.
            base.CheckBO(errors, bo, baseDocumentIsClosing);

            if (bo.ItemTransactionalInfoKey.HasValue)
            {
                TordeniaItemTransactionalInfoProviderBase itriProvider = new TordeniaItemTransactionalInfoProviderBase(Connection);
                string itriItemCode = s_cachingItri
                    ? itriProvider.GetCachedItemCodeByItemTransactionalInfoKey(bo.ItemTransactionalInfoKey.Value)
                    : itriProvider.GetItemCodeByItemTransactionalInfoKey(bo.ItemTransactionalInfoKey.Value);
                // A null item code means the key was not found. The error is reported with the
                // locking's item code.
                if (itriItemCode == null)
                {
                    errors.Add(FensanixErrors.ItriNotFound(s_log, null, null, null, bo.ItemCode));
                }
            }
        }

        /// <summary>
        /// Copies the lock fields of a temporary locking in place and returns the destination.
        /// </summary>
        public TordeniaInventoryLockingDetail CopyFromTempInventoryLocking(TordeniaInventoryLockingDetail destination, TordeniaTempInventoryLocking source)
        {
            // Copies quantities too, but not InternalKey, so the destination keeps its own
            // identity.
            destination.BaseEntry = source.BaseEntry;
            destination.BaseLine = source.BaseLine;
            destination.BaseType = source.BaseType;
            destination.CardCode = source.CardCode;
            destination.CardName = source.CardName;
            destination.InventoryLockingLevel = source.InventoryLockingLevel;
            destination.InventoryLockStatusCode = source.InventoryLockStatusCode;
            destination.ItemCode = source.ItemCode;
            destination.ItemTransactionalInfoKey = source.ItemTransactionalInfoKey;
            destination.LogisticUnitIdentKey = source.LogisticUnitIdentKey;
            destination.TordeniaWhsCode = source.TordeniaWhsCode;
            destination.QualityStatusCode = source.QualityStatusCode;
            destination.Quantity = source.Quantity;
            destination.SerialNumber = source.SerialNumber;
            destination.StorageLocationCode = source.StorageLocationCode;
            destination.QuantityUom2 = source.QuantityUom2;
            destination.Uom2 = source.Uom2;
            destination.IsSystem = source.IsSystem;

            return destination;
        }

        /// <summary>
        /// The lockings held by one base document, or by one of its lines when a line is given.
        /// </summary>
        public CollectionWithDispose<TordeniaInventoryLockingDetail> GetInventoryLockingDetailsByBase(string baseType, int baseEntry, int? baseLine, bool updateLock)
        {
            // Both calls pass three parameter values. Without a line, @p2 is simply not
            // referenced.
            string sql = "SELECT \"InternalKey\" FROM \"TORDENIA_INLD\" WHERE \"BaseType\" = @p0 AND \"BaseEntry\" = @p1";
            if (baseLine.HasValue)
            {
                sql += " AND \"BaseLine\" = @p2";
            }

            // With updateLock the selected rows stay locked until the surrounding transaction
            // ends, which is why UpdateInventoryLockingDetailsByMove asks for it inside its scope.
            return GetBOsByKeys(ProviderCommands.ReadKeys(Connection, sql + " ORDER BY \"InternalKey\"" + (updateLock ? " FOR UPDATE" : string.Empty), baseType, baseEntry, baseLine));
        }

        /// <summary>
        /// The lockings of an item that serve the given base document (or its line), or that are
        /// held for the customer without a base document. With a transactional info key, lockings of
        /// another key are left out. Lockings of the base document come first.
        /// </summary>
        public CollectionWithDispose<TordeniaInventoryLockingDetail> GetInventoryLockingDetailsByCustomerOrOrderOrBase(string itemCode, string cardCode, string baseType, int baseEntry, int? baseLine, int? itemTransactionalInfoKey, bool updateLock)
        {
            string sql = "SELECT \"InternalKey\" FROM \"TORDENIA_INLD\" WHERE \"ItemCode\" = @p0"
                + " AND ((\"BaseType\" = @p1 AND \"BaseEntry\" = @p2 AND (@p3 IS NULL OR \"BaseLine\" = @p3 OR \"BaseLine\" IS NULL))"
                + " OR (\"BaseType\" IS NULL AND @p4 IS NOT NULL AND \"CardCode\" = @p4))"
                + " AND (@p5 IS NULL OR \"ItemTransactionalInfoKey\" IS NULL OR \"ItemTransactionalInfoKey\" = @p5)"
                + " ORDER BY CASE WHEN \"BaseType\" IS NULL THEN 1 ELSE 0 END, \"InternalKey\"";

            // An empty cardCode becomes null, which switches off the customer branch (@p4 IS NOT
            // NULL).
            return GetBOsByKeys(ProviderCommands.ReadKeys(Connection, sql + (updateLock ? " FOR UPDATE" : string.Empty), itemCode, baseType, baseEntry, baseLine, string.IsNullOrEmpty(cardCode) ? null : cardCode, itemTransactionalInfoKey));
        }

        /// <summary>
        /// Loads each key separately, in the order the query returned them, into a collection the
        /// caller must dispose.
        /// </summary>
        private CollectionWithDispose<TordeniaInventoryLockingDetail> GetBOsByKeys(IEnumerable<int> keys)
        {
            CollectionWithDispose<TordeniaInventoryLockingDetail> result = new CollectionWithDispose<TordeniaInventoryLockingDetail>();
            foreach (int key in keys)
            {
                result.Add(GetBO(key));
            }

            return result;
        }

        public void RemoveInventoryLockingByInternalKey(int internalKey)
        {
            // An unknown key is ignored without an error.
            using (TordeniaInventoryLockingDetail bo = GetBO(internalKey))
            {
                if (bo != null)
                {
                    DeleteBO(bo);
                }
            }
        }

        /// <summary>
        /// The lockings of the move line's base line follow the moved stock: what lies on the
        /// source (location, logistic unit, quality status) is moved to the destination up to the
        /// moved quantity; a locking larger than what is left of it is split.
        /// </summary>
        public void UpdateInventoryLockingDetailsByMove(TordeniaMoveLine moveLine)
        {
            // Only a move tied to a base document line can carry lockings along.
            if (moveLine.BaseType == null || moveLine.BaseEntry == null || moveLine.BaseLine == null)
            {
                return;
            }

            // The moved quantity in base units. For example, 2 units of 12 each gives 24.
            double quantityToMove = moveLine.Quantity * moveLine.QuantityPerUom;
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                using (CollectionWithDispose<TordeniaInventoryLockingDetail> lockings = GetInventoryLockingDetailsByBase(moveLine.BaseType, moveLine.BaseEntry.Value, moveLine.BaseLine, true))
                {
                    foreach (TordeniaInventoryLockingDetail locking in lockings)
                    {
                        // Stops once the whole moved quantity is covered by lockings.
                        if (quantityToMove <= 0)
                        {
                            break;
                        }

                        // A locking follows the move only when the item matches and every key it
                        // does set (transactional info, logistic unit, location) equals the move's
                        // source. Keys left unset match any source.
                        if (locking.ItemCode != moveLine.ItemCode
                            || (locking.ItemTransactionalInfoKey.HasValue && locking.ItemTransactionalInfoKey != moveLine.ItemTransactionalInfoKey)
                            || (locking.LogisticUnitIdentKey.HasValue && locking.LogisticUnitIdentKey != moveLine.SourceLogisticUnitIdentKey)
                            || (locking.StorageLocationCode != null && locking.StorageLocationCode != moveLine.SourceStorageLocationCode))
                        {
                            continue;
                        }

                        // Split case. Example: a locking of 30 and a move of 24 leave 6 at the
                        // source and add a new locking of 24 at the destination.
                        if (locking.Quantity > quantityToMove)
                        {
                            double? quantityUom2Moved = null;
                            if (locking.QuantityUom2.HasValue)
                            {
                                // Uses the move's second-unit quantity when it has one, otherwise
                                // the proportional share: 10 × 24 / 30 = 8, which leaves 2 on the
                                // source locking.
                                quantityUom2Moved = moveLine.QuantityUom2 ?? locking.QuantityUom2 * quantityToMove / locking.Quantity;
                                locking.QuantityUom2 -= quantityUom2Moved;
                            }

                            locking.Quantity -= quantityToMove;
                            UpdateBO(locking);

                            // The moved part is a new locking that copies everything except the
                            // quantities, which are set right after.
                            using (TordeniaInventoryLockingDetail movedPart = GetNewBO())
                            {
                                CopyLocking(movedPart, locking);
                                movedPart.Quantity = quantityToMove;
                                movedPart.QuantityUom2 = quantityUom2Moved;
                                SetDestination(movedPart, moveLine);
                                AddBO(movedPart);
                            }

                            quantityToMove = 0;
                        }
                        else
                        {
                            // The whole locking moves. Example: with 24 still to move and a
                            // locking of 10, the locking goes to the destination and 14 remain.
                            quantityToMove -= locking.Quantity;
                            SetDestination(locking, moveLine);
                            UpdateBO(locking);
                        }
                    }
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// Redirects only the location and logistic unit that the locking had set, so a locking
        /// without a location stays without one. The quality status changes only when the move
        /// names a destination status.
        /// </summary>
        private static void SetDestination(TordeniaInventoryLockingDetail locking, TordeniaMoveLine moveLine)
        {
            if (locking.StorageLocationCode != null)
            {
                locking.StorageLocationCode = moveLine.DestinationStorageLocationCode;
            }

            if (locking.LogisticUnitIdentKey.HasValue)
            {
                locking.LogisticUnitIdentKey = moveLine.DestinationLogisticUnitIdentKey;
            }

            if (moveLine.DestinationQualityStatusCode != null)
            {
                locking.QualityStatusCode = moveLine.DestinationQualityStatusCode;
            }
        }

        /// <summary>
        /// Unlike CopyFromTempInventoryLocking, this leaves out Quantity and QuantityUom2, which
        /// the caller sets.
        /// </summary>
        private static void CopyLocking(TordeniaInventoryLockingDetail destination, TordeniaInventoryLockingDetail source)
        {
            destination.BaseEntry = source.BaseEntry;
            destination.BaseLine = source.BaseLine;
            destination.BaseType = source.BaseType;
            destination.CardCode = source.CardCode;
            destination.CardName = source.CardName;
            destination.InventoryLockingLevel = source.InventoryLockingLevel;
            destination.InventoryLockStatusCode = source.InventoryLockStatusCode;
            destination.ItemCode = source.ItemCode;
            destination.ItemTransactionalInfoKey = source.ItemTransactionalInfoKey;
            destination.LogisticUnitIdentKey = source.LogisticUnitIdentKey;
            destination.TordeniaWhsCode = source.TordeniaWhsCode;
            destination.QualityStatusCode = source.QualityStatusCode;
            destination.SerialNumber = source.SerialNumber;
            destination.StorageLocationCode = source.StorageLocationCode;
            destination.Uom2 = source.Uom2;
            destination.IsSystem = source.IsSystem;
        }

        /// <summary>
        /// Adds or updates one locking for a sales order or a sales (reserve) invoice. With a lock
        /// key the existing locking gets the new quantity (0 removes it); without one a new locking
        /// is added. Returns the first reason that prevents the change, or null when it was saved.
        /// </summary>
        public FensanixError UpdateInventoryLocking(double quantity, int? lockInternalKey, InventoryLockingLevel lockLevel, int? salesOrderDocEntry, int? salesInvoiceDocEntry,
            string cardCode, string itemCode, int? luid, string locationCode, string qualityStatusCode, string tordeniaWhsCode, int? itriKey, string baseType)
        {
            // Every path, including a refusal, completes this scope before leaving it.
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                Collection<FensanixError> errors;
                if (lockInternalKey.HasValue)
                {
                    using (TordeniaInventoryLockingDetail locking = GetBO(lockInternalKey.Value))
                    {
                        if (locking == null)
                        {
                            // Returning from inside the using blocks still disposes the locking
                            // and then the scope, after Refuse has completed it.
                            return Refuse(scope, FensanixErrors.InventoryLockingNotFound(s_log, lockInternalKey.Value));
                        }

                        // A zero or negative quantity means the locking is to be removed.
                        if (quantity <= 0)
                        {
                            errors = IsDeleteBOValid(locking);
                            if (errors.Count > 0)
                            {
                                return Refuse(scope, errors[0]);
                            }

                            DeleteBO(locking);
                        }
                        else
                        {
                            // The new quantity is set before validation, so the check sees the
                            // value that would be stored.
                            locking.Quantity = quantity;
                            errors = IsUpdateBOValid(locking, false);
                            if (errors.Count > 0)
                            {
                                return Refuse(scope, errors[0]);
                            }

                            UpdateBO(locking);
                        }
                    }
                }
                else
                {
                    using (TordeniaInventoryLockingDetail locking = GetNewBO())
                    {
                        locking.Quantity = quantity;
                        // Cast by underlying value between the two locking level enums.
                        locking.InventoryLockingLevel = (TordeniaInventoryLockingLevel)lockLevel;
                        locking.CardCode = cardCode;
                        locking.ItemCode = itemCode;
                        locking.LogisticUnitIdentKey = luid;
                        locking.StorageLocationCode = locationCode;
                        locking.QualityStatusCode = qualityStatusCode;
                        locking.TordeniaWhsCode = tordeniaWhsCode;
                        locking.ItemTransactionalInfoKey = itriKey;
                        // A sales order entry wins over an invoice entry. baseType, when given,
                        // replaces the default object type. With neither entry, the locking has no
                        // base document and is held for the customer.
                        if (salesOrderDocEntry.HasValue)
                        {
                            locking.BaseType = baseType ?? SboHelperBase.ConvertObjectTypeToString(SboObjectType.rSalesOrder);
                            locking.BaseEntry = salesOrderDocEntry;
                        }
                        else if (salesInvoiceDocEntry.HasValue)
                        {
                            locking.BaseType = baseType ?? SboHelperBase.ConvertObjectTypeToString(SboObjectType.rInvoice);
                            locking.BaseEntry = salesInvoiceDocEntry;
                        }

                        errors = IsNewBOValid(locking);
                        if (errors.Count > 0)
                        {
                            return Refuse(scope, errors[0]);
                        }

                        AddBO(locking);
                    }
                }

                scope.Complete();
            }

            // Null signals that the change was saved.
            return null;
        }

        /// <summary>A refusal comes before any change: the unchanged transaction is completed, so a caller's transaction goes on.</summary>
        private static FensanixError Refuse(TransactionScope scope, FensanixError error)
        {
            scope.Complete();
            return error;
        }
    }
}
