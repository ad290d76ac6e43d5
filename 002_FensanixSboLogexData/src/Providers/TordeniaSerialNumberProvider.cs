/*
 * Manages the stored serial-number records: it looks them up, creates them, reserves them from
 * pools and re-links them, and decides whether a given set of serials may be used on a given
 * document. IsSerialNumberAllowed picks a document-specific check by object type, and most of
 * those checks end in IsSerialNumberAllowedGeneralChecks, which runs the shared format,
 * reservation, itri, LUID and capacity checks. That method then hands the collected errors to an
 * external serial number controller plug-in, which returns the final list. The controller type and
 * the import interface type are resolved once from configuration and cached in static fields. The
 * warehouse-pair table is cached the same way, so every provider instance shares them.
 */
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
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Extensions.Interfacing;
using Fensanix.Sbo.Logex.Data.Generators.SerialNumberController;
using SerialNumberController = Fensanix.Sbo.Logex.Data.Generators.SerialNumberController;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Transactions;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for TORDENIA_SENU serial-number records. Besides plain CRUD it validates serial
    /// numbers per document type, reserves serials from pools, bulk-creates them and loads the
    /// serial number controller and import interface plug-ins configured under the SNCONTR and
    /// IPMXSN properties.
    /// </summary>
    public class TordeniaSerialNumberProvider : TordeniaDataInternalKeyProvider<TordeniaSerialNumber>
    {
        /// <summary>
        /// Class-wide logger, handed to every query helper and error factory so their messages are
        /// logged under this type.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Controller plug-in type resolved from the SNCONTR property. It stays null until a lookup
        /// succeeds, so a failed lookup is tried again on the next call.
        /// </summary>
        private static Type s_controllerType;
        /// <summary>
        /// Cache of warehouse pairs read from the database, keyed as "from|to", each mapped to
        /// whether the move needs serial numbers. It is filled on first use and never reloaded, so
        /// later changes to the source table are not seen while the process runs.
        /// </summary>
        private static TordeniaDictionary<string, Boolean> s_listOfWarehouseSerialMoves = null;
        /// <summary>
        /// Import interface plug-in type resolved from the IPMXSN property, cached and retried the
        /// same way as the controller type.
        /// </summary>
        private static Type s_interfaceType;

        //Constructor
        public TordeniaSerialNumberProvider()
            : base()
        {
            //Do not remove.
        }
        /// <summary>
        /// Binds the provider to an existing connection. The parameterless constructor leaves
        /// Connection to be assigned by the caller before any query runs.
        /// </summary>
        public TordeniaSerialNumberProvider(TordeniaDbConnection conn)
            : base()
        {
            this.Connection = conn;
        }

        /// <summary>
        /// Returns the key of the first matching row, or null when nothing matches. Null filters
        /// are passed to the query builder as they are, and GetCreateSerialNumberKey uses that to
        /// search across every itri, stock state and LUID.
        /// </summary>
        public Int32? GetSerialNumberKey(String itemCode, String serialNumber, Int32? itriKey, Boolean? inStock, Int32? luid)
        {
            Int32? internalKey = null;
            String query;

            // The query builder receives the connection's DbTool so the SQL fits the current
            // database server.
            query = SboCommands.GetQueryGetSerialNumberKey(itemCode, serialNumber, itriKey, inStock, luid, this.Connection.DbTool);
            using (ISboRecordset recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, this.Connection))
            {
                // Only the first row is read. If the filters match several rows, the key depends
                // on the order the query returns them in.
                if (!recordset.EoF)
                {
                    internalKey = recordset.GetTypedValue<Int32>("InternalKey");
                }
            }
            return internalKey;
        }

        /// <summary>
        /// Wraps the plain serial strings as SerialNumberInfo objects and looks them up with
        /// forceSpecificItri set to true, so matches are limited to the given itri as the query
        /// builder applies it.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> GetSerialNumberKeyList(String itemCode, Collection<String> serialNumbers, Int32? itriKey, Boolean? inStock, Int32? luid)
        {
            var serList = new Collection<SerialNumberInfo>();
            foreach (var item in serialNumbers)
            {
                var serialInfo = new SerialNumberInfo();
                serialInfo.SerialNumber = item;
                serList.Add(serialInfo);
            }
            return GetSerialNumberKeyList(itemCode, serList, itriKey, true, inStock, luid);
        }

        /// <summary>
        /// String-list overload without a best-before date. It forwards null for the date.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> GetSerialNumberKeyList(String itemCode, Collection<String> serialNumbers, Int32? itriKey, Boolean forceSpecificItri, Boolean? inStock, Int32? luid)
        {
            return GetSerialNumberKeyList(itemCode, serialNumbers, itriKey, forceSpecificItri, null, inStock, luid);
        }

        /// <summary>
        /// Wraps each serial string in a SerialNumberInfo with only SerialNumber filled, then uses
        /// the full lookup.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> GetSerialNumberKeyList(String itemCode, Collection<String> serialNumbers, Int32? itriKey, Boolean forceSpecificItri, DateTime? bestBeforeDate, Boolean? inStock, Int32? luid)
        {
            var serList = new Collection<SerialNumberInfo>();
            foreach (var item in serialNumbers)
            {
                var serialInfo = new SerialNumberInfo();
                serialInfo.SerialNumber = item;
                serList.Add(serialInfo);
            }
            return GetSerialNumberKeyList(itemCode, serList, itriKey, forceSpecificItri, bestBeforeDate, inStock, luid);
        }

        /// <summary>
        /// Overload with forceSpecificItri as an optional last parameter.
        /// GetCreateSerialNumberKeyList calls it with false and all filters null to find existing
        /// serials under any itri.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> GetSerialNumberKeyList(String itemCode, Collection<SerialNumberInfo> serialNumbers, Int32? itriKey, Boolean? inStock, Int32? luid, Boolean forceSpecificItri = true)
        {
            return GetSerialNumberKeyList(itemCode, serialNumbers, itriKey, forceSpecificItri, inStock, luid);
        }

        /// <summary>
        /// Forwards with a null best-before date.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> GetSerialNumberKeyList(String itemCode, Collection<SerialNumberInfo> serialNumbers, Int32? itriKey, Boolean forceSpecificItri, Boolean? inStock, Int32? luid)
        {
            return GetSerialNumberKeyList(itemCode, serialNumbers, itriKey, forceSpecificItri, null, inStock, luid);
        }

        /// <summary>
        /// Runs a single query for all requested serials and returns a dictionary from serial
        /// number to key details, one entry per returned row.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> GetSerialNumberKeyList(String itemCode, Collection<SerialNumberInfo> serialNumbers, Int32? itriKey, Boolean forceSpecificItri, DateTime? bestBeforeDate, Boolean? inStock, Int32? luid)
        {
            // Keys are compared ordinal and case-insensitive, so a requested "ab12" finds a stored
            // "AB12". GetCreateSerialNumberKeyList depends on this when it splits serials into
            // existing and new.
            var res = new TordeniaDictionary<String, SerialNumberDetails>(StringComparer.OrdinalIgnoreCase);

            var query = SboCommands.GetQueryGetSerialNumberKey(itemCode, serialNumbers, itriKey, forceSpecificItri, bestBeforeDate, inStock, luid, Connection.DbTool);
            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
            {
                while (!recordset.EoF)
                {
                    // SysNumber is read as nullable, so SystemSerialNumber stays null when the row
                    // has no linked system serial.
                    res.Add(recordset.GetTypedValue<String>("SerialNumber"), new SerialNumberDetails() { TordeniaInternalKey = recordset.GetTypedValue<Int32>("InternalKey"), SystemSerialNumber = recordset.GetTypedValue<Int32?>("SysNumber") });
                    recordset.MoveNext();
                }
            }
            return res;
        }

        /// <summary>
        /// Finds or creates one serial record and returns its key. The lookup ignores itri, stock
        /// state and LUID, so a serial that exists under any itri is reused rather than duplicated.
        /// </summary>
        public Int32 GetCreateSerialNumberKey(String itemCode, String serialNumber, Int32? itriKey, Boolean? inStock, String tordeniaWarehouseCode)
        {
            Int32? serialKey;

            // All filters except item and serial are null here, so the search covers every itri
            // and location.
            serialKey = this.GetSerialNumberKey(itemCode, serialNumber, itriKey, null, null);

            var provider = new TordeniaItemAllConnectionsProvider(Connection);
            // Item info comes from a cache. It decides whether the warehouse code is stored,
            // because only items with SAP serial numbers get a Tordenia warehouse on the record.
            var itemInfo = provider.GetCachedItemInfo(itemCode);
            // A new record is made only for a non-empty serial. An empty serial that is not found
            // leaves serialKey null, and the final .Value then throws InvalidOperationException.
            if (!serialKey.HasValue && !String.IsNullOrEmpty(serialNumber))
            {
                using (var bo = GetNewBO())
                {
                    //Use the properties of the provider to initialize a new object.
                    bo.ItriKey = itriKey;
                    // When inStock is not given, a new record defaults to in stock. For example,
                    // passing null with an SAP-serial item stores the warehouse code as well.
                    bo.InStock = inStock ?? true;
                    bo.SerialNumber = serialNumber;
                    bo.ItemCode = itemCode;
                    if (bo.InStock && itemInfo.HasSAPSerialNumber)
                    {
                        bo.TordeniaWarehouseCode = tordeniaWarehouseCode;
                    }
                    // AddBO returns the new key as an object, which is converted to Int32 here.
                    serialKey = Convert.ToInt32(this.AddBO(bo));
                }
            }
            //update the serial number when link is needed (eg. in case of deliveries)
            else if (serialKey.HasValue && inStock.HasValue)
            {
                // An existing record is only changed when the caller gives an explicit stock
                // state. With inStock null the key is returned and the record is left as it is.
                using (var bo = GetBO(serialKey.Value))
                {
                    bo.InStock = inStock.Value;
                    if (bo.InStock)
                    {
                        if (itemInfo.HasSAPSerialNumber)
                        {
                            bo.TordeniaWarehouseCode = tordeniaWarehouseCode;
                        }
                    }
                    else
                    {
                        // Going out of stock detaches the record from both its warehouse and its
                        // LUID.
                        bo.TordeniaWarehouseCode = null;
                        bo.LUID = null;
                    }
                    this.UpdateBO(bo);
                }
            }
            // At this point the key either came from the lookup or from the insert.
            return serialKey.Value;
        }

        /// <summary>
        /// Adds validation errors for a serial record on top of the base checks. It returns early
        /// when the item cannot be found, so later checks can assume item info exists.
        /// </summary>
        protected override void CheckBO(Collection<FensanixError> errors, TordeniaSerialNumber bo, bool baseDocumentIsClosing)
        {
            base.CheckBO(errors, bo, baseDocumentIsClosing);

            // Resolves the item that owns an itri key, to confirm the record's itri belongs to the
            // same item.
            var provider1 = new TordeniaItemTransactionalInfoProviderBase(Connection);

            if (!String.IsNullOrEmpty(bo.ItemCode))
            {
                var tordeniaIAColl = new TordeniaItemAllConnectionsProvider(Connection);
                var item = tordeniaIAColl.GetCachedItemInfo(bo.ItemCode);
                if (item == null)
                {
                    errors.Add(FensanixErrors.ItemNotFoundWithCode(s_log, bo.ItemCode));
                    return;
                }
                // Items with a batch number, a second batch number or a best-before date need an
                // itri. The only exception is a pooled serial that is not in stock. For example,
                // PoolCode "P1", InStock false and no itri adds no error, while the same record
                // with InStock true does.
                if (item.HasBatchnumber || item.HasSecondBatchNumber || item.HasBestBeforeDate)
                {
                    if (!bo.ItriKey.HasValue)
                    {
                        if (String.IsNullOrEmpty(bo.PoolCode) || bo.InStock)
                            errors.Add(FensanixErrors.ItriShouldBeSetForItem(s_log, bo.ItemCode, "TORDENIA_SENU"));
                    }
                }
                if (bo.ItriKey.HasValue)
                {
                    var itriItem = provider1.GetCachedItemCodeByItemTransactionalInfoKey(bo.ItriKey.Value);
                    // A missing itri and an itri of another item give the same error. The found
                    // item code is passed as an empty string when there is none.
                    if (itriItem == null || itriItem != bo.ItemCode)
                    {
                        errors.Add(FensanixErrors.ItriDoesNotBelongToItem(s_log, bo.ItemCode, bo.ItriKey.Value, itriItem == null ? "" : itriItem));
                    }
                }
                // LUID rules apply only to in-stock records: items that track location need a
                // LUID, and items that do not track location must not have one.
                if (bo.InStock)
                {
                    if (item.TrackLocationSerialNumber)
                    {
                        if (!bo.LUID.HasValue)
                        {
                            errors.Add(FensanixErrors.LUIDShouldBeSetForSerialNumberTrackingLocation(s_log, bo.ItemCode));
                        }
                    }
                    if (!item.TrackLocationSerialNumber)
                    {
                        if (bo.LUID.HasValue)
                        {
                            errors.Add(FensanixErrors.LUIDShouldNotBeSetForSerialNumberWithoutTrackingLocation(s_log, bo.ItemCode));
                        }
                    }
                }
                //Check for item managed with SAP serial numbers.
                if (!item.HasSerialNumber && !item.HasSAPSerialNumber)
                {
                    // The serial-support check runs after the other checks, so its error is added
                    // alongside any earlier ones before the method returns.
                    errors.Add(FensanixErrors.ItemDoesNotSupportSerialNumbers(s_log, bo.ItemCode));
                    return;
                }
            }
            else
            {
                // With no item code, none of the item-based checks can run, and the record's
                // internal key is reported instead.
                errors.Add(FensanixErrors.ItemCodeNotFilledIn(s_log, bo.InternalKey.ToString(), "TORDENIA_SENU"));
            }
        }

        /// <summary>
        /// Pick-list check without a best-before date. It forwards null for the date.
        /// </summary>
        private Collection<FensanixError> IsSerialNumberAllowedForPickList(Int32? docEntry, Int32? serialKey, Collection<String> serialNumbers, Int32? itriKey, Boolean? inStock, String tordeniaWarehouseCode, String sourceStorageLocationCode, String destinationStorageLocationCode, String itemCode, Int32? luid, Collection<Int32> listOfLineNumbers, Collection<String> fullListOfSerialNumbers, ref TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings)
        {
            return this.IsSerialNumberAllowedForPickList(docEntry, serialKey, serialNumbers, itriKey, null, inStock, tordeniaWarehouseCode, sourceStorageLocationCode, destinationStorageLocationCode, itemCode, luid, listOfLineNumbers, fullListOfSerialNumbers, ref warnings);
        }

        /// <summary>
        /// Pick-list validation. It runs three kinds of checks: links to this pick list, the
        /// general checks, and SAP stock in the source warehouse. The "already sent" and "already
        /// picked" warnings are added only when none of these found an error. The result is null
        /// when there are no errors.
        /// </summary>
        private Collection<FensanixError> IsSerialNumberAllowedForPickList(Int32? docEntry, Int32? serialKey, Collection<String> serialNumbers, Int32? itriKey, DateTime? bestBeforeDate, Boolean? inStock, String tordeniaWarehouseCode, String sourceStorageLocationCode, String destinationStorageLocationCode, String itemCode, Int32? luid, Collection<Int32> listOfLineNumbers, Collection<String> fullListOfSerialNumbers, ref TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings)
        {
            Collection<FensanixError> listOfErrors = new Collection<FensanixError>();
            String query;

            //Check if serial number is already on this pick list
            query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(serialKey, serialNumbers, itriKey, "TORDENIA_PLHE", null, null, inStock, null,
                itemCode, "TORDENIA_PLHE", docEntry, listOfLineNumbers, null, true, null, null, Connection.DbTool);
            // Each row returned by the link query is one serial already tied to this pick list
            // document and these line numbers. Each row becomes its own error.
            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
            {
                while (!recordset.EoF)
                {
                    listOfErrors.Add(FensanixErrors.SerialNumberAlreadyLinkedToPickList(s_log, recordset.GetTypedValue<String>("SerialNumber"), itemCode));
                    recordset.MoveNext();
                }
            }

            // The general checks take the collected list, add to it, and may return null when it
            // ends up empty. That is why the later code checks for null before adding.
            listOfErrors = this.IsSerialNumberAllowedGeneralChecks("TORDENIA_PLHE", docEntry, serialKey, serialNumbers, itriKey, bestBeforeDate, inStock, tordeniaWarehouseCode, null, sourceStorageLocationCode, destinationStorageLocationCode, itemCode, null, false, null, null, luid, listOfErrors, fullListOfSerialNumbers, ref warnings);

            var tordeniaWareProvider = new TordeniaOseProvider(Connection);
            // Throws if the Tordenia warehouse code has no warehouse info, because the result is
            // dereferenced directly.
            var sboWarehouseCode = tordeniaWareProvider.GetTordeniaWarehouseInfo(tordeniaWarehouseCode).SboWarehouseCode;
            //check if all serial numbers are in stock in picked warehouse
            query = SboCommands.GetQueryGetExistingSAPSerialNumbers(itemCode, serialNumbers.ToList(), Connection.DbCultureInfo, Connection.DbTool);
            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
            {
                while (!recordset.EoF)
                {
                    // DistNumber is the SAP distribution number, so the follow-up stock query is
                    // run per SAP serial.
                    var serNum = recordset.GetTypedValue<String>("DistNumber");
                    query = SboCommands.GetQueryGetSAPSerialNumberStockQuantityInWarehouse(itemCode, serNum, sboWarehouseCode, Connection.DbCultureInfo, Connection.DbTool);
                    using (var subRecordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                    {
                        Double quantity = 0;
                        while (!subRecordset.EoF)
                        {
                            // If the stock query returns several rows, only the last row's
                            // quantity counts.
                            quantity = subRecordset.GetTypedValue<Double>("Quantity");
                            subRecordset.MoveNext();
                        }
                        // A serial counts as out of stock only when the quantity read is exactly
                        // zero. A serial with no stock rows also stays at the starting value 0 and
                        // is reported.
                        if (quantity == 0)
                        {
                            if (listOfErrors == null)
                            {
                                listOfErrors = new Collection<FensanixError>();
                            }
                            listOfErrors.Add(FensanixErrors.SerialNumberNotInStock(s_log, serNum));
                        }
                    }
                    recordset.MoveNext();
                }
            }

            if (listOfErrors == null || listOfErrors.Count == 0)
            {
                // Warnings are gathered only on an error-free result and only when the
                // controller's SC-WSSP parameter is set.
                if (WarnForSentSerialNumberOnPicking())
                {
                    // Looks for links of these serials to object type 15 documents for the item,
                    // with no itri or stock filter. Each hit becomes an "already sent" warning
                    // showing that document's DocNum.
                    query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(serialKey, serialNumbers, null, "15", null, null, null, null,
                        itemCode, null, null, null, null, false, null, null, Connection.DbTool);
                    using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                    {
                        // The caller's warning dictionary is created only when there is something
                        // to add, so a caller that passed null still gets null back when there are
                        // no warnings.
                        if (!recordset.EoF && warnings == null)
                        {
                            warnings = new TordeniaDictionary<string, SerialNumberController.SerialNumberWarnReply>();
                        }
                        while (!recordset.EoF)
                        {
                            var serialNumber = recordset.GetTypedValue<String>("SerialNumber");
                            // Only the first warning per serial is kept. A serial that is both
                            // sent and picked keeps the "already sent" message, because that query
                            // runs first.
                            if (!warnings.ContainsKey(serialNumber))
                            {
                                var serialWarnReply = new SerialNumberController.SerialNumberWarnReply();
                                serialWarnReply.MessageKey = "MSG_ERROR_WARN_SERIAL_NUMBER_ALREADY_SENT";
                                serialWarnReply.MessageParams = new object[] { serialNumber, recordset.GetTypedValue<Int32>("DocNum") };
                                warnings.Add(recordset.GetTypedValue<String>("SerialNumber"), serialWarnReply);
                            }
                            recordset.MoveNext();
                        }
                    }

                    // Same link query as the first pick-list check but with the boolean argument
                    // false. Each hit becomes an "already picked" warning instead of an error.
                    query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(serialKey, serialNumbers, itriKey, "TORDENIA_PLHE", null, null, inStock, null,
                        itemCode, "TORDENIA_PLHE", docEntry, listOfLineNumbers, null, false, null, null, Connection.DbTool);
                    using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                    {
                        if (!recordset.EoF && warnings == null)
                        {
                            warnings = new TordeniaDictionary<string, SerialNumberController.SerialNumberWarnReply>();
                        }
                        while (!recordset.EoF)
                        {
                            var serialNumber = recordset.GetTypedValue<String>("SerialNumber");
                            if (!warnings.ContainsKey(serialNumber))
                            {
                                var serialWarnReply = new SerialNumberController.SerialNumberWarnReply();
                                serialWarnReply.MessageKey = "MSG_ERROR_WARN_SERIAL_NUMBER_ALREADY_PICKED";
                                serialWarnReply.MessageParams = new object[] { serialNumber, recordset.GetTypedValue<Int32>("DocNum") };
                                warnings.Add(recordset.GetTypedValue<String>("SerialNumber"), serialWarnReply);
                            }
                            recordset.MoveNext();
                        }
                    }
                }
            }
            // An empty error list is turned into null, and a null list stays null, so callers only
            // need to test for null.
            return listOfErrors != null && listOfErrors.Count == 0 ? null : listOfErrors;
        }

        /// <summary>
        /// Receiving check for object types 20 and 22. A serial that still has any in-stock
        /// document link is refused, and then the general checks run in create-new-stock mode.
        /// </summary>
        private Collection<FensanixError> IsSerialNumberAllowedForPurchaseDelivery(Int32? serialKey, Collection<String> serialNumbers, Int32? itriKey, Boolean? inStock, String tordeniaWarehouseCode, String sourceStorageLocationCode, String destinationStorageLocationCode, Int32? baseEntry, String baseType, String itemCode, Collection<String> fullListOfSerialNumbers, ref TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings)
        {
            Collection<FensanixError> listOfErrors = new Collection<FensanixError>();

            //check if the serial number has no link and it is in stock. You can not receive 2 times a serial number
            //Within PO-Supplier, you can not receive the same serial number a second time via GR for personnal, delivery for quality , because we have combined goods receipt POs.
            //within PO-OEVS, we have two document where we first have GR personnal and on delivered PO goods receipt quality
            var provider = new TordeniaSerialNumberLinkToDocumentProvider(Connection);
            // The link search filters only by serial, itri, stock state and item. The base
            // document arguments are null, so a link to any document counts.
            var linkedSerial = provider.GetLinkedDocumentSerialNumber(serialKey: serialKey, serialNumbers: serialNumbers, itriKey: itriKey, baseType: null, baseEntry: null, baseLine: null, inStock: inStock, tordeniaWarehouseCode: null,
                itemCode: itemCode);

            // Each linked serial found adds one "already in stock" error. The count test inside is
            // true whenever the loop body runs.
            foreach (var item in linkedSerial.Keys)
            {
                //If there is a link = serial is still registered for this purchase order - and the serial is used on another document = it is still in stock
                if (linkedSerial.Count > 0)
                {
                    listOfErrors.Add(FensanixErrors.SerialNumberAlreadyInStock(s_log, item));//first a general check
                }
            }
            // Both 20 and 22 run the general checks as object type "20", with
            // isForCreatingNewStock true. That enables the "already in stock with this itri" check
            // and skips the free-serial capacity checks.
            listOfErrors = this.IsSerialNumberAllowedGeneralChecks("20", null, serialKey, serialNumbers, itriKey, inStock, tordeniaWarehouseCode, null, sourceStorageLocationCode, destinationStorageLocationCode, itemCode, null, true, baseEntry, baseType, null, listOfErrors, fullListOfSerialNumbers, ref warnings);
            return listOfErrors != null && listOfErrors.Count == 0 ? null : listOfErrors;
        }
        /// <summary>
        /// Convenience overload for callers with no warnings dictionary. The requested serials also
        /// serve as the full list, so the counts of new serials are based on this call's serials
        /// only.
        /// </summary>
        public Collection<FensanixError> IsSerialNumberAllowed(String objectType, Int32? docEntry, Int32? serialKey, Collection<String> serialNumbers, Int32? itriKey, Boolean? inStock, String sourceTordeniaWarehouseCode, String destinationTordeniaWarehouseCode, String sourceStorageLocationCode, String destinationStorageLocationCode, Int32? baseEntry, String baseType, String itemCode, Int32? srcLuid, Int32? dstLuid, Collection<Int32> listOfLineNumbers = null)
        {
            TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings = null;
            // The warnings gathered here are dropped. Only the errors reach the caller.
            return this.IsSerialNumberAllowed(objectType, docEntry, serialKey, serialNumbers, itriKey, inStock, sourceTordeniaWarehouseCode, destinationTordeniaWarehouseCode, sourceStorageLocationCode, destinationStorageLocationCode, baseEntry, baseType, itemCode, srcLuid, dstLuid, listOfLineNumbers, serialNumbers, ref warnings);
        }

        public Collection<FensanixError> IsSerialNumberAllowed(String objectType, Int32? docEntry, Int32? serialKey, Collection<String> serialNumbers, Int32? itriKey, Boolean? inStock, String sourceTordeniaWarehouseCode, String destinationTordeniaWarehouseCode, String sourceStorageLocationCode, String destinationStorageLocationCode, Int32? baseEntry, String baseType, String itemCode, Int32? srcLuid, Int32? dstLuid, Collection<Int32> listOfLineNumbers, Collection<String> fullListOfSerialNumbers, ref TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings)
        {
            // Forwards with a null best-before date. Only the pick-list path uses that date.
            return this.IsSerialNumberAllowed(objectType, docEntry, serialKey, serialNumbers, itriKey, null, inStock, sourceTordeniaWarehouseCode, destinationTordeniaWarehouseCode, sourceStorageLocationCode, destinationStorageLocationCode, baseEntry, baseType, itemCode, srcLuid, dstLuid, listOfLineNumbers, fullListOfSerialNumbers, ref warnings);
        }

        /// <summary>
        /// Dispatches on the SAP or Tordenia object type. Unknown types return null, which callers
        /// read as "no errors".
        /// </summary>
        public Collection<FensanixError> IsSerialNumberAllowed(String objectType, Int32? docEntry, Int32? serialKey, Collection<String> serialNumbers, Int32? itriKey, DateTime? bestBeforeDate, Boolean? inStock, String sourceTordeniaWarehouseCode, String destinationTordeniaWarehouseCode, String sourceStorageLocationCode, String destinationStorageLocationCode, Int32? baseEntry, String baseType, String itemCode, Int32? srcLuid, Int32? dstLuid, Collection<Int32> listOfLineNumbers, Collection<String> fullListOfSerialNumbers, ref TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings)
        {
            // Warehouse and LUID arguments are passed in different roles per type. A pick list
            // gets the source warehouse and srcLuid as its only warehouse and LUID. A receipt or
            // return gets the source warehouse as its warehouse. A transfer request gets both.
            switch (objectType)
            {
                // Both Tordenia move object types share one check, and that check always runs the
                // general checks as "TORDENIA_MVHE".
                case "TORDENIA_MVHE":
                case "TORDENIA_MOHE":
                    return this.IsSerialNumberAllowedForMove(serialKey, serialNumbers, itriKey, inStock, sourceTordeniaWarehouseCode, destinationTordeniaWarehouseCode, sourceStorageLocationCode, destinationStorageLocationCode, baseEntry, baseType, itemCode, srcLuid, dstLuid, fullListOfSerialNumbers, ref warnings);
                case "TORDENIA_PLHE":
                    return this.IsSerialNumberAllowedForPickList(docEntry, serialKey, serialNumbers, itriKey, bestBeforeDate, inStock, sourceTordeniaWarehouseCode, sourceStorageLocationCode, destinationStorageLocationCode, itemCode, srcLuid, listOfLineNumbers, fullListOfSerialNumbers, ref warnings);
                case "20": //SAP Objects do not seem to have constants, so for now we need to put them in a string.
                case "22":
                    return this.IsSerialNumberAllowedForPurchaseDelivery(serialKey, serialNumbers, itriKey, inStock, sourceTordeniaWarehouseCode, sourceStorageLocationCode, destinationStorageLocationCode, baseEntry, baseType, itemCode, fullListOfSerialNumbers, ref warnings);
                case "16":
                    return this.IsSerialNumberAllowedForSalesReturn(serialKey, serialNumbers, itriKey, inStock, sourceTordeniaWarehouseCode, sourceStorageLocationCode, destinationStorageLocationCode, baseEntry, baseType, itemCode, fullListOfSerialNumbers, ref warnings);
                case "21":
                    return this.IsSerialNumberAllowedForPurchaseReturn(serialKey, serialNumbers, itriKey, inStock, sourceTordeniaWarehouseCode, sourceStorageLocationCode, baseEntry, baseType, itemCode, srcLuid, fullListOfSerialNumbers, ref warnings);
                case "1250000001": //OWTQ
                    return IsSerialNumberAllowedForInventoryTransferRequest(serialNumbers, itriKey, itemCode, docEntry, listOfLineNumbers, inStock, destinationTordeniaWarehouseCode, destinationStorageLocationCode, sourceTordeniaWarehouseCode, fullListOfSerialNumbers, ref warnings);
                default:
                    break;

            }
            return null;
        }

        /// <summary>
        /// Transfer request check for OWTQ. It always checks the format. The SAP stock and capacity
        /// checks, or the general checks for non-SAP items, run only when line numbers and a
        /// document entry are given and no source warehouse is set.
        /// </summary>
        private Collection<FensanixError> IsSerialNumberAllowedForInventoryTransferRequest(Collection<String> serialNumbers, Int32? itriKey, String itemCode, Int32? docEntry, Collection<Int32> listOfLineNumbers, Boolean? inStock, String destinationTordeniaWarehouseCode, String destinationStorageLocationCode, String sourceTordeniaWarehouseCode, Collection<String> fullListOfSerialNumbers, ref TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings)
        {
            Collection<FensanixError> listOfErrors = new Collection<FensanixError>();

            var provider = new TordeniaItemAllConnectionsProvider(Connection);
            // The item info is read before the format check.
            TordeniaItemInfo itemInfo = provider.GetCachedItemInfo(itemCode);

            //Verify the format of the serial number
            String serialNumberFormat = itemInfo.SerialNumberFormat;
            if (!String.IsNullOrEmpty(serialNumberFormat))
            {
                foreach (var serialNumber in serialNumbers)
                {
                    // The format is matched as a regular expression anywhere in the serial (see
                    // SerialNumberMatchesFormat). An unanchored format can therefore accept
                    // serials with extra characters.
                    if (!SerialNumberMatchesFormat(serialNumber, serialNumberFormat))
                    {
                        listOfErrors.Add(FensanixErrors.SerialNumberDoesNotMatchFormat(s_log, serialNumber, itemCode, itemInfo.SerialNumberFormat));
                    }
                }
            }

            // With a source warehouse set, or without line numbers or a document entry, the method
            // returns after the format check.
            if (listOfLineNumbers != null && listOfLineNumbers.Count > 0 && docEntry.HasValue && String.IsNullOrEmpty(sourceTordeniaWarehouseCode))
            {
                if (itemInfo.HasSAPSerialNumber)
                {
                    String query;
                    // Items managed per request document only need every serial to exist in SAP
                    // stock outside Tordenia-managed warehouses. Other SAP-serial items also get
                    // the capacity and "already used" checks.
                    if(itemInfo.ManageMethod == SboItemManageMethod.RqDoc)
                    {
                        // Starts from every requested serial and crosses off each one found on any
                        // of the request lines. Whatever is left does not exist.
                        var nonExistantSerialNumbers = new List<String>(fullListOfSerialNumbers);

                        // This rules out the obvious case where serial numbers doesn't even exist in the system.
                        foreach (Int32 lineNumber in listOfLineNumbers)
                        {
                            // Passing no warehouse makes the query search the stock of all
                            // warehouses not managed by Tordenia.
                            query = SboCommands.GetSAPSerialNumbersFromStockInWhsNotManagedByTordeniaForWhsTransferRequest(fullListOfSerialNumbers, itemCode: itemCode, tordeniaWarehouseCode: null, docEntry: (Int32)docEntry, lineNumber: lineNumber, dbTool: Connection.DbTool);

                            // One query per request line. A serial found on any line counts as
                            // existing.
                            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                            {
                                while (!recordset.EoF)
                                {
                                    var distNumber = recordset.GetTypedValue<String>("DistNumber");
                                    if (nonExistantSerialNumbers.Contains(distNumber))
                                    {
                                        // Remove drops one occurrence per returned row. A serial
                                        // listed twice in the full list needs two matching rows to
                                        // be fully crossed off.
                                        nonExistantSerialNumbers.Remove(distNumber);
                                    }
                                    recordset.MoveNext();
                                }
                            }
                        }

                        if (nonExistantSerialNumbers.Count > 0)
                        {
                            listOfErrors.Add(FensanixErrors.SerialNumbersDoNotExist(s_log, nonExistantSerialNumbers, itemCode));
                        }
                    }
                    else
                    {
                        var alreadyInStockSerialNumbers = new List<String>();
                        // The not-found list starts as a copy of the full list, as in the branch
                        // above.
                        var nonExistantSerialNumbers = new List<String>(fullListOfSerialNumbers);   

                        // This rules out the obvious case where serial numbers doesn't even exist in the system.
                        foreach (Int32 lineNumber in listOfLineNumbers)
                        {
                            query = SboCommands.GetSAPSerialNumbersFromStockInWhsNotManagedByTordeniaForWhsTransferRequest(fullListOfSerialNumbers, itemCode: itemCode, tordeniaWarehouseCode: null, docEntry: (Int32)docEntry, lineNumber: lineNumber, dbTool: Connection.DbTool);

                            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                            {
                                while (!recordset.EoF)
                                {
                                    var distNumber = recordset.GetTypedValue<String>("DistNumber");
                                    // The SerialNumber column holds the serial already tied to a
                                    // document. When it is non-empty, the serial is recorded once
                                    // in the "already used" list.
                                    var serialNumber = recordset.GetTypedValue<String>("SerialNumber");

                                    if (nonExistantSerialNumbers.Contains(distNumber))
                                    {
                                        nonExistantSerialNumbers.Remove(distNumber);
                                    }
                                    /* If a serial is already tied to another document but not Tordenia managed
                                       The system should notify the user. Unless the serial is already correctly assigned, in which case no error would occur */
                                    if (!String.IsNullOrEmpty(serialNumber) && !alreadyInStockSerialNumbers.Contains(serialNumber))
                                    {
                                        alreadyInStockSerialNumbers.Add(serialNumber);
                                    }

                                    recordset.MoveNext();
                                }
                            }                        
                        }

                        // This handles the case where, for example, 1000 serial numbers are required but 500 already exist. That should raise an error.
                        if(nonExistantSerialNumbers.Count > 0)
                        {
                            // How Many Serial Numbers Are Empty?
                            var numberOfEmptySerialNumbers = 0;
                            // Only the first request line is used to count empty serial slots,
                            // even when several lines were given.
                            var firstLineId = listOfLineNumbers.First();
                            query = SboCommands.GetNumberOfEmptySAPSerialNumbersFromStockInWhsNotManagedByTordeniaForWhsTransferRequest(itemCode: itemCode, docEntry: (Int32)docEntry, lineNumber: firstLineId, dbTool: Connection.DbTool);
                            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                            {
                                if (!recordset.EoF)
                                {
                                    // Column 0 holds the count of empty serial slots for the
                                    // request line.
                                    numberOfEmptySerialNumbers = recordset.GetTypedValue<Int32>(0);
                                }
                            }

                            // How Many Serial Numbers Aren't Empty But Aren't Known To SAP?
                            query = SboCommands.GetNumberOfASNSerialNumbersNotKnownBySAPFromStockInWhsNotManagedByTordeniaForWhsTransferRequest(itemCode: itemCode, dbTool: Connection.DbTool);
                            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                            {
                                if (!recordset.EoF)
                                {
                                    // Slots already taken by ASN serials that SAP does not know
                                    // are subtracted. For example, 10 empty slots minus 4 such ASN
                                    // serials leaves 6. Needing 8 new serials then gives an error
                                    // with 8 and 6.
                                    numberOfEmptySerialNumbers = numberOfEmptySerialNumbers - recordset.GetTypedValue<Int32>(0);
                                }
                            }

                            if (numberOfEmptySerialNumbers < nonExistantSerialNumbers.Count)
                            {
                                // The error carries the needed count and the available count, with
                                // no itri or LUID.
                                listOfErrors.Add(FensanixErrors.MaximumSerialNumberInStockIsReached(s_log, nonExistantSerialNumbers.Count, numberOfEmptySerialNumbers, null, null));
                            }
                        }

                        if(alreadyInStockSerialNumbers.Count > 0)
                        {
                            // One error lists every serial already tied to another document, added
                            // after any capacity error.
                            listOfErrors.Add(FensanixErrors.SerialNumbersAlreadyUsed(s_log, alreadyInStockSerialNumbers, itemCode));
                        }
                    }
                }
                else
                {
                    // Items without SAP serial numbers run the general checks against the
                    // destination warehouse and storage location, in create-new-stock mode.
                    listOfErrors = IsSerialNumberAllowedGeneralChecks("1250000001", null, null, serialNumbers, itriKey, inStock, null, destinationTordeniaWarehouseCode, null, destinationStorageLocationCode, itemCode, null, true, null, null, null, listOfErrors, fullListOfSerialNumbers, ref warnings);
                }
            }

            return listOfErrors != null && listOfErrors.Count == 0 ? null : listOfErrors;
        }


        /// <summary>
        /// Move check. It first checks membership in the base document and links that block a LUID
        /// change. Then it runs the general checks for "TORDENIA_MVHE", which receive the errors
        /// collected so far.
        /// </summary>
        private Collection<FensanixError> IsSerialNumberAllowedForMove(Int32? serialKey, Collection<String> serialNumbers, Int32? itriKey, Boolean? inStock, String sourceTordeniaWarehouseCode, String destinationTordeniaWarehouseCode, String sourceStorageLocationCode, String destinationStorageLocationCode, Int32? baseEntry, String baseType, String itemCode, Int32? srcLuid, Int32? dstLuid, Collection<String> fullListOfSerialNumbers, ref TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings)
        {
            Collection<FensanixError> listOfErrors = new Collection<FensanixError>();
            String query;

            var provider = new TordeniaItemAllConnectionsProvider(Connection);
            TordeniaItemInfo itemInfo = provider.GetCachedItemInfo(itemCode);

            //bug 14123 - Moving the SN back to the original warehouse and undoing the base document should give no errors => griprec is OK in case of Undopicking
            if (baseEntry.HasValue)
            {
                // Loads every serial linked to the base document, for any item, and keeps only
                // rows whose item and itri equal the request's. A null itriKey matches only rows
                // with a null itri.
                query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(null, null, null, baseType, baseEntry, null, null, null, null, null, null, null, null, false, null, null, Connection.DbTool);
                using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                {
                    if (!recordset.EoF)
                    {
                        var listOfSelectedSerialNumbers = new Collection<String>();
                        while (!recordset.EoF)
                        {
                            if (recordset.GetTypedValue<String>("ItemCode") == itemCode && recordset.GetTypedValue<Int32?>("ItriKey") == itriKey)
                            {
                                listOfSelectedSerialNumbers.Add(recordset.GetTypedValue<String>("SerialNumber"));
                            }
                            recordset.MoveNext();
                        }
                        // The per-serial check runs only when the number of matching linked
                        // serials differs from the number requested. Equal counts are accepted as
                        // they stand.
                        if (listOfSelectedSerialNumbers.Count != serialNumbers.Count)
                        {
                            foreach (var item in serialNumbers)
                            {
                                if (!listOfSelectedSerialNumbers.Contains(item))
                                {
                                    listOfErrors.Add(FensanixErrors.SerialNumberNotLinkedToDocument(s_log, item, itemCode, itriKey, baseType));
                                }
                            }
                        }
                    }
                }
            }
            //check if LUID is present on other linked documents
            if (dstLuid.HasValue && dstLuid != srcLuid)
            {
                if (itemInfo.TrackLocationSerialNumber)
                {
                    //if moving to another LUID then check if the serialnumer is not already in use
                    //the full-check is not needed as then the serialnumber would not be part of the inventory in this case.
                    query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(serialKey, serialNumbers, itriKey, "17", null, null, null, null, null, null, null, null, null, true, null, null, Connection.DbTool);
                    using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                    {
                        while (!recordset.EoF)
                        {
                            if (srcLuid == recordset.GetTypedValue<Int32?>("LUID"))
                            {
                                listOfErrors.Add(FensanixErrors.SerialNumberMoveToOtherLUIDNotAllowedBecauseOfLink(s_log, recordset.GetTypedValue<String>("SerialNumber"), itemCode, itriKey, srcLuid, recordset.GetTypedValue<String>("BaseType"), recordset.GetTypedValue<Int32?>("BaseEntry")));
                            }
                            recordset.MoveNext();
                        }
                    }

                    // Each later link query runs only if the earlier ones found nothing, so at
                    // most one kind of link error is reported.
                    if (listOfErrors.Count == 0)
                    {
                        query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(serialKey, serialNumbers, itriKey, "TORDENIA_PLPH", null, null, null, null, null, null, null, null, null, true, null, null, Connection.DbTool);
                        using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                        {
                            while (!recordset.EoF)
                            {
                                if (srcLuid == recordset.GetTypedValue<Int32?>("LUID"))
                                {
                                    listOfErrors.Add(FensanixErrors.SerialNumberMoveToOtherLUIDNotAllowedBecauseOfLink(s_log, recordset.GetTypedValue<String>("SerialNumber"), itemCode, itriKey, srcLuid, recordset.GetTypedValue<String>("BaseType"), recordset.GetTypedValue<Int32?>("BaseEntry")));
                                }
                                recordset.MoveNext();
                            }
                        }
                    }

                    if (listOfErrors.Count == 0)//move to TORDENIA_PLHE
                    {
                        // A base type of "UNDO_TORDENIA_PLHE" marks an undo of picking. It flips
                        // the boolean argument of the pick-list link query and changes what counts
                        // as an error.
                        bool undoPicking = baseType == "UNDO_TORDENIA_PLHE";
                        query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(serialKey, serialNumbers, itriKey, "TORDENIA_PLHE", null, null, null, null, null, null, null, null, null, !undoPicking, baseEntry, baseType, Connection.DbTool);
                        using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                        {
                            // For a normal move, pick-list links on the source LUID block it, as
                            // with the other link types.
                            if (!undoPicking)
                            {
                                while (!recordset.EoF)
                                {
                                    if (srcLuid == recordset.GetTypedValue<Int32?>("LUID"))
                                    {
                                        listOfErrors.Add(FensanixErrors.SerialNumberMoveToOtherLUIDNotAllowedBecauseOfLink(s_log, recordset.GetTypedValue<String>("SerialNumber"), itemCode, itriKey, srcLuid, recordset.GetTypedValue<String>("BaseType"), recordset.GetTypedValue<Int32?>("BaseEntry")));
                                    }
                                    recordset.MoveNext();
                                }
                            }
                            else
                            {
                                // When undoing picking, the serials must still be linked to a pick
                                // list. No row at all gives one error listing every requested
                                // serial.
                                if (recordset.EoF)
                                {
                                    listOfErrors.Add(FensanixErrors.UndoPickingSerialNumberMoveNotAllowedBecauseNOLinkedPicklist(s_log, serialNumbers, itemCode, itriKey));
                                }
                            }
                        }
                    }
                }
            }

            //query TORDENIA_MVHE
            listOfErrors = IsSerialNumberAllowedGeneralChecks("TORDENIA_MVHE", null, serialKey, serialNumbers, itriKey, inStock, sourceTordeniaWarehouseCode, destinationTordeniaWarehouseCode, sourceStorageLocationCode, destinationStorageLocationCode, itemCode, null, false, baseEntry, baseType, srcLuid, listOfErrors, fullListOfSerialNumbers, ref warnings);
            return listOfErrors != null && listOfErrors.Count == 0 ? null : listOfErrors;
        }

        /// <summary>
        /// Sales return check (object type 16). It runs the general checks first, in
        /// create-new-stock mode, and then requires each serial to belong to the base document when
        /// one is given.
        /// </summary>
        private Collection<FensanixError> IsSerialNumberAllowedForSalesReturn(Int32? serialKey, Collection<String> serialNumbers, Int32? itriKey, Boolean? inStock, String tordeniaWarehouseCode, String sourceStorageLocationCode, String destinationStorageLocationCode, Int32? baseEntry, String baseType, String itemCode, Collection<String> fullListOfSerialNumbers, ref TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings)
        {
            //perform standard checks
            Collection<FensanixError> listOfErrors = new Collection<FensanixError>();
            listOfErrors = IsSerialNumberAllowedGeneralChecks("16", null, serialKey, serialNumbers, itriKey, inStock, tordeniaWarehouseCode, null, sourceStorageLocationCode, destinationStorageLocationCode, itemCode, null, true, baseEntry, baseType, null, listOfErrors, fullListOfSerialNumbers, ref warnings);
            // The general checks may return null, and the base-document check below needs a list
            // to add to.
            if (listOfErrors == null)
            {
                listOfErrors = new Collection<FensanixError>();
            }

            //Check if the serialnumber is part of the base document
            var provider = new TordeniaSerialNumberLinkToDocumentProvider(Connection);
            if (!String.IsNullOrEmpty(baseType) && baseEntry.HasValue)
            {
                //cehck if serial is in the base document
                var linkedSerial = provider.GetLinkedDocumentSerialNumber(serialKey: null, serialNumbers: null, itriKey: null, baseType: baseType, baseEntry: baseEntry, baseLine: null, inStock: null, tordeniaWarehouseCode: null, itemCode: itemCode);
                // Flattens the internal keys of all linked serials so that a lone serialKey can
                // also be checked against the base document.
                var serialKeys = linkedSerial.SelectMany(x => x.Value).ToList();
                // A base document with no linked serials for the item skips the check completely.
                // Any serial is then accepted.
                if (linkedSerial.Count > 0)
                {
                    foreach (var newSerial in serialNumbers)
                    {
                        if (!linkedSerial.ContainsKey(newSerial))
                        {
                            listOfErrors.Add(FensanixErrors.SerialNumberWasNotPartOfBaseDocument(s_log, newSerial, baseType, baseEntry.Value, null, "16"));
                        }
                    }
                    if (serialKey.HasValue && !serialKeys.Contains(serialKey.Value))
                    {
                        // A serial given only by key is shown as its key in brackets. For example,
                        // key 42 appears as "[42]".
                        listOfErrors.Add(FensanixErrors.SerialNumberWasNotPartOfBaseDocument(s_log, String.Format("[{0}]", serialKey.Value), baseType, baseEntry.Value, null, "16"));
                    }
                }
            }
            // The list is never null here, so an empty list becomes null.
            return listOfErrors.Count != 0 ? listOfErrors : null;
        }

        /// <summary>
        /// Purchase return check (object type 21). It only runs the general checks, with the source
        /// warehouse, storage location and LUID, outside create-new-stock mode. That enables the
        /// LUID and free-slot checks.
        /// </summary>
        private Collection<FensanixError> IsSerialNumberAllowedForPurchaseReturn(Int32? serialKey, Collection<String> serialNumbers, Int32? itriKey, Boolean? inStock, String tordeniaWarehouseCode, String sourceStorageLocationCode, Int32? baseEntry, String baseType, String itemCode, Int32? luid, Collection<String> fullListOfSerialNumbers, ref TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings)
        {
            Collection<FensanixError> listOfErrors = new Collection<FensanixError>();
            listOfErrors = IsSerialNumberAllowedGeneralChecks("21", null, serialKey, serialNumbers, itriKey, inStock, tordeniaWarehouseCode, null, sourceStorageLocationCode, null, itemCode, null, false, baseEntry, baseType, luid, listOfErrors, fullListOfSerialNumbers, ref warnings);
            return listOfErrors != null && listOfErrors.Count == 0 ? null : listOfErrors;
        }
        //public methods
        public Collection<String> CreateSerialNumberRange(String startSerialNumber, String endSerialNumber, DocumentRef docRef)
        {
            Collection<String> createdSerialNumbers = new Collection<String>();
            var controller = GetSerialNumberController();
            TordeniaDictionary<String, TordeniaParameterValue> parameters = GetParametersSerialNumberController();
            if (controller != null && parameters != null)
            {
                createdSerialNumbers = controller.CreateSerialNumberRange(parameters, startSerialNumber, endSerialNumber, docRef);
            }
            return createdSerialNumbers;
        }
        /// <summary>
        /// Tells the controller plug-in that serials were added for a document and returns its
        /// count. The result is 0 when no controller or parameters are available.
        /// </summary>
        public Int32 SerialNumbersAdded(Collection<String> createdSerialNumbers, DocumentRef docRef)
        {
            Int32 added = 0;
            var controller = GetSerialNumberController();
            TordeniaDictionary<String, TordeniaParameterValue> parameters = GetParametersSerialNumberController();
            if (controller != null && parameters != null)
            {
                added = controller.SerialNumbersAdded(parameters, createdSerialNumbers, docRef);
            }
            return added;
        }
        /// <summary>
        /// String overload. It wraps each serial in a SerialNumberInfo and uses one stock state
        /// both for updating existing serials and, defaulting to true, for inserting new ones.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> GetCreateSerialNumberKeyList(String itemCode, Collection<String> serialNumbers, Int32? itriKey, Boolean? inStock, Boolean useDirectInsert, Int32? luid, String tordeniaWarehouseCode, Int32? packedOnLuid = null)
        {
            var serList = new Collection<SerialNumberInfo>();
            foreach (var item in serialNumbers)
            {
                var serialInfo = new SerialNumberInfo();
                serialInfo.SerialNumber = item;
                serList.Add(serialInfo);
            }

            return this.GetCreateSerialNumberKeyList(itemCode, serList, itriKey, inStock, useDirectInsert, luid, tordeniaWarehouseCode, packedOnLuid);
        }
        /// <summary>
        /// Overload that keeps the update and insert stock states apart. For example,
        /// inStockForUpdate null leaves existing serials untouched while new ones are inserted with
        /// inStockForInsert. The packing LUID is always null.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> GetCreateSerialNumberKeyList(String itemCode, Collection<String> serialNumbers, Int32? itriKey, Boolean? inStockForUpdate, Boolean useDirectInsert, Int32? luid, String tordeniaWarehouseCode, Boolean inStockForInsert)
        {
            var newSerialNumbers = new Collection<SerialNumberInfo>();
            foreach (var item in serialNumbers)
            {
                var newSerialNumber = new SerialNumberInfo();
                newSerialNumber.SerialNumber = item;
                newSerialNumbers.Add(newSerialNumber);
            }
            return this.GetCreateSerialNumberKeyList(itemCode, newSerialNumbers, itriKey, inStockForUpdate, useDirectInsert, luid, tordeniaWarehouseCode, inStockForInsert, null);
        }
        /// <summary>
        /// Counts the serials already reserved from the pool for this item and document. The first
        /// argument true asks the query builder for a count instead of rows.
        /// </summary>
        public Int32 GetReservedSerialsCount(String poolCode, String itemCode, String documentType, Int32 docEntry)
        {
            Int32 count = 0;
            String query = SboCommands.GetQueryGetReservedSerialNumbers(true, poolCode, itemCode, documentType, docEntry, Connection.DbCultureInfo, Connection.DbTool);
            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
            {
                if (!recordset.EoF)
                {
                    count = recordset.GetTypedValue<Int32>("Count");
                }
            }
            return count;
        }
        /// <summary>
        /// Returns at most numberOfSerialNumbers reserved serials in the order the query yields
        /// them. Fewer come back when not enough are reserved.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> GetReservedSerials(Int32 numberOfSerialNumbers, String poolCode, String itemCode, String documentType, Int32 docEntry)
        {
            var res = new TordeniaDictionary<String, SerialNumberDetails>();
            String query = SboCommands.GetQueryGetReservedSerialNumbers(false, poolCode, itemCode, documentType, docEntry, Connection.DbCultureInfo, Connection.DbTool);
            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
            {
                // The non-short-circuit & evaluates both sides, which is harmless here because
                // both are side-effect free. The loop stops at end of data or at the limit.
                for (Int32 i = 0; (!recordset.EoF) & i < numberOfSerialNumbers; i++)
                {
                    res.Add(recordset.GetTypedValue<String>("SerialNumber"), new SerialNumberDetails() { TordeniaInternalKey = recordset.GetTypedValue<Int32>("InternalKey"), SystemSerialNumber = recordset.GetTypedValue<Int32?>("SysNumber") });
                    recordset.MoveNext();
                }
            }
            return res;
        }

        /// <summary>
        /// Returns the Count column of the last row, or 0 when the query gives no rows.
        /// </summary>
        public Int32 GetSerialNumberCountInPool(String poolCode)
        {
            Int32 count = 0;

            String query = SboCommands.GetQueryGetSerialNumberCount(poolCode, Connection.DbCultureInfo, Connection.DbTool);
            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
            {
                while (!recordset.EoF)
                {
                    count = recordset.GetTypedValue<Int32>("Count");
                    recordset.MoveNext();
                }
            }

            return count;
        }

        /// <summary>
        /// Tops up a document's reservation to numberOfSerialNumbers and returns the reserved
        /// serials. For example, asking for 5 with 3 already reserved reserves 2 more. With 7
        /// already reserved it reserves none and returns 5 of them.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> ReserveSerialNumbersForDocument(Int32 numberOfSerialNumbers, String poolCode, String itemCode, String documentType, Int32 docEntry)
        {
            Int32 reservedSerialsCount = this.GetReservedSerialsCount(poolCode, itemCode, documentType, docEntry);
            // Math.Max keeps the amount to reserve at zero or above when more are already reserved
            // than asked for.
            Int32 serialsToBeReserved = Math.Max(0, numberOfSerialNumbers - reservedSerialsCount);
            if (serialsToBeReserved > 0)
            {
                String query = SboCommands.GetQueryReserveSerialNumbersForDocument(serialsToBeReserved, poolCode, itemCode, documentType, docEntry, Connection.InternalKeySboUser, Connection.DbCultureInfo, Connection.DbTool);
                // Runs on SboConnection cast to TordeniaDbConnection. If that cast gives null, the
                // helper receives null.
                SboRecordsetHelperCommon.RunQueryNoReturn(s_log, query, SboConnection as TordeniaDbConnection);
            }
            // Re-reads after reserving, so the result includes serials reserved by earlier calls.
            return this.GetReservedSerials(numberOfSerialNumbers, poolCode, itemCode, documentType, docEntry);
        }

        /// <summary>
        /// Same top-up as ReserveSerialNumbersForDocument, but it returns only the serial strings,
        /// in the order the dictionary enumerates its keys.
        /// </summary>
        public List<String> APIReserveSerialNumbersForDocument(Int32 numberOfSerialNumbers, String poolCode, String itemCode, String documentType, Int32 docEntry)
        {
            Int32 reservedSerialsCount = this.GetReservedSerialsCount(poolCode, itemCode, documentType, docEntry);
            Int32 serialsToBeReserved = Math.Max(0, numberOfSerialNumbers - reservedSerialsCount);
            if (serialsToBeReserved > 0)
            {
                String query = SboCommands.GetQueryReserveSerialNumbersForDocument(serialsToBeReserved, poolCode, itemCode, documentType, docEntry, Connection.InternalKeySboUser, Connection.DbCultureInfo, Connection.DbTool);
                // Runs on SboConnection cast to TordeniaDbConnection, as in the method above.
                SboRecordsetHelperCommon.RunQueryNoReturn(s_log, query, SboConnection as TordeniaDbConnection);
            }

            return this.GetReservedSerials(numberOfSerialNumbers, poolCode, itemCode, documentType, docEntry).Keys.ToList();
        }

        /// <summary>
        /// Uses the same stock state for update and insert, defaulting to in stock for inserts when
        /// none is given.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> GetCreateSerialNumberKeyList(String itemCode, Collection<SerialNumberInfo> serialNumbers, Int32? itriKey, Boolean? inStock, Boolean useDirectInsert, Int32? luid, String tordeniaWarehouseCode, Int32? packedOnLuid)
        {
            return this.GetCreateSerialNumberKeyList(itemCode, serialNumbers, itriKey, inStock, useDirectInsert, luid, tordeniaWarehouseCode, inStock ?? true, packedOnLuid);
        }

        /// <summary>
        /// Returns keys for every requested serial. Existing ones are found under any itri and LUID
        /// and, when inStockForUpdate is set, re-linked to the given state, itri, warehouse, LUID
        /// and packing LUID. Missing ones are inserted in bulk or one by one. Validation failures
        /// throw FensanixException before anything is written.
        /// </summary>
        public TordeniaDictionary<String, SerialNumberDetails> GetCreateSerialNumberKeyList(String itemCode, Collection<SerialNumberInfo> serialNumbers, Int32? itriKey, Boolean? inStockForUpdate, Boolean useDirectInsert, Int32? luid, String tordeniaWarehouseCode, Boolean inStockForInsert, Int32? packedOnLuid)
        {
            // The item provider supplies the cached item info that drives the LUID, itri and
            // warehouse rules below.
            var provider = new TordeniaItemAllConnectionsProvider(Connection);

            // Case-insensitive keys, in line with the lookup dictionary, so a serial found in a
            // different case is stored under the caller's spelling.
            TordeniaDictionary<String, SerialNumberDetails> res = new TordeniaDictionary<String, SerialNumberDetails>(StringComparer.OrdinalIgnoreCase);

            //SAP OSRN is combined with a normal serial number, NOT possible for Bulk insert !!
            //LUID used by normal serial numbers, NOT possible for Bulk insert !!
            //SAP OSRN is not combined with checks on NON Empty serial numbers, NOT possible for Bulk insert !!
            if (serialNumbers != null && serialNumbers.Count > 0)
            {
                // Looks up every requested serial with itri, stock state and LUID all null and
                // forceSpecificItri false, so a serial already stored under another itri or
                // location counts as existing.
                var listOfExistingNewSerialNumbers = GetSerialNumberKeyList(itemCode, serialNumbers, null, null, null, false);

                var listOfNewSerialNumbers = new Collection<SerialNumberInfo>();
                var itemInfo = provider.GetCachedItemInfo(itemCode);
                // Location-tracking items need a LUID whenever anything will be in stock. The
                // throw comes before any insert or update.
                if (itemInfo.TrackLocationSerialNumber && !luid.HasValue)
                {
                    if ((inStockForUpdate.HasValue && inStockForUpdate.Value) | inStockForInsert)
                    {
                        // serialNumbers is non-empty inside this block, so the throw happens
                        // whenever the two outer conditions hold, whatever the manage method.
                        if (itemInfo.ManageMethod == SboItemManageMethod.RqDoc || serialNumbers.Count > 0)
                        {
                            throw new FensanixException(FensanixErrors.LUIDShouldBeSetForSerialNumberTrackingLocation(s_log, itemCode));
                        }
                    }
                }
                // Splits the request: existing serials go straight into the result with their
                // stored keys, and the rest are collected for insertion.
                foreach (var item in serialNumbers)
                {
                    var serialNumber = item.SerialNumber;
                    if (listOfExistingNewSerialNumbers.ContainsKey(serialNumber))
                    {
                        res.Add(serialNumber, listOfExistingNewSerialNumbers[serialNumber]);
                    }
                    else
                    {
                        listOfNewSerialNumbers.Add(item);
                    }
                }
                if (listOfNewSerialNumbers.Count > 0)
                {
                    if (itemInfo.HasBatchnumber || itemInfo.HasBestBeforeDate || itemInfo.HasSecondBatchNumber)
                    {
                        // | binds tighter than &&, so this reads as "no itri and (no pool code on
                        // the first new serial, or inserting in stock)". For example, no itri,
                        // PoolCode "P1" and inStockForInsert false passes. Setting
                        // inStockForInsert to true throws. Only the first new serial's pool code
                        // is looked at.
                        if (!itriKey.HasValue && String.IsNullOrEmpty(listOfNewSerialNumbers[0].PoolCode) | inStockForInsert)
                        {
                            throw new FensanixException(FensanixErrors.ItriShouldBeSetForItem(s_log, itemCode, "TORDENIA_SENU"));
                        }
                    }
                    // The itri is checked against the item only when there are new serials.
                    // Existing serials that get re-linked later are not checked here.
                    if (itriKey.HasValue)
                    {
                        //Determine if itri belongs to the item
                        using (TordeniaItemTransactionalInfo itriBO = new TordeniaItemTransactionalInfoProviderBase(Connection).GetBO(itriKey.Value))
                        {
                            // A missing itri record and an itri owned by another item both throw.
                            // The other item code is passed as an empty string when there is none.
                            if (itriBO == null || itriBO.ItemCode != itemCode)
                            {
                                throw new FensanixException(FensanixErrors.ItriDoesNotBelongToItem(s_log, itemCode, itriKey.Value, (itriBO == null ? "" : itriBO.ItemCode)));
                            }
                        }
                    }

                    // Direct insert writes all new serials with generated statements instead of
                    // one AddBO per record. The MSSQL path and the other path differ in how the
                    // new keys are read back.
                    if (useDirectInsert)
                    {
                        if (Connection.DbTool.DbServerType == Fensanix.Foundation.Data.DbClient.DbServerType.Mssql)
                        {
                            // The inserts and the read-back run in one transaction scope. Without
                            // Complete at the end, disposing the scope rolls it back.
                            using (var trans = TordeniaDbConnection.GetNewTransactionScope())
                            {
                                // The LUID is stored only for location-tracking items, and the
                                // packing LUID is passed straight through.
                                var queries = SboCommands.InsertSerialNumberList(itemCode, listOfNewSerialNumbers, itriKey, inStockForInsert, Connection.InternalKeySboUser, itemInfo.TrackLocationSerialNumber ? luid : null, tordeniaWarehouseCode, packedOnLuid, Connection.DbCultureInfo, Connection.DbTool);
                                foreach (var currentQuery in queries)
                                {
                                    SboRecordsetHelperCommon.RunQueryNoReturn(s_log, currentQuery, Connection);
                                }

                                // On MSSQL the new keys are read back as the latest N serial rows,
                                // N being the number just inserted. This assumes no other inserts
                                // came in between within the transaction.
                                var query = SboCommands.QueryLatestSerialNumbers(listOfNewSerialNumbers.Count, Connection.DbTool);
                                using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                                {
                                    while (!recordset.EoF)
                                    {
                                        res.Add(recordset.GetTypedValue<String>("SerialNumber"), new SerialNumberDetails() { TordeniaInternalKey = recordset.GetTypedValue<Int32>("InternalKey") });
                                        recordset.MoveNext();
                                    }
                                }
                                trans.Complete();
                            }
                        }
                        else
                        {
                            // On other servers each generated statement itself returns the
                            // inserted serials and keys, so no separate read-back is needed and no
                            // transaction scope is opened here.
                            var queries = SboCommands.InsertSerialNumberList(itemCode, listOfNewSerialNumbers, itriKey, inStockForInsert, Connection.InternalKeySboUser, itemInfo.TrackLocationSerialNumber ? luid : null, tordeniaWarehouseCode, packedOnLuid, Connection.DbCultureInfo, Connection.DbTool);
                            foreach (var currentQuery in queries)
                            {
                                using (var recordSetAll = SboRecordsetHelperCommon.RunQuery(s_log, currentQuery, Connection))
                                {
                                    while (!recordSetAll.EoF)
                                    {
                                        // Newly inserted serials get only the internal key.
                                        // SystemSerialNumber stays unset, unlike existing serials
                                        // found by the lookup.
                                        res.Add(recordSetAll.GetTypedValue<String>("SerialNumber"), new SerialNumberDetails() { TordeniaInternalKey = recordSetAll.GetTypedValue<Int32>("InternalKey") });
                                        recordSetAll.MoveNext();
                                    }
                                }
                            }
                        }
                    }
                    else //insert each serial number as it was done before
                    {
                        // One AddBO per serial, which also keeps Information1 and Information2
                        // from the request and stores the warehouse only for in-stock SAP-serial
                        // items.
                        foreach (var item in listOfNewSerialNumbers)
                        {
                            using (var bo = GetNewBO())
                            {
                                //Use the properties of the provider to initialize a new object.
                                bo.ItriKey = itriKey;
                                bo.InStock = inStockForInsert;
                                bo.SerialNumber = item.SerialNumber;
                                bo.Information1 = item.Information1;
                                bo.Information2 = item.Information2;
                                bo.ItemCode = itemCode;
                                bo.LUID = itemInfo.TrackLocationSerialNumber ? luid : null;
                                if (bo.InStock && itemInfo.HasSAPSerialNumber)
                                {
                                    bo.TordeniaWarehouseCode = tordeniaWarehouseCode;
                                }
                                // The key from AddBO goes straight into the result under the
                                // requested spelling.
                                res.Add(item.SerialNumber, new SerialNumberDetails() { TordeniaInternalKey = Convert.ToInt32(this.AddBO(bo)) });
                            }
                        }
                    }
                }

                //re-link the necessary serial numbers
                if (listOfExistingNewSerialNumbers.Count > 0 && inStockForUpdate.HasValue)
                {
                    TordeniaDictionary<Int32, TordeniaSerialNumber> serialNumberBOs = null;
                    try
                    {
                        //get all serialnumbers needed (keys) so that they can be loaded in one single query.
                        Collection<Int32> keys = new Collection<Int32>();
                        // Several serials can share a key, so keys are de-duplicated before one
                        // bulk load.
                        foreach (var serialNumberDetails in listOfExistingNewSerialNumbers.Values)
                        {
                            if (!keys.Contains(serialNumberDetails.TordeniaInternalKey))
                            {
                                keys.Add(serialNumberDetails.TordeniaInternalKey);
                            }
                        }
                        // Loads all records in one query. The fallback below covers any key that
                        // the bulk load left out.
                        serialNumberBOs = GetBOsAsDictionary(keys);
                        foreach (var serialNumberDetails in listOfExistingNewSerialNumbers.Values)
                        {
                            if (!serialNumberBOs.ContainsKey(serialNumberDetails.TordeniaInternalKey))
                            {
                                // A record missing from the bulk result is loaded on its own and
                                // added to the same dictionary, so the finally block disposes it
                                // too.
                                var newSerialNumberBo = GetBO(serialNumberDetails.TordeniaInternalKey);
                                serialNumberBOs.Add(newSerialNumberBo.InternalKey, newSerialNumberBo);
                            }
                            var editableSerialNumberBo = serialNumberBOs[serialNumberDetails.TordeniaInternalKey];
                            // Each field is compared first, and the record is written only when at
                            // least one of them actually changed.
                            Boolean needToUpdate = false;
                            if (editableSerialNumberBo.PackedOnLuid != packedOnLuid)
                            {
                                editableSerialNumberBo.PackedOnLuid = packedOnLuid;
                                needToUpdate = true;
                            }
                            // With inStockForUpdate known to have a value here, the ?? true
                            // default has no effect in this block.
                            if (editableSerialNumberBo.InStock != (inStockForUpdate ?? true))
                            {
                                editableSerialNumberBo.InStock = inStockForUpdate ?? true;
                                needToUpdate = true;
                            }
                            if (editableSerialNumberBo.ItriKey != itriKey)
                            {
                                editableSerialNumberBo.ItriKey = itriKey;
                                needToUpdate = true;
                            }
                            if (editableSerialNumberBo.InStock)
                            {
                                // For in-stock records the warehouse is replaced only by a
                                // non-empty code. An empty code leaves the stored warehouse as it
                                // is.
                                if (!String.IsNullOrEmpty(tordeniaWarehouseCode) && editableSerialNumberBo.TordeniaWarehouseCode != tordeniaWarehouseCode)
                                {
                                    editableSerialNumberBo.TordeniaWarehouseCode = tordeniaWarehouseCode;
                                    needToUpdate = true;
                                }
                                // The expected LUID is the given LUID for tracking items and null
                                // otherwise. When it differs, the warehouse code is written as
                                // well, even if empty.
                                if ((itemInfo.TrackLocationSerialNumber ? luid : null) != editableSerialNumberBo.LUID)
                                {
                                    editableSerialNumberBo.TordeniaWarehouseCode = tordeniaWarehouseCode;
                                    editableSerialNumberBo.LUID = itemInfo.TrackLocationSerialNumber ? luid : null;
                                    needToUpdate = true;
                                }
                            }
                            else
                            {
                                // Out-of-stock records lose their warehouse. A stored LUID is
                                // replaced by the same tracking-dependent value.
                                editableSerialNumberBo.TordeniaWarehouseCode = null;
                                if (editableSerialNumberBo.LUID != null)
                                {
                                    editableSerialNumberBo.LUID = itemInfo.TrackLocationSerialNumber ? luid : null;
                                    needToUpdate = true;
                                }
                            }

                            if (needToUpdate)
                            {
                                UpdateBO(editableSerialNumberBo);
                            }
                        }
                    }
                    finally
                    {
                        if (serialNumberBOs != null)
                        {
                            // Every loaded record is disposed, whether it was updated or not. The
                            // result holds only key details, so no disposed record leaks out.
                            foreach (var bo in serialNumberBOs.Values)
                            {
                                bo?.Dispose();
                            }
                        }
                    }
                }
            }
            // Every requested serial appears in the result unless an exception was thrown before
            // it was reached.
            return res;
        }

        //public methods
        public Boolean MoveNeedsSerialNumbers(String tordeniaWhsCodeFrom, String tordeniaWhsCodeTo)
        {
            //fill in the off if we did not fill it in yet.
            if (s_listOfWarehouseSerialMoves == null)
            {
                // The static field is set to an empty dictionary before it is filled, so a
                // concurrent caller can see it half-filled. A query failure at this point leaves
                // it empty for the rest of the process.
                s_listOfWarehouseSerialMoves = new TordeniaDictionary<String, Boolean>();
                String query = SboCommands.GetQueryGetWarehouseSerialMove();
                using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                {
                    while (!recordset.EoF)
                    {
                        var frWhs = recordset.GetTypedValue<String>("U_TORDENIA_FWHS");
                        var toWhs = recordset.GetTypedValue<String>("U_TORDENIA_TWHS");
                        // Pairs are keyed as "from|to". For example, "A" to "B" gives "A|B". A
                        // null code becomes an empty string, so null to "B" gives "|B".
                        var key = frWhs + "|" + toWhs;
                        if (!s_listOfWarehouseSerialMoves.ContainsKey(key))
                        {
                            // Only the first row for a pair is kept, and it needs U_TORDENIA_ASER
                            // to be exactly "Y" to count as true.
                            s_listOfWarehouseSerialMoves.Add(key, recordset.GetTypedValue<String>("U_TORDENIA_ASER") == "Y");
                        }
                        recordset.MoveNext();
                    }
                }
            }
            //create the key and check if this combination is true or false.
            var needsSerailNumders = tordeniaWhsCodeFrom + "|" + tordeniaWhsCodeTo;
            // A pair missing from the table means no serial numbers are needed.
            return s_listOfWarehouseSerialMoves.ContainsKey(needsSerailNumders) ? s_listOfWarehouseSerialMoves[needsSerailNumders] : false;
        }

        /// <summary>
        /// Return an instance of the logex plugin to generate the serial numbers.
        /// </summary>
        public ISerialNumberController GetSerialNumberController()
        {
            // The type lookup runs inside a double-checked null test, so after the first
            // successful lookup only instance creation remains.
            if (s_controllerType == null)
            {
                lock (this)
                {
                    if (s_controllerType == null)
                    {
                        var propertyProvider = new TordeniaPropertyProvider(Connection);
                        // Reads the SNCONTR property and follows its extension code to the
                        // extension record that holds the type name.
                        var tordeniaProp = propertyProvider.GetBO("SNCONTR");

                        var extProvider = new TordeniaExtensionProvider(Connection);
                        using (var tordeniaExt = extProvider.GetBO(tordeniaProp.ExtensionCode))
                        {
                            if (tordeniaExt != null)
                            {
                                var type = tordeniaExt.Type;

                                // The type name is resolved with TypeResolver. When nothing is
                                // found the field stays null, an error is logged, and the lookup
                                // is tried again on the next call.
                                s_controllerType = TypeResolver.GetType(type, false);

                                if (s_controllerType == null)
                                {
                                    s_log.ErrorFormat("Serial number controller - The serial number controller of type '{0}' can NOT be found.", type);
                                }
                            }
                            else
                            {
                                s_log.ErrorFormat("Serial number controller - No serial number controller is set.");
                            }
                        }
                    }
                }
            }

            if (s_controllerType != null)
            {
                // A new controller instance is created on every call, and its connection is set
                // before it is returned so it works on the caller's connection.
                ISerialNumberController generatorController = (ISerialNumberController)Activator.CreateInstance(s_controllerType);
                generatorController.Connection = this.Connection;
                return generatorController;
            }
            return null;
        }

        /// <summary>
        /// Reads the parameter values configured for SNCONTR. Every controller call in this type
        /// passes them along, and each one is skipped when either this dictionary or the controller
        /// is null.
        /// </summary>
        public TordeniaDictionary<String, TordeniaParameterValue> GetParametersSerialNumberController()
        {
            TordeniaParameterValueProvider prov = new TordeniaParameterValueProvider(Connection);
            return prov.GetParameterValuesAsDictionary("SNCONTR", true, true, true, true);
        }

        #region CheckList

        /// <summary>
        /// Overload without a best-before date. It forwards null for the date.
        /// </summary>
        public Collection<FensanixError> IsSerialNumberAllowedGeneralChecks(String objectType, Int32? docEntry, Int32? serialKey, Collection<String> serialNumbers, Int32? itriKey, Boolean? inStock, String sourceTordeniaWarehouseCode, String destTordeniaWarehouseCode, String sourceStorageLocationCode, String destinationStorageLocationCode, String itemCode, Int32? numberOfNewSerialNumbers, Boolean isForCreatingNewStock, Int32? baseEntry, String baseType, Int32? luid, Collection<FensanixError> listOfErrors, Collection<String> fullListOfSerialNumbers, ref TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings)
        {
            return this.IsSerialNumberAllowedGeneralChecks(objectType, docEntry, serialKey, serialNumbers, itriKey, null, inStock, sourceTordeniaWarehouseCode, destTordeniaWarehouseCode, sourceStorageLocationCode, destinationStorageLocationCode, itemCode, numberOfNewSerialNumbers, isForCreatingNewStock, baseEntry, baseType, luid, listOfErrors, fullListOfSerialNumbers, ref warnings);
        }

        /// <summary>
        /// The checks shared by every document type. It adds to the given error list, or to a new
        /// one, and runs the format, reservation, itri, LUID, existing-stock and free-slot checks.
        /// The controller plug-in then returns the final list, and an empty result becomes null.
        /// </summary>
        public Collection<FensanixError> IsSerialNumberAllowedGeneralChecks(String objectType, Int32? docEntry, Int32? serialKey, Collection<String> serialNumbers, Int32? itriKey, DateTime? bestBeforeDate, Boolean? inStock, String sourceTordeniaWarehouseCode, String destTordeniaWarehouseCode, String sourceStorageLocationCode, String destinationStorageLocationCode, String itemCode, Int32? numberOfNewSerialNumbers, Boolean isForCreatingNewStock, Int32? baseEntry, String baseType, Int32? luid, Collection<FensanixError> listOfErrors, Collection<String> fullListOfSerialNumbers, ref TordeniaDictionary<String, SerialNumberController.SerialNumberWarnReply> warnings)
        {
            if (listOfErrors == null)
            {
                listOfErrors = new Collection<FensanixError>();
            }

            String query;
            var provider = new TordeniaItemAllConnectionsProvider(Connection);
            // Cached item info supplies the format pattern and the location-tracking flag used
            // below.
            var itemInfo = provider.GetCachedItemInfo(itemCode);

            //Verify the format of the serial number
            String serialNumberFormat = itemInfo.SerialNumberFormat;
            if (!String.IsNullOrEmpty(serialNumberFormat))
            {
                foreach (var serialNumber in serialNumbers)
                {
                    // Each serial that fails the item's pattern gets its own error. The format
                    // check runs before any database query.
                    if (!SerialNumberMatchesFormat(serialNumber, serialNumberFormat))
                    {
                        listOfErrors.Add(FensanixErrors.SerialNumberDoesNotMatchFormat(s_log, serialNumber, itemCode, itemInfo.SerialNumberFormat));
                    }
                }
            }

            //Check if the serial number already exists
            if (serialNumbers != null && serialNumbers.Count > 0)
            {
                //get the data for pool code and check query
                String poolCode = null;
                String baseTypeCheckForPool = null;
                Int32? baseEntryCheckForPool = null;
                // The pool code and reservation base come from the first serial of the first info
                // entry's batch. All requested serials are checked against that one pool.
                var serialInfo = GetSerialNumbersInfo(itemCode, serialNumbers);
                if (serialInfo.Count > 0)
                {
                    var serial1 = serialInfo.GetFirstSerialNumber(serialInfo.FullList[0].BatchNumber);
                    if (serial1 != null)
                    {
                        poolCode = serial1.PoolCode;
                        baseTypeCheckForPool = serial1.BaseType;
                        baseEntryCheckForPool = serial1.BaseEntry;
                    }
                }
                // The query returns a status per serial. Status "R" is reported as reserved for
                // another document and "F" as not available in the pool. Any other status adds
                // nothing.
                query = SboCommands.GetQueryCheckSerialNumberKeyIsReservedForAnotherDocument(objectType, docEntry, serialNumbers, itemCode, poolCode, Connection.DbCultureInfo);
                using (var reader = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                {
                    while (!reader.EoF)
                    {
                        //double check
                        switch (reader.GetTypedValue<String>("Status"))
                        {
                            case "R":
                                listOfErrors.Add(FensanixErrors.SerialNumberIsReservedForAnotherDocument(s_log, reader.GetTypedValue<String>("SerialNumber"), baseTypeCheckForPool, baseEntryCheckForPool));
                                break;
                            case "F":
                                listOfErrors.Add(FensanixErrors.SerialNumberIsNotAvailable(s_log, reader.GetTypedValue<String>("SerialNumber"), poolCode));
                                break;
                            default:
                                break;
                        }
                        reader.MoveNext();
                    }
                }
            }

            // When the caller gives no count, the count of new serials is derived. One serial key
            // counts as 1. Otherwise it is the full list minus those already stored under this
            // itri and stock state. For example, 5 serials with 3 stored gives 2.
            if (numberOfNewSerialNumbers == null)
            {
                //Check if the amount of serial numbers is not already linked
                TordeniaDictionary<String, SerialNumberDetails> existingSerial = GetSerialNumberKeyList(itemCode, fullListOfSerialNumbers, itriKey, forceSpecificItri: false, bestBeforeDate: bestBeforeDate, inStock: inStock, luid: null);
                numberOfNewSerialNumbers = serialKey.HasValue ? 1 : fullListOfSerialNumbers.Count - existingSerial.Count;
            }

            if (serialNumbers.Count > 0)
            {
                if (itriKey != null)
                {
                    //Check if serialnumbers are not in stock with another itri
                    query = SboCommands.GetQueryGetSerialNumberKeyWithDifferentItri(serialNumbers, itriKey, onlyIfSerialNumberKeyIsNotNull: true, onlyIfNewSerialNumberKeyIsNotNull: true, itemCode, Connection.DbCultureInfo);
                    using (var reader = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                    {
                        while (!reader.EoF)
                        {
                            listOfErrors.Add(FensanixErrors.SerialNumberInStockWithAnotherItri(s_log, reader.GetTypedValue<String>("SerialNumber")));
                            reader.MoveNext();
                        }
                    }
                }
                //inStock
                //check if LUID of serial number is the same as the source and is in stock -> Get the previous LUID for the check.
                if ((luid != null) && itemInfo.TrackLocationSerialNumber && !isForCreatingNewStock)
                {
                    query = SboCommands.GetQueryGetSerialNumberKeyWithDifferentLUID(serialNumbers, itriKey, onlyIfSerialNumberKeyIsNotNull: true, onlyIfNewSerialNumberKeyIsNotNull: true, itemCode, luid, Connection.DbCultureInfo);
                    using (var reader = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                    {
                        while (!reader.EoF)
                        {
                            listOfErrors.Add(FensanixErrors.SerialNumberInStockWithAnotherLUID(s_log, reader.GetTypedValue<String>("SerialNumber"), luid.Value));
                            reader.MoveNext();
                        }
                    }
                }
                if (isForCreatingNewStock)
                {
                    // When creating new stock, any serial already in stock under exactly this itri
                    // is refused.
                    TordeniaDictionary<String, SerialNumberDetails> serialKeyList = GetSerialNumberKeyList(itemCode, serialNumbers, itriKey, forceSpecificItri: true, inStock: true, luid: null);
                    if (serialKeyList.Count > 0)
                    {
                        foreach (var serveyKey in serialKeyList.Keys)
                        {
                            listOfErrors.Add(FensanixErrors.SerialNumberInStockNotAllowedWhenCreatingNewStock(s_log, serveyKey));
                        }
                    }
                }
            }
            // Outside create-new-stock mode, new serials must fit into stock slots that still lack
            // a serial. The check is first done for the whole itri and then, for tracked items,
            // for the LUID.
            if (!isForCreatingNewStock && numberOfNewSerialNumbers > 0)
            {
                //take the itriKey and query the non existing serial numbers.
                query = SboCommands.GetQueryGetNumberOfSerialNumbersWithNoSerialNumber(itemCode, null, itriKey, null, Connection.DbTool);
                using (var reader = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                {
                    if (!reader.EoF)
                    {
                        // For example, 3 free slots and 5 new serials give -2, and the error then
                        // reports 5 needed and 3 available.
                        var remainingNewSerialNumbers = reader.GetTypedValue<Double>(0) - numberOfNewSerialNumbers.Value;
                        if (remainingNewSerialNumbers < 0)
                        {
                            listOfErrors.Add(FensanixErrors.MaximumSerialNumberInStockIsReached(s_log, numberOfNewSerialNumbers.Value, reader.GetTypedValue<Double>(0), null, null));
                        }
                    }
                }
                //test if the LUID still has enough free serials (!isForCreatingNewStock)
                if (luid.HasValue && itemInfo.TrackLocationSerialNumber) //take the itriKey and the sourceLUID and query the non existing serial numbers
                {
                    query = SboCommands.GetQueryGetNumberOfSerialNumbersWithNoSerialNumber(itemCode, null, itriKey, luid, Connection.DbTool);
                    using (var reader = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
                    {
                        if (!reader.EoF)
                        {
                            // Same comparison, limited to the given LUID, so the error also
                            // carries the LUID.
                            var remainingNewSerialNumbers = reader.GetTypedValue<Double>(0) - numberOfNewSerialNumbers.Value;
                            if (remainingNewSerialNumbers < 0)
                            {
                                listOfErrors.Add(FensanixErrors.MaximumSerialNumberInStockIsReached(s_log, numberOfNewSerialNumbers.Value, reader.GetTypedValue<Double>(0), null, luid));
                            }
                        }
                    }
                }
            }

            var serialNumberController = GetSerialNumberController();
            TordeniaDictionary<String, TordeniaParameterValue> parameters = GetParametersSerialNumberController();
            if (serialNumberController != null && parameters != null)
            {
                // The plug-in receives the collected errors and its return value replaces them, so
                // it can add, keep or drop entries and may add to warnings.
                listOfErrors = serialNumberController.IsSerialNumberAllowed(parameters, objectType, docEntry, serialKey, serialNumbers, itriKey, inStock, sourceTordeniaWarehouseCode, destTordeniaWarehouseCode, sourceStorageLocationCode, destinationStorageLocationCode, baseEntry, baseType, itemCode, listOfErrors, fullListOfSerialNumbers, ref warnings);
            }

            return listOfErrors != null && listOfErrors.Count == 0 ? null : listOfErrors;
        }

        /// <summary>
        /// Regex.IsMatch finds a match anywhere in the input. For example, the pattern "[0-9]+"
        /// accepts "AB1", while "^[0-9]{6}$" rejects "12345".
        /// </summary>
        private static Boolean SerialNumberMatchesFormat(String serialNumber, String serialFormat)
        {
            return Regex.IsMatch(serialNumber, serialFormat);
        }

        /// <summary>
        /// True only when a controller exists, its parameters load, and SC-ALBS is set. The default
        /// is false.
        /// </summary>
        public Boolean AskDestLocBeforeEnteringSerial()
        {
            var serialNumberController = GetSerialNumberController();
            TordeniaDictionary<String, TordeniaParameterValue> parameters = GetParametersSerialNumberController();
            return (serialNumberController != null && parameters != null) && parameters.GetParameterValue("SC-ALBS", false);
        }

        /// <summary>
        /// Same pattern for the SC-AIUC parameter.
        /// </summary>
        public Boolean AllwaysEnterInUppercase()
        {
            var serialNumberController = GetSerialNumberController();
            TordeniaDictionary<String, TordeniaParameterValue> parameters = GetParametersSerialNumberController();
            return (serialNumberController != null && parameters != null) && parameters.GetParameterValue("SC-AIUC", false);
        }

        /// <summary>
        /// Same pattern for SC-WSSP. The pick-list check reads it to decide whether to add the
        /// "already sent" and "already picked" warnings.
        /// </summary>
        public Boolean WarnForSentSerialNumberOnPicking()
        {
            var serialNumberController = GetSerialNumberController();
            TordeniaDictionary<String, TordeniaParameterValue> parameters = GetParametersSerialNumberController();
            return (serialNumberController != null && parameters != null) && parameters.GetParameterValue("SC-WSSP", false);
        }

        /// <summary>
        /// Asks the controller whether serial numbers must be entered for this move and these
        /// items. Without a controller or its parameters the answer is DoNotEnter.
        /// </summary>
        public EnterSerialNumbers NeedToEnterSerialNumbers(String fromTordeniaWarehouse, String toTordeniaWarehouse, String fromLocation, String toLocation, Collection<String> listOfItemCodes)
        {
            var serialNumberController = GetSerialNumberController();
            TordeniaDictionary<String, TordeniaParameterValue> parameters = GetParametersSerialNumberController();
            if (serialNumberController != null && parameters != null)
            {
                return serialNumberController.NeedToEnterSerialNumbers(parameters, fromTordeniaWarehouse, toTordeniaWarehouse, fromLocation, toLocation, listOfItemCodes);
            }
            return EnterSerialNumbers.DoNotEnter;
        }

        /// <summary>
        /// Loads records in bulk and keys them by internal key. Duplicate keys keep the first
        /// record, and a null result from GetBOs gives an empty dictionary.
        /// </summary>
        public TordeniaDictionary<Int32, TordeniaSerialNumber> GetBOsAsDictionary(Collection<Int32> keys)
        {
            Collection<TordeniaSerialNumber> serialNumbers = GetBOs(keys);
            TordeniaDictionary<Int32, TordeniaSerialNumber> result = new TordeniaDictionary<Int32, TordeniaSerialNumber>();

            if (serialNumbers != null)
            {
                foreach (TordeniaSerialNumber serialNumber in serialNumbers)
                {
                    if (!result.ContainsKey(serialNumber.InternalKey))
                    {
                        result.Add(serialNumber.InternalKey, serialNumber);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the stock state of all given keys in one statement inside its own transaction
        /// scope. A null or empty list does nothing.
        /// </summary>
        public void SetInStock(Collection<Int32> listOfSerialKeys, Boolean inStock)
        {
            if (listOfSerialKeys != null && listOfSerialKeys.Count > 0)
            {
                using (var trans = TordeniaDbConnection.GetNewTransactionScope())
                {
                    String query = SboCommands.GetUpdateSerailNumbersInStock(listOfSerialKeys, inStock, Connection.InternalKeySboUser, Connection.DbCultureInfo);
                    SboRecordsetHelperCommon.RunQueryNoReturn(s_log, query, Connection);
                    trans.Complete();
                }
            }
        }

        /// <summary>
        /// Only items with SAP serial numbers and the SwiDoc manage method are affected. For them,
        /// the query marks serials out of stock for the warehouse and LUID, in its own transaction
        /// scope.
        /// </summary>
        public void SetAllSerialNumbersOutOfStockForOnReleaseOnlyNotLinkedToOpenPickList(TordeniaItemInfo itemInfo, String warehouse, Int32? luid)
        {
            if (itemInfo.HasSAPSerialNumber && itemInfo.ManageMethod == SboItemManageMethod.SwiDoc)
            {
                using (var trans = TordeniaDbConnection.GetNewTransactionScope())
                {
                    String query = SboCommands.SetAllSerialNumbersOutOfStockForOnReleaseOnlyNotLinkedToOpenPickList(itemInfo.ItemCode, Connection.InternalKeySboUser, Connection.DbTool, warehouse, luid);
                    SboRecordsetHelperCommon.RunQueryNoReturn(s_log, query, Connection);
                    trans.Complete();
                }
            }
        }

        /// <summary>
        /// Runs the update directly on the connection, without opening a transaction scope of its
        /// own.
        /// </summary>
        public void SetSerialNumberOutOfStockForOnReleaseOnly(String baseType, Int32? baseEntry, Collection<String> itemCodes)
        {
            String query = SboCommands.GetQuerySetSerialNumberOutOfStockForOnReleaseOnly(baseType, baseEntry, itemCodes, Connection.DbCultureInfo, Connection.InternalKeySboUser);
            Connection.CreateCommand(query).ExecuteNonQuery();
        }

        /// <summary>
        /// Releases the serials reserved for the given base document with a single non-query
        /// command.
        /// </summary>
        public void ReleaseReservedSerialNumbers(String baseType, Int32 baseEntry)
        {
            String query = SboCommands.ReleaseReservedSerialNumbers(Connection.DbTool, Connection.InternalKeySboUser, baseType, baseEntry);
            Connection.CreateCommand(query).ExecuteNonQuery();
        }

        /// <summary>
        /// Puts up to numberOfSerialNumbers serials of the base document back on stock and unlinks
        /// them, filtered by itri and LUID, with a single non-query command.
        /// </summary>
        public void TakeOnStockAndUnlinkSerialNumbers(String baseType, Int32 baseEntry, Int32? itri, Int32? luid, Int32 numberOfSerialNumbers)
        {
            String query = SboCommands.TakeOnStockAndUnlinkSerialNumbers(Connection.DbCultureInfo, Connection.DbTool, baseType, baseEntry, itri, luid, numberOfSerialNumbers);
            Connection.CreateCommand(query).ExecuteNonQuery();
        }

        /// <summary>
        /// Get the serial numbers information of the scanned serial numbers.
        /// </summary>
        /// <param name="itemCode">The item code.</param>
        /// <param name="serialNumbers">The set of scanned serial numbers.</param>
        /// <returns>A new instance of serial numbers info.</returns>
        public SerialNumberInfoList GetSerialNumbersInfo(String itemCode, Collection<String> serialNumbers)
        {
            // Each returned row becomes one SerialNumberInfo with batch, itri, LUID and
            // reservation data. The list's AddInfo decides how entries are grouped, and the
            // general checks read pool data through GetFirstSerialNumber.
            var listOfInfo = new SerialNumberInfoList();
            String query = SboCommands.GetSerialNumberInfo(serialNumbers, itemCode, Connection.DbTool);
            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
            {
                while (!recordset.EoF)
                {
                    // The reservation columns fill BaseType and BaseEntry, and InternalBatchNumber
                    // fills BatchNumber2.
                    var serialNumberInfo = new SerialNumberInfo()
                    {
                        BatchNumber = recordset.GetTypedValue<String>("BatchNumber"),
                        BatchNumber2 = recordset.GetTypedValue<String>("InternalBatchNumber"),
                        BestBeforeDate = recordset.GetTypedValue<DateTime?>("BestBeforeDate"),
                        Information1 = recordset.GetTypedValue<String>("Information1"),
                        Information2 = recordset.GetTypedValue<String>("Information2"),
                        ItemCode = recordset.GetTypedValue<String>("ItemCode"),
                        ItriKey = recordset.GetTypedValue<Int32?>("ItriKey"),
                        LUID = recordset.GetTypedValue<Int32?>("LUID"),
                        SerialNumber = recordset.GetTypedValue<String>("SerialNumber"),
                        SerialKey = recordset.GetTypedValue<Int32>("InternalKey"),
                        PoolCode = recordset.GetTypedValue<String>("PoolCode"),
                        BaseType = recordset.GetTypedValue<String>("ReservationBaseType"),
                        BaseEntry = recordset.GetTypedValue<Int32?>("ReservationBaseEntry")
                    };

                    listOfInfo.AddInfo(serialNumberInfo);
                    recordset.MoveNext();
                }
            }
            return listOfInfo;
        }

        /// <summary>
        /// Returns one "not available" error when the scanned serial is unusable, and null
        /// otherwise.
        /// </summary>
        public FensanixError CheckSAPSerialNumberAndTordeniaSerialNumberExistenceForScannedItem(String serialnumber, String itemCode, Boolean hasSapSerial)
        {
            FensanixError error = null;
            String query = SboCommands.CheckSAPSerialNumberAndTordeniaSerialNumberExistenceForScannedItem(serialnumber, itemCode, Connection.DbTool);
            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
            {
                // The row is read without an EoF check. The serial is unavailable when Tordenia
                // has no record, or when an SAP-serial item also has no SAP record.
                if (recordset.GetTypedValue<Int32>("CountSENU") == 0 || (hasSapSerial && recordset.GetTypedValue<Int32>("CountOSRN") == 0))
                {
                    error = FensanixErrors.SerialNumberIsNotAvailable(s_log, serialnumber, itemCode);
                }
            }

            return error;
        }

        /// <summary>
        /// Reuses the same existence query for imports, but only the stored count matters here. Any
        /// count above zero means the serial cannot be imported.
        /// </summary>
        public FensanixError CheckSerialNumberExistenceForScannedItem(String serialnumber, String itemCode)
        {
            FensanixError error = null;
            String query = SboCommands.CheckSAPSerialNumberAndTordeniaSerialNumberExistenceForScannedItem(serialnumber, itemCode, Connection.DbTool);
            using (var recordset = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
            {
                // For import, any existing Tordenia record is a conflict.
                if (recordset.GetTypedValue<Int32>("CountSENU") > 0)
                {
                    error = FensanixErrors.SerialNumberAlreadyExistsCantBeImported(s_log, serialnumber);
                }
            }

            return error;
        }

        /// <summary>
        /// Resolves the IPMXSN import interface type the same way the controller type is resolved
        /// from SNCONTR. The new instance gets no connection, because the interface methods take
        /// the connection as an argument.
        /// </summary>
        public ITordeniaSerialNumberInterface GetSerialNumberInterface()
        {
            if (s_interfaceType == null)
            {
                lock (this)
                {
                    if (s_interfaceType == null)
                    {
                        var propertyProvider = new TordeniaPropertyProvider(Connection);
                        // The IPMXSN property's extension code points to the extension record that
                        // holds the interface type name.
                        var tordeniaProp = propertyProvider.GetBO("IPMXSN");

                        var extProvider = new TordeniaExtensionProvider(Connection);
                        using (var tordeniaExt = extProvider.GetBO(tordeniaProp.ExtensionCode))
                        {
                            if (tordeniaExt != null)
                            {
                                var type = tordeniaExt.Type;

                                // An unresolved type leaves the field null, logs an error, and is
                                // retried on the next call.
                                s_interfaceType = TypeResolver.GetType(type, false);

                                if (s_interfaceType == null)
                                {
                                    s_log.ErrorFormat("Serial number interface - The serial number interface of type '{0}' can NOT be found.", type);
                                }
                            }
                            else
                            {
                                s_log.ErrorFormat("Serial number interface - No serial number interface is set.");
                            }
                        }
                    }
                }
            }

            if (s_interfaceType != null)
            {
                // A new interface instance is created on every call.
                return (ITordeniaSerialNumberInterface)Activator.CreateInstance(s_interfaceType);
            }
            return null;
        }

        /// <summary>
        /// Reads the parameter values configured for IPMXSN. They are passed to every interface
        /// call.
        /// </summary>
        public TordeniaDictionary<String, TordeniaParameterValue> GetParametersSerialNumberInterface()
        {
            TordeniaParameterValueProvider prov = new TordeniaParameterValueProvider(Connection);
            return prov.GetParameterValuesAsDictionary("IPMXSN", true, true, true, true);
        }

        /// <summary>
        /// False when no interface is configured, and otherwise whatever the interface answers for
        /// this object type.
        /// </summary>
        public Boolean CanImportSerialNumber(String objType)
        {
            var serialInterface = this.GetSerialNumberInterface();
            TordeniaDictionary<String, TordeniaParameterValue> parameters = GetParametersSerialNumberInterface();

            return (serialInterface != null && serialInterface.CanImportSerialNumbers(parameters, objType: objType, connection: this.Connection));
        }

        /// <summary>
        /// Hands the file to the interface for the given document and optional line. The result is
        /// false when no interface is configured.
        /// </summary>
        public Boolean ImportSerialNumbers(String filePath, String objType, Int32 docEntry, Int32? lineNum)
        {
            var serialInterface = this.GetSerialNumberInterface();
            TordeniaDictionary<String, TordeniaParameterValue> parameters = GetParametersSerialNumberInterface();

            return (serialInterface != null && serialInterface.ImportSerialNumbers(parameters, filePath: filePath, objType, docEntry: docEntry, lineNumber: lineNum, connection: this.Connection));
        }

        /// <summary>
        /// Returns null when no interface is configured. The parameters are still read before that
        /// check.
        /// </summary>
        public String GetImportFileExtension(String objType)
        {
            var serialInterface = this.GetSerialNumberInterface();
            TordeniaDictionary<String, TordeniaParameterValue> parameters = GetParametersSerialNumberInterface();
            if (serialInterface == null)
            {
                return null;
            }
            return serialInterface.GetImportFileExtension(parameters, objType: objType, connection: this.Connection);
        }
        #endregion
    }
}
