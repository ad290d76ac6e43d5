/*
 * Exposes move-order operations on the Tordenia data layer: closing one or all move orders, paged
 * reads of headers and lines, and creating a move order with its lines and serial numbers. Every
 * public method opens a direct connection through ConnectionHelper and does its work inside the
 * lambda passed there. The read methods map each recordset row from the layer's column values into
 * shared result objects, converting stored status codes into the shared enums. Creation builds the
 * document in memory, validates and collects serial numbers per line, saves it, then links the
 * collected serial numbers to the saved DocEntry. The serial-number dictionary built in the first
 * pass is the state the two passes share.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.Enums;
using Fensanix.Sbo.Logex.Shared.Implementation.Providers;
using Fensanix.Sbo.Logex.Shared.Interfaces;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Data.Sbo.Providers;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
    public class MoveOrderProvider : ITordeniaMoveOrderProvider
    {
        /// <summary>
        /// Logger for this type; it is handed to the recordset helper and to every FensanixErrors
        /// factory so that query runs and thrown errors are logged under one name.
        /// </summary>
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Loads the single move order identified by closeMoveOrderParams.DocEntry and closes it
        /// through the layer's provider.
        /// </summary>
        public void CloseMoveOrder(ConnectionParams connectionParams, CloseMoveOrderParams closeMoveOrderParams)
        {
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, conn =>
            {
                TordeniaMoveOrderProvider tordeniaMoveOrderProvider = new TordeniaMoveOrderProvider(conn);
                // The loaded business object is disposable, so the using block releases it once
                // CloseDocument returns or throws.
                using (TordeniaMoveOrder moveOrder = tordeniaMoveOrderProvider.GetBO(closeMoveOrderParams.DocEntry))
                {
                    tordeniaMoveOrderProvider.CloseDocument(moveOrder);
                }
            });
        }

        /// <summary>
        /// Closes every move order in one call to the layer's provider; nothing is loaded or
        /// filtered here.
        /// </summary>
        public void CloseAllMoveOrders(ConnectionParams connectionParams)
        {
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, conn =>
            {
                TordeniaMoveOrderProvider tordeniaMoveOrderProvider = new TordeniaMoveOrderProvider(conn);
                tordeniaMoveOrderProvider.CloseAllDocuments();
            });
        }

        /// <summary>
        /// Returns one page of move order headers that match the filter, with the page bounds taken
        /// from Offset and Limit.
        /// </summary>
        public GetMoveOrderHeadersResult GetMoveOrderHeaders(ConnectionParams connectionParams, GetMoveOrderHeadersParams getMoveOrderHeadersParams)
        {
            // Runs before any connection is requested, so paging parameters are checked against
            // the caller's input first.
            getMoveOrderHeadersParams.ValidatePagingParameters();
            return ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, conn =>
            {
                GetMoveOrderHeadersResult result = new GetMoveOrderHeadersResult();
                result.MoveOrders = new List<MoveOrderObject>();

                DbTool dbTool = conn.DbTool;
                // Each filter value is passed through; the shared enum values are cast to the
                // layer's nullable enum types, which relies on the two enum sets sharing
                // underlying values.
                DbQueryBuilder query = SboCommands.GetMoveOrderHeaders(
                    dbTool, 
                    getMoveOrderHeadersParams.MoveOrderFilter.DocEntry, 
                    (TordeniaMoveOrderStatus?)getMoveOrderHeadersParams.MoveOrderFilter.MoveOrderStatus, 
                    getMoveOrderHeadersParams.MoveOrderFilter.DueDate,
                    getMoveOrderHeadersParams.MoveOrderFilter.Priority, 
                    (TordeniaMoveOrderType?)getMoveOrderHeadersParams.MoveOrderFilter.MoveOrderType, 
                    (TordeniaMoveInOneTime?)getMoveOrderHeadersParams.MoveOrderFilter.MoveLogUnitIn1Time,
                    getMoveOrderHeadersParams.MoveOrderFilter.LockedBy,
                    getMoveOrderHeadersParams.MoveOrderFilter.FromTordeniaWhsCode,
                    getMoveOrderHeadersParams.MoveOrderFilter.ToTordeniaWhsCode, 
                    getMoveOrderHeadersParams.MoveOrderFilter.Remarks, 
                    (TordeniaDocumentStatus?)getMoveOrderHeadersParams.MoveOrderFilter.DocStatus,
                    getMoveOrderHeadersParams.MoveOrderFilter.Canceled,
                    getMoveOrderHeadersParams.MoveOrderFilter.UserSign
                );

                // Offset and Limit go to the recordset helper, which applies the page to the built
                // query; the query builder itself never sees them.
                using (ISboRecordset rs = SboRecordsetHelper.RunQuery(s_log, query, getMoveOrderHeadersParams.Offset, getMoveOrderHeadersParams.Limit, conn))
                {
                    // Rows are read until EoF; when the query returns no rows the result holds an
                    // empty list, never null.
                    while (!rs.EoF)
                    {
                        MoveOrderObject mo = new MoveOrderObject();

                        mo.DocEntry = rs.GetTypedValue<int>("DocEntry");
                        mo.Version = rs.GetTypedValue<string>("Version");
                        // Status, type and move-in-one-time are stored as codes; each convertor
                        // turns the column string into the layer's enum, which is then cast to the
                        // shared enum of the same value.
                        mo.MoveOrderStatus = (MoveOrderStatus)(TordeniaMoveOrderStatusConvertor.Me.ConvertColumnToBOProperty(rs.GetTypedValue<string>("MoveOrderStatus")));
                        mo.DueDate = rs.GetTypedValue<DateTime>("DueDate");
                        mo.Priority = rs.GetTypedValue<int>("Priority");
                        mo.MoveOrderType = (MoveOrderType)(TordeniaMoveOrderTypeConvertor.Me.ConvertColumnToBOProperty(rs.GetTypedValue<string>("MoveOrderType")));
                        mo.MoveLogUnitIn1Time = (MoveInOneTime)(TordeniaMoveInOneTimeConvertor.Me.ConvertColumnToBOProperty(rs.GetTypedValue<string>("MoveLogUnitIn1Time")));
                        // LockedBy is read as nullable so an unlocked order keeps null instead of
                        // being turned into zero.
                        mo.LockedBy = rs.GetTypedValue<int?>("LockedBy");
                        mo.FromTordeniaWhsCode = rs.GetTypedValue<string>("FromTordeniaWhsCode");
                        mo.ToTordeniaWhsCode = rs.GetTypedValue<string>("ToTordeniaWhsCode");
                        mo.Remarks = rs.GetTypedValue<string>("Remarks");
                        mo.DocStatus = (DocumentStatus)(Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors.TordeniaDocumentStatusConvertor.Me.ConvertColumnToBOProperty(rs.GetTypedValue<string>("DocStatus")));
                        // Only the exact value "Y" marks the order as canceled; any other value,
                        // including null, yields false.
                        mo.Canceled = rs.GetTypedValue<string>("Canceled") == "Y";
                        mo.UserSign = rs.GetTypedValue<int>("UserSign");

                        result.MoveOrders.Add(mo);
                        // MoveNext must follow Add, otherwise the loop keeps reading the same row
                        // and never reaches EoF.
                        rs.MoveNext();
                    }
                }

                return result;
            });
        }

        /// <summary>
        /// Returns one page of move order lines that match the filter, following the same validate,
        /// query and map steps as GetMoveOrderHeaders.
        /// </summary>
        public GetMoveOrderLinesResult GetMoveOrderLines(ConnectionParams connectionParams, GetMoveOrderLinesParams getMoveOrderLinesParams)
        {
            getMoveOrderLinesParams.ValidatePagingParameters();
            return ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, conn =>
            {
                GetMoveOrderLinesResult result = new GetMoveOrderLinesResult();
                result.MoveOrderLines = new List<MoveOrderLineObject>();

                DbTool dbTool = conn.DbTool;
                // Filter order matters: arguments are positional and must line up with the
                // SboCommands.GetMoveOrderLines parameter list.
                DbQueryBuilder query = SboCommands.GetMoveOrderLines(
                    dbTool,
                    getMoveOrderLinesParams.MoveOrderLineFilter.DocEntry,
                    getMoveOrderLinesParams.MoveOrderLineFilter.LineNum,
                    getMoveOrderLinesParams.MoveOrderLineFilter.BaseEntry,
                    getMoveOrderLinesParams.MoveOrderLineFilter.BaseLine,
                    getMoveOrderLinesParams.MoveOrderLineFilter.BaseType,
                    getMoveOrderLinesParams.MoveOrderLineFilter.DestinationLogisticUnitIdentKey,
                    getMoveOrderLinesParams.MoveOrderLineFilter.DestinationStorageLocationCode,
                    getMoveOrderLinesParams.MoveOrderLineFilter.ItemCode,
                    getMoveOrderLinesParams.MoveOrderLineFilter.ItemDescription,
                    getMoveOrderLinesParams.MoveOrderLineFilter.ItemTransactionalInfoKey,
                    (TordeniaDocumentLineStatus?)getMoveOrderLinesParams.MoveOrderLineFilter.LineStatus,
                    (TordeniaMoveOrderStatus?)getMoveOrderLinesParams.MoveOrderLineFilter.MoveOrderLineStatus,
                    getMoveOrderLinesParams.MoveOrderLineFilter.OpenQuantity,
                    getMoveOrderLinesParams.MoveOrderLineFilter.OpenQuantityUom2,
                    getMoveOrderLinesParams.MoveOrderLineFilter.QualityStatusCode,
                    getMoveOrderLinesParams.MoveOrderLineFilter.Quantity,
                    getMoveOrderLinesParams.MoveOrderLineFilter.QuantityPerUom,
                    getMoveOrderLinesParams.MoveOrderLineFilter.QuantityUom2,
                    getMoveOrderLinesParams.MoveOrderLineFilter.SourceLogisticUnitIdentKey,
                    getMoveOrderLinesParams.MoveOrderLineFilter.SourceMasterLogisticUnitIdentKey,
                    getMoveOrderLinesParams.MoveOrderLineFilter.SourceStorageLocationCode,
                    (TordeniaMoveOrderStockLevel?)getMoveOrderLinesParams.MoveOrderLineFilter.StockLevel,
                    getMoveOrderLinesParams.MoveOrderLineFilter.Uom,
                    getMoveOrderLinesParams.MoveOrderLineFilter.Uom2,
                    getMoveOrderLinesParams.MoveOrderLineFilter.WaBoxCode
                );

                using (ISboRecordset rs = SboRecordsetHelper.RunQuery(s_log, query, getMoveOrderLinesParams.Offset, getMoveOrderLinesParams.Limit, conn))
                {
                    while (!rs.EoF)
                    {
                        MoveOrderLineObject moveOrderLine = new MoveOrderLineObject();

                        // Several column names differ from the property names, such as Dscription,
                        // DestLogUnitIdentKey and SrcStorLocCode, so renaming a property leaves
                        // the column string unchanged.
                        moveOrderLine.DocEntry = rs.GetTypedValue<int>("DocEntry");
                        moveOrderLine.LineNum = rs.GetTypedValue<int>("LineNum");
                        moveOrderLine.Version = rs.GetTypedValue<string>("Version");
                        moveOrderLine.BaseEntry = rs.GetTypedValue<int?>("BaseEntry");
                        moveOrderLine.BaseLine = rs.GetTypedValue<int?>("BaseLine");
                        moveOrderLine.BaseType = rs.GetTypedValue<string>("BaseType");
                        moveOrderLine.DestinationLogisticUnitIdentKey = rs.GetTypedValue<int?>("DestLogUnitIdentKey");
                        moveOrderLine.DestinationStorageLocationCode = rs.GetTypedValue<string>("DestStorLocCode");
                        moveOrderLine.ItemCode = rs.GetTypedValue<string>("ItemCode");
                        moveOrderLine.ItemDescription = rs.GetTypedValue<string>("Dscription");
                        moveOrderLine.ItemTransactionalInfoKey = rs.GetTypedValue<int?>("ItemTransactionalInfoKey");
                        moveOrderLine.LineStatus = (DocumentLineStatus)(TordeniaDocumentLineStatusConvertor.Me.ConvertColumnToBOProperty(rs.GetTypedValue<string>("LineStatus")));
                        moveOrderLine.MoveOrderLineStatus = (MoveOrderStatus)(TordeniaMoveOrderStatusConvertor.Me.ConvertColumnToBOProperty(rs.GetTypedValue<string>("MoveOrderLineStatus")));
                        // OpenQty and Quantity are read as non-null doubles while the second-unit
                        // quantities are nullable, matching which values a line may lack.
                        moveOrderLine.OpenQuantity = rs.GetTypedValue<double>("OpenQty");
                        moveOrderLine.OpenQuantityUom2 = rs.GetTypedValue<double?>("OpenQtyUom2");
                        moveOrderLine.QualityStatusCode = rs.GetTypedValue<string>("QualityStatusCode");
                        moveOrderLine.Quantity = rs.GetTypedValue<double>("Quantity");
                        moveOrderLine.QuantityPerUom = rs.GetTypedValue<double>("QuantityPerUom");
                        moveOrderLine.QuantityUom2 = rs.GetTypedValue<double?>("QuantityUom2");
                        moveOrderLine.SourceLogisticUnitIdentKey = rs.GetTypedValue<int?>("SrcLogUnitIdentKey");
                        moveOrderLine.SourceMasterLogisticUnitIdentKey = rs.GetTypedValue<int?>("SrcMasterLogUnitIdentKey");
                        moveOrderLine.SourceStorageLocationCode = rs.GetTypedValue<string>("SrcStorLocCode");
                        // Stock level follows the same convertor-then-cast pattern as the status
                        // fields.
                        moveOrderLine.StockLevel = (MoveOrderStockLevel)(TordeniaMoveOrderStockLevelConvertor.Me.ConvertColumnToBOProperty(rs.GetTypedValue<string>("StockLevel")));
                        moveOrderLine.Uom = rs.GetTypedValue<string>("Uom");
                        moveOrderLine.Uom2 = rs.GetTypedValue<string>("Uom2");
                        moveOrderLine.WaBoxCode = rs.GetTypedValue<string>("WABoxCode");

                        result.MoveOrderLines.Add(moveOrderLine);
                        rs.MoveNext();
                    }
                }

                return result;
            });
        }

        /// <summary>
        /// Creates a move order from the request and returns the DocEntry assigned when the
        /// document is added.
        /// </summary>
        public CreateMoveOrderResult CreateMoveOrder(ConnectionParams connectionParams, CreateMoveOrderParams createMoveOrderParams)
        {
            return new CreateMoveOrderResult
            {
                DocEntry = ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, conn =>
                {
                    TordeniaMoveOrderProvider moveOrderProvider = new TordeniaMoveOrderProvider(conn);
                    TordeniaSerialNumberProvider serialNumberProvider = new TordeniaSerialNumberProvider(conn);
                    // The priority provider is only used to fetch the default priority, whose
                    // Sequence becomes the new order's priority.
                    TordeniaPriorityProvider priorityProvider = new TordeniaPriorityProvider(conn);

                    TordeniaMoveOrder tempMoveOrder = moveOrderProvider.CreateMoveOrder(
                        createMoveOrderParams.FromTordeniaWhsCode,
                        createMoveOrderParams.ToTordeniaWhsCode,
                        priorityProvider.GetDefaultPriority().Sequence,
                        createMoveOrderParams.Remarks,
                        createMoveOrderParams.DueDate,
                        createMoveOrderParams.MoveLogUnitIn1Time
                    );

                    // Shared between the two passes: ValidateAndProcessLines fills it with serial
                    // numbers keyed by item code, item transactional info key and source logistic
                    // unit, and ValidateAndLinkSerialNumbersToMoveOrder reads it back.
                    TordeniaDictionary<string, List<string>> listOfSerialNumbersByItriAndItemCodePiped = new TordeniaDictionary<string, List<string>>();

                    ValidateAndProcessLines(createMoveOrderParams, conn, serialNumberProvider, listOfSerialNumbersByItriAndItemCodePiped, moveOrderProvider, tempMoveOrder);

                    // The key returned by AddBO is converted to int; linking serial numbers needs
                    // this DocEntry, so it must come after the document is added.
                    int docEntry = Convert.ToInt32(moveOrderProvider.AddBO(tempMoveOrder));

                    ValidateAndLinkSerialNumbersToMoveOrder(createMoveOrderParams, conn, listOfSerialNumbersByItriAndItemCodePiped, tempMoveOrder, serialNumberProvider, docEntry);

                    return docEntry;
                })
            };
        }

        /// <summary>
        /// For each requested line, resolves the item, resolves the item transactional info key
        /// when batch data is given, checks the serial-number rules, records serial numbers and
        /// adds the line to the in-memory move order.
        /// </summary>
        private static void ValidateAndProcessLines(CreateMoveOrderParams moveOrderToCreate,
                                                    TordeniaDbConnection conn,
                                                    TordeniaSerialNumberProvider serialNumberProvider,
                                                    TordeniaDictionary<string, List<string>> listOfSerialNumbersByItriAndItemCodePiped,
                                                    TordeniaMoveOrderProvider moveOrderProvider,
                                                    TordeniaMoveOrder tempMoveOrder)
        {
            TordeniaItemAllConnectionsProvider itemProvider = new TordeniaItemAllConnectionsProvider(conn);
            TordeniaItemTransactionalInfoProviderBase itemTransactionalInfoProvider = new TordeniaItemTransactionalInfoProviderBase(conn);

            foreach (MoveOrderLine moveOrderLine in moveOrderToCreate.Lines)
            {
                // An unknown item code stops the whole creation with an error naming that code.
                TordeniaItemInfo tordeniaItemInfo = itemProvider.GetCachedItemInfo(moveOrderLine.ItemCode);
                if (tordeniaItemInfo == null)
                {
                    throw new FensanixException(FensanixErrors.ItemNotFoundWithCode(s_log, moveOrderLine.ItemCode));
                }

                // The key stays null unless at least one of batch number, second batch number or
                // best-before date is supplied.
                int? itri = null;
                if (!String.IsNullOrEmpty(moveOrderLine.BatchNumber) || 
                    !String.IsNullOrEmpty(moveOrderLine.BatchNumber2) || 
                    moveOrderLine.BestBeforeDate != null)
                {
                    itri = itemTransactionalInfoProvider.GetItemTransactionalInfoKey(
                        moveOrderLine.ItemCode, 
                        moveOrderLine.BatchNumber, 
                        moveOrderLine.BatchNumber2, 
                        moveOrderLine.BestBeforeDate
                    );

                    // Batch data was given but matched no stored record, so the line cannot be
                    // placed and creation stops.
                    if (itri == null)
                    {
                        throw new FensanixException(FensanixErrors.ItriNotFound(
                            s_log, 
                            moveOrderLine.BatchNumber, 
                            moveOrderLine.BatchNumber2, 
                            moveOrderLine.BestBeforeDate, 
                            moveOrderLine.ItemCode
                        ));
                    }
                }

                // Serial numbers without batch data are only accepted for items that track none of
                // batch number, second batch number or best-before date; for example, an item with
                // a best-before date and serials but no date supplied throws here.
                if (itri == null && moveOrderLine.ListOfSerialNumbers != null && moveOrderLine.ListOfSerialNumbers.Count > 0)
                {
                    if (tordeniaItemInfo.HasBatchnumber || tordeniaItemInfo.HasSecondBatchNumber || tordeniaItemInfo.HasBestBeforeDate)
                    {
                        throw new FensanixException(FensanixErrors.ItriShouldBeSetForItem(
                            s_log, 
                            moveOrderLine.ItemCode, 
                            "TORDENIA_SENU"
                        ));
                    }
                }

                // Lines whose serial list is null or empty skip collection and contribute no key
                // to the shared dictionary.
                if (moveOrderLine.ListOfSerialNumbers != null && moveOrderLine.ListOfSerialNumbers.Count > 0)
                {
                    FillListOfSerialNumbersByItriAndItemCodePiped(
                        moveOrderToCreate, 
                        serialNumberProvider, 
                        listOfSerialNumbersByItriAndItemCodePiped, 
                        moveOrderLine, 
                        itri
                    );
                }

                // The line goes into the in-memory move order only after all checks for it passed;
                // the resolved itri is passed instead of the raw batch fields.
                moveOrderProvider.AddOrUpdateMoveOrderLineInMemory(
                    tempMoveOrder,
                    moveOrderLine.ItemCode, 
                    tordeniaItemInfo, 
                    moveOrderLine.QualityStatusCode, 
                    moveOrderLine.SourceStorageLocationCode, 
                    moveOrderLine.DestinationStorageLocationCode, 
                    moveOrderLine.Quantity,
                    itri,
                    moveOrderLine.SourceLogisticUnitIdentKey,
                    moveOrderLine.DestinationLogisticUnitIdentKey,
                    moveOrderLine.StockLevel,
                    moveOrderLine.Uom,
                    moveOrderLine.Uom2
                );
            }
        }

        /// <summary>
        /// Checks that the move between the two warehouses allows serial numbers, then adds the
        /// line's serials under a key built from item code, itri and source logistic unit.
        /// </summary>
        private static void FillListOfSerialNumbersByItriAndItemCodePiped(CreateMoveOrderParams moveOrderToCreate,
                                                                          TordeniaSerialNumberProvider serialNumberProvider, 
                                                                          TordeniaDictionary<string, List<string>> listOfSerialNumbersByItriAndItemCodePiped, 
                                                                          MoveOrderLine moveOrderLine, 
                                                                          int? itri)
        {
            foreach (string serialNumber in moveOrderLine.ListOfSerialNumbers)
            {
                // Empty entries are skipped by the warehouse check but remain in the list and
                // later count toward the serial total.
                if (!String.IsNullOrEmpty(serialNumber))
                {
                    // Serials are rejected when source and destination warehouse are the same, or
                    // when the serial-number provider reports that this move does not need them.
                    if (moveOrderToCreate.FromTordeniaWhsCode == moveOrderToCreate.ToTordeniaWhsCode ||
                        !serialNumberProvider.MoveNeedsSerialNumbers(
                            moveOrderToCreate.FromTordeniaWhsCode,
                            moveOrderToCreate.ToTordeniaWhsCode
                    ))
                    {
                        throw new FensanixException(FensanixErrors.SerialNumbersCannotBeLinkedToMoveOrderWhenNoSerialNumbersNeedToBeAsked(
                            s_log, 
                            moveOrderToCreate.FromTordeniaWhsCode, 
                            moveOrderToCreate.ToTordeniaWhsCode
                        ));
                    }
                }
            }

            // A null itri or source unit formats as an empty segment, so item A1 with itri 42 and
            // no source unit gives "A1|42|" and with neither gives "A1||"; the link pass parses
            // these segments back.
            String key = String.Format("{0}|{1}|{2}", moveOrderLine.ItemCode, itri, moveOrderLine.SourceLogisticUnitIdentKey);
            List<string> values;
            // Lines sharing a key are merged, so two lines for "A1|42|" with two and three serials
            // give one entry of five serials.
            if (!listOfSerialNumbersByItriAndItemCodePiped.TryGetValue(key, out values))
            {
                listOfSerialNumbersByItriAndItemCodePiped.Add(key, moveOrderLine.ListOfSerialNumbers);
            }
            else
            {
                values.AddRange(moveOrderLine.ListOfSerialNumbers);
            }
        }

        /// <summary>
        /// For each collected key, checks that the serial count equals the summed quantity of
        /// matching lines, then resolves the serial-number records and links them to the saved
        /// document.
        /// </summary>
        private static void ValidateAndLinkSerialNumbersToMoveOrder(CreateMoveOrderParams moveOrderToCreate,
                                                                    TordeniaDbConnection conn, 
                                                                    TordeniaDictionary<string, List<string>> listOfSerialNumbersByItriAndItemCodePiped, 
                                                                    TordeniaMoveOrder tempMoveOrder, 
                                                                    TordeniaSerialNumberProvider serialNumberProvider, 
                                                                    int docEntry)
        {
            TordeniaSerialNumberLinkToDocumentProvider tordeniaSerialNumberLinkToDocumentProvider = new TordeniaSerialNumberLinkToDocumentProvider(conn);

            foreach (KeyValuePair<string, List<string>> itriAndSerialNumbers in listOfSerialNumbersByItriAndItemCodePiped)
            {
                // The key is split back into its three parts; an empty segment fails TryParse and
                // stays null, mirroring how the key was built.
                string[] keyValues = itriAndSerialNumbers.Key.Split('|');
                string itemCode = keyValues[0];
                int? itri = null;
                int tempInt;
                if (Int32.TryParse(keyValues[1], out tempInt))
                {
                    itri = tempInt;
                }
                int? sourceLogisticUnitIdentKey = null;
                if (Int32.TryParse(keyValues[2], out tempInt))
                {
                    sourceLogisticUnitIdentKey = tempInt;
                }

                // Quantities of all in-memory lines matching this key are summed, since several
                // request lines may share one key.
                double qty = 0;
                foreach (TordeniaMoveOrderLine moveOrderLine in tempMoveOrder.Lines)
                {
                    // A line counts toward this key only when its itri and source unit match the
                    // key exactly, where null matches only null. For example, a line for A1 with
                    // no itri and quantity 2 adds 2 to "A1||" and to neither "A1|42|" nor "A1|43|".
                    if (moveOrderLine.ItemCode == itemCode &&
                        moveOrderLine.ItemTransactionalInfoKey == itri &&
                        moveOrderLine.SourceLogisticUnitIdentKey == sourceLogisticUnitIdentKey)
                    {
                        qty += moveOrderLine.Quantity;
                    }
                }

                List<string> listOfSerialNumbers = itriAndSerialNumbers.Value;
                // The sum must equal the serial count exactly; with lines of 2 and 3 for one key,
                // five serials pass while four throw, and a fractional total such as 2.5 can never
                // match.
                if (qty != Convert.ToDouble(listOfSerialNumbers.Count))
                {
                    throw new FensanixException(FensanixErrors.SerialNumberQuantityDoesNotMatch(s_log, itemCode, qty, listOfSerialNumbers.Count, null));
                }

                // Resolves each serial number for this item, itri and source unit in the source
                // warehouse into a dictionary of details keyed by serial number.
                TordeniaDictionary<string, SerialNumberDetails> dictionaryOfSerialNumbers = serialNumberProvider.GetCreateSerialNumberKeyList(
                    itemCode,
                    new Collection<string>(listOfSerialNumbers),
                    itri,
                    true,
                    false,
                    sourceLogisticUnitIdentKey,
                    moveOrderToCreate.FromTordeniaWhsCode
                );
                // Links this key's resolved serial numbers to the move order identified by
                // docEntry, one call per key.
                tordeniaSerialNumberLinkToDocumentProvider.LinkSerialNumbers(docEntry, dictionaryOfSerialNumbers);
            }
        }
    }
}
