using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Transactions;

using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Base;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;

using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the <see cref="TordeniaSerialNumberLinkToDocument"/> object.
    /// </summary>
    public class TordeniaSerialNumberLinkToDocumentProvider : TordeniaDataInternalKeyProvider<TordeniaSerialNumberLinkToDocument>
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Constructor.
        /// </summary>
        public TordeniaSerialNumberLinkToDocumentProvider()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="conn">Database connection to use in this provider.</param>
        public TordeniaSerialNumberLinkToDocumentProvider(TordeniaDbConnection conn)
        { 
            Connection = conn;
        }

        /// <summary>
        /// Returns new BO with Tordenia-specific default values.
        /// </summary>
        /// <returns></returns>
        public override TordeniaSerialNumberLinkToDocument GetNewBO()
        {
            // A new link always starts as NotProcessed, whatever default the base provider gives.
            TordeniaSerialNumberLinkToDocument bo = base.GetNewBO();
            bo.LinkStatus = TordeniaSerialNumberLinkStatus.NotProcessed;
            return bo;
        }

        /// <summary>
        /// Returns all keys of created <see cref="TordeniaSerialNumberLinkToDocument"/>.
        /// </summary>
        /// <param name="serialKey">OITL.DocEntry</param>
        /// <param name="serialNumber">OSRI.DistNumber</param>
        /// <param name="itriKey">OITL.ItemCode</param>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">ITL1.DocLine</param>
        /// <param name="inStock">Value of OITL.ApplyType/ITL1.ApplyEntry, if there is refference to serial at business partner level.</param>
        /// <param name="tordeniaWarehouseCode">OSRI.WhsCode</param>
        /// <param name="itemCode">OSRI.ItemCode</param>
        /// <returns>Collection of TordeniaSerialNumberLinkToDocument keys.</returns>
        public Collection<int> GetLinkedDocumentSerialNumberKey(int? serialKey, string serialNumber, int? itriKey, string baseType, int? baseEntry, int? baseLine, bool? inStock, string tordeniaWarehouseCode, string itemCode)
        {
            Collection<int> list = new Collection<int>();

            // The three trailing nulls leave the extra filters of the command builder unused, so
            // only the arguments given here narrow the result.
            string query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(serialKey, serialNumber, itriKey, baseType, baseEntry, baseLine, inStock, tordeniaWarehouseCode, itemCode, null, null, null, Connection.DbTool);

            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
            {
                // An empty result gives an empty collection, never null.
                while (!rs.EoF)
                {
                    list.Add(rs.GetTypedValue<int>("InternalKey"));
                    rs.MoveNext();
                }
            }

            return list;
        }

        /// <summary>
        /// Returns all <see cref="TordeniaSerialNumberLinkToDocument"/> objects with links to relevant <see cref="BasicDocument"/>.
        /// </summary>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">ITL1.DocLine</param>
        /// <returns>Collection of <see cref="TordeniaSerialNumberLinkToDocument"/>.</returns>
        public CollectionWithDispose<TordeniaSerialNumberLinkToDocument> GetLinkedDocumentSerialNumberObject(string baseType, int baseEntry, int? baseLine)
        {
            CollectionWithDispose<TordeniaSerialNumberLinkToDocument> linkToDocumentCollection = new CollectionWithDispose<TordeniaSerialNumberLinkToDocument>();
            TordeniaInternalBusinessObjectHelper.GetBOsByWhereClause(s_log, Connection, typeof(TordeniaSerialNumberLinkToDocument), SboCommands.GetWhereClauseGetLinkedDocumentSerialNumberObject(baseType, baseEntry, baseLine, null, Connection.DbCultureInfo), null, false, linkToDocumentCollection);
            return linkToDocumentCollection;
        }

        /// <summary>
        /// Returns all <see cref="TordeniaSerialNumberLinkToDocument"/> objects with links to relevant <see cref="BasicDocument"/>.
        /// </summary>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">ITL1.DocLine</param>
        /// <param name="linkStatuses">Filter for the link status. If empty, method won't filter any status.</param>
        /// <returns>Collection of <see cref="TordeniaSerialNumberLinkToDocument"/>.</returns>
        public CollectionWithDispose<TordeniaSerialNumberLinkToDocument> GetLinkedDocumentSerialNumberObject(string baseType, int baseEntry, int? baseLine, Collection<TordeniaSerialNumberLinkStatus> linkStatuses)
        {
            CollectionWithDispose<TordeniaSerialNumberLinkToDocument> linkToDocumentCollection = new CollectionWithDispose<TordeniaSerialNumberLinkToDocument>();
            TordeniaSerialNumberLinkStatusConvertor convertor = new TordeniaSerialNumberLinkStatusConvertor();
            Collection<string> linkStatusesString = new Collection<string>();

            // A null status filter is treated like an empty one, and an empty list of status
            // strings means no status filter is applied.
            if (linkStatuses != null)
            {
                foreach (TordeniaSerialNumberLinkStatus status in linkStatuses)
                {
                    // Statuses are turned into their column values, because the where clause
                    // compares against stored text and not the enum.
                    linkStatusesString.Add((string)convertor.ConvertBOPropertyToColumn(status));
                }
            }

            TordeniaInternalBusinessObjectHelper.GetBOsByWhereClause(s_log, Connection, typeof(TordeniaSerialNumberLinkToDocument), SboCommands.GetWhereClauseGetLinkedDocumentSerialNumberObject(baseType, baseEntry, baseLine, linkStatusesString, Connection.DbCultureInfo), null, false, linkToDocumentCollection);
            return linkToDocumentCollection;
        }

        /// <summary>
        /// Returns all keys of created <see cref="TordeniaSerialNumberLinkToDocument"/>, grouped by serial number.
        /// </summary>
        /// <param name="serialKey">OITL.DocEntry</param>
        /// <param name="serialNumbers">OSRI.DistNumber</param>
        /// <param name="itriKey">OITL.ItemCode</param>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">ITL1.DocLine</param>
        /// <param name="inStock">Value of OITL.ApplyType/ITL1.ApplyEntry, if there is refference to serial at business partner level.</param>
        /// <param name="tordeniaWarehouseCode">OSRI.WhsCode</param>
        /// <param name="itemCode">OSRI.ItemCode</param>
        /// <returns>Collection of TordeniaSerialNumberLinkToDocument keys.</returns>
        public TordeniaDictionary<string, List<int>> GetLinkedDocumentSerialNumber(int? serialKey, Collection<string> serialNumbers, int? itriKey, string baseType, int? baseEntry, int? baseLine, bool? inStock, string tordeniaWarehouseCode, string itemCode)
        {
            // Serial numbers are grouped without regard to case, so "ab1" and "AB1" share one key
            // list.
            TordeniaDictionary<string, List<int>> list = new TordeniaDictionary<string, List<int>>(StringComparer.OrdinalIgnoreCase);

            string query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(serialKey, serialNumbers, itriKey, baseType, baseEntry, baseLine, inStock, tordeniaWarehouseCode, itemCode, null, null, null, null, false, null, null, Connection.DbTool);

            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
            {
                while (!rs.EoF)
                {
                    string serialNumber = rs.GetTypedValue<string>("SerialNumber");
                    int internalKey = rs.GetTypedValue<int>("InternalKey");

                    List<int> keys;
                    // A serial number can have several link keys, so keys are gathered into one
                    // list for each serial instead of one entry each.
                    if (!list.TryGetValue(serialNumber, out keys))
                    {
                        keys = new List<int>();
                        list.Add(serialNumber, keys);
                    }

                    keys.Add(internalKey);

                    rs.MoveNext();
                }
            }

            return list;
        }

        /// <summary>
        /// Returns serial numbers created based on relevant base document.
        /// </summary>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">OITL.DocLine</param>
        /// <param name="linkStatuses">Filter for link status. If left empty, method won't filter any status.</param>
        /// <returns>Dictionary, where serial number is a key and SerialNumberDetails are values.</returns>
        public TordeniaDictionary<string, SerialNumberDetails> GetSerialNumbersLinkedToDocument(string baseType, int baseEntry, int? baseLine, Collection<string> linkStatuses = null)
        {
            TordeniaDictionary<string, SerialNumberDetails> list = new TordeniaDictionary<string, SerialNumberDetails>(StringComparer.OrdinalIgnoreCase);

            string query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(null, null, null, baseType, baseEntry, baseLine, null, null, null, null, null, null, linkStatuses, false, null, null, Connection.DbTool);

            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
            {
                while (!rs.EoF)
                {
                    // Add throws if the query returns the same serial number twice (compared
                    // without regard to case), so this relies on each serial appearing only once
                    // for the given base document.
                    list.Add(rs.GetTypedValue<string>("SerialNumber"),
                             new SerialNumberDetails
                             {
                                 TordeniaInternalKey = rs.GetTypedValue<int>("SerialKey"),
                                 SystemSerialNumber = rs.GetTypedValue<int?>("SysNumber"),
                             });

                    rs.MoveNext();
                }
            }

            return list;
        }

        /// <summary>
        /// Method that deletes serials from Luid (Label UID) table.
        /// </summary>
        /// <param name="serialsToRemoveFromLuid">Serials to be removed from Luid.</param>
        public void RemoveSerialsFromLuid(Collection<string> serialsToRemoveFromLuid)
        {
            string query = SboCommands.RemoveSerialsFromLuid(serialsToRemoveFromLuid, Connection.DbTool);

            // The delete runs in its own transaction scope, and nothing is kept unless Complete is
            // reached.
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                SboRecordsetHelperCommon.RunQueryNoReturn(s_log, query, Connection);
                scope.Complete();
            }
        }

        /// <summary>
        /// Method that returns <see cref="SerialNumberInfoList"/> with details about <see cref="TordeniaSerialNumberLinkToDocument"/>.
        /// </summary>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">OITL.DocLine</param>
        /// <returns>SerialNumberInfo with details about <see cref="TordeniaSerialNumberLinkToDocument"/>.</returns>
        public SerialNumberInfoList GetSerialNumbersInfoLinkedToDocument(string baseType, int? baseEntry, int? baseLine)
        {
            // Passes no status filter, so links of every status are returned.
            return GetSerialNumbersInfoLinkedToDocument(baseType, baseEntry, baseLine, null);
        }

        /// <summary>
        /// Method that returns <see cref="SerialNumberInfoList"/> with details about <see cref="TordeniaSerialNumberLinkToDocument"/>.
        /// </summary>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">OITL.DocLine</param>
        /// <returns>SerialNumberInfo with details about <see cref="TordeniaSerialNumberLinkToDocument"/>.</returns>
        public SerialNumberInfoList GetSerialNumbersInfoLinkedToDocument(string baseType, int? baseEntry, int? baseLine, Collection<TordeniaSerialNumberLinkStatus> linkStatuses)
        {
            // No ItriKey or item code filter is applied here.
            return GetSerialNumbersInfoLinkedToDocument(baseType, baseEntry, baseLine, null, null, linkStatuses);
        }

        /// <summary>
        /// Method that returns <see cref="SerialNumberInfoList"/> with details about <see cref="TordeniaSerialNumberLinkToDocument"/>.
        /// </summary>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">OITL.DocLine</param>
        /// <param name="itriKey">OITL.ItemCode</param>
        /// <param name="itemCode">OSRI.ItemCode</param>
        /// <returns>SerialNumberInfo with details about <see cref="TordeniaSerialNumberLinkToDocument"/>.</returns>
        public SerialNumberInfoList GetSerialNumbersInfoLinkedToDocument(string baseType, int? baseEntry, int? baseLine, int? itriKey, string itemCode, Collection<TordeniaSerialNumberLinkStatus> linkStatuses)
        {
            return GetSerialNumbersInfoLinkedToDocument(baseType, baseEntry, baseLine, itriKey, itemCode, null, linkStatuses);
        }

        /// <summary>
        /// Method that returns <see cref="SerialNumberInfoList"/> with details about <see cref="TordeniaSerialNumberLinkToDocument"/>.
        /// </summary>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">OITL.DocLine</param>
        /// <param name="itriKey">OITL.ItemCode</param>
        /// <param name="itemCode">OSRI.ItemCode</param>
        /// <param name="qualityStatusCode">Quality status code</param>
        /// <returns>SerialNumberInfo with details about <see cref="TordeniaSerialNumberLinkToDocument"/>.</returns>
        public SerialNumberInfoList GetSerialNumbersInfoLinkedToDocument(string baseType, int? baseEntry, int? baseLine, int? itriKey, string itemCode, string qualityStatusCode, Collection<TordeniaSerialNumberLinkStatus> linkStatuses)
        {
            SerialNumberInfoList list = new SerialNumberInfoList();
            TordeniaSerialNumberLinkStatusConvertor convertor = new TordeniaSerialNumberLinkStatusConvertor();
            // With a null or empty status list no status filter is used; see the same conversion
            // in GetLinkedDocumentSerialNumberObject.
            Collection<string> linkStatusesString = new Collection<string>();

            if (linkStatuses != null)
            {
                foreach (TordeniaSerialNumberLinkStatus status in linkStatuses)
                {
                    linkStatusesString.Add((string)convertor.ConvertBOPropertyToColumn(status));
                }
            }

            string query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(null, null, itriKey, baseType, baseEntry, baseLine, null, null, itemCode, null, null, null, linkStatusesString, false, null, null, qualityStatusCode, Connection.DbTool);

            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
            {
                while (!rs.EoF)
                {
                    SerialNumberInfo info = new SerialNumberInfo();
                    info.BatchNumber = rs.GetTypedValue<string>("BatchNumber");
                    info.BatchNumber2 = rs.GetTypedValue<string>("InternalBatchNumber");
                    info.BestBeforeDate = rs.GetTypedValue<DateTime?>("BestBeforeDate");
                    info.Information1 = rs.GetTypedValue<string>("Information1");
                    info.Information2 = rs.GetTypedValue<string>("Information2");
                    info.ItemCode = rs.GetTypedValue<string>("ItemCode");
                    info.ItriKey = rs.GetTypedValue<int?>("ItriKey");
                    info.LUID = rs.GetTypedValue<int?>("LUID");
                    info.SerialNumber = rs.GetTypedValue<string>("SerialNumber");
                    info.SerialKey = rs.GetTypedValue<int>("SerialKey");
                    // The link key is nullable while SerialKey is not, so rows can carry a serial
                    // with no link key.
                    info.SerialLinkKey = rs.GetTypedValue<int?>("InternalKey");
                    info.BaseType = rs.GetTypedValue<string>("BaseType");
                    info.BaseEntry = rs.GetTypedValue<int?>("BaseEntry");
                    info.BaseLine = rs.GetTypedValue<int?>("BaseLine");

                    list.AddInfo(info);
                    rs.MoveNext();
                }
            }

            return list;
        }

        /// <summary>
        /// Method that returns <see cref="SerialNumberInfo"/> with details not linked to open proposal.
        /// </summary>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">OITL.DocLine</param>
        /// <returns>SerialNumberInfo with details not linked to open proposal.</returns>
        public TordeniaDictionary<int, SerialNumberInfo> GetSalesSerialNumbersInfoNotLinkedToOpenProposal(string baseType, int baseEntry, int? baseLine)
        {
            TordeniaDictionary<int, SerialNumberInfo> list = new TordeniaDictionary<int, SerialNumberInfo>();

            string query = SboCommands.GeSalesSerialNumbersNotLinkedToProposal(null, null, null, baseType, baseEntry, baseLine, null, null, null, Connection.DbCultureInfo);

            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
            {
                while (!rs.EoF)
                {
                    SerialNumberInfo info = new SerialNumberInfo();
                    info.BatchNumber = rs.GetTypedValue<string>("BatchNumber");
                    info.BatchNumber2 = rs.GetTypedValue<string>("InternalBatchNumber");
                    info.BestBeforeDate = rs.GetTypedValue<DateTime?>("BestBeforeDate");
                    info.Information1 = rs.GetTypedValue<string>("Information1");
                    info.Information2 = rs.GetTypedValue<string>("Information2");
                    info.ItemCode = rs.GetTypedValue<string>("ItemCode");
                    info.ItriKey = rs.GetTypedValue<int?>("ItriKey");
                    info.LUID = rs.GetTypedValue<int?>("LUID");
                    info.SerialNumber = rs.GetTypedValue<string>("SerialNumber");
                    info.SerialKey = rs.GetTypedValue<int>("SerialKey");
                    info.SerialLinkKey = rs.GetTypedValue<int?>("InternalKey");
                    info.BaseType = rs.GetTypedValue<string>("BaseType");
                    info.BaseEntry = rs.GetTypedValue<int?>("BaseEntry");
                    info.BaseLine = rs.GetTypedValue<int?>("BaseLine");

                    // Keyed by SerialKey, so a duplicate SerialKey in the result makes Add throw.
                    list.Add(rs.GetTypedValue<int>("SerialKey"), info);
                    rs.MoveNext();
                }
            }

            return list;
        }

        /// <summary>
        /// Method that exucates query for deleting created serial number links to checker view
        /// </summary>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">OITL.DocLine</param>
        public void DeleteAllSerialNumberLinks(string baseType, int? baseEntry, int? baseLine)
        {
            string query = SboCommands.GetQueryDeleteSerialNumberLinkToDocument(baseType, baseEntry, baseLine, Connection.DbCultureInfo);

            // This runs straight on the connection with no transaction scope of its own, so it
            // joins whatever transaction the caller has open.
            Connection.CreateCommand(query).ExecuteNonQuery();
        }

        /// <summary>
        /// Method that exucates query for closing created serial number links to checker view
        /// </summary>
        /// <param name="baseType">OITL.DocType</param>
        /// <param name="baseEntry">OITL.DocEntry</param>
        /// <param name="baseLine">OITL.DocLine</param>
        public void CloseAllSerialNumberLinks(string baseType, int? baseEntry, int? baseLine)
        {
            // The current user's internal key is passed in so the close query can record who
            // closed the links.
            string query = SboCommands.GetQueryCloseSerialNumberLinkToDocument(baseType, baseEntry, baseLine, Connection.DbCultureInfo, Connection.InternalKeySboUser);

            Connection.CreateCommand(query).ExecuteNonQuery();
        }

        /// <summary>
        /// Method that returns pairs of serial-serialItriKey, which are linked to picklist for supplied delivery notes.
        /// </summary>
        /// <param name="listOfSalesDeliveryDocEntries">List of delivery notes.</param>
        /// <returns>Pairs of serial-serialItriKey, which are linked to picklist for supplied delivery notes.</returns>
        public TordeniaDictionary<string, int> GetSerialNumbersLinkedToPickListForDelivery(Collection<int> listOfSalesDeliveryDocEntries)
        {
            TordeniaDictionary<string, int> list = new TordeniaDictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            string query = SboCommands.GetQueryGetSerialNumbersLinkedToPickListForDelivery(listOfSalesDeliveryDocEntries, Connection.DbCultureInfo);

            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
            {
                while (!rs.EoF)
                {
                    // Add throws when a serial number comes back twice, even if the two differ
                    // only in case.
                    list.Add(rs.GetTypedValue<string>("SerialNumber"), rs.GetTypedValue<int>("InternalKey"));
                    rs.MoveNext();
                }
            }

            return list;
        }
        

        /// <summary>
        /// Validates if new <see cref="TordeniaSerialNumberLinkToDocument"/> object is valid.
        /// </summary>
        /// <param name="bo">Object to validate.</param>
        /// <returns>Validation errors</returns>
        public override Collection<FensanixError> IsNewBOValid(TordeniaSerialNumberLinkToDocument bo)
        {
            Collection<FensanixError> errors = base.IsNewBOValid(bo);

            string query;

            // Open quantity is checked only for base types "17" and "20"; any other base type
            // passes with just the base checks.
            switch (bo.BaseType)
            {
                case "17":
                    query = SboCommands.GetSerialNumbersLinkCountForSalesOrder(bo.BaseEntry, bo.BaseLine, Connection.DbCultureInfo);

                    using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
                    {
                        if (!rs.EoF)
                        {
                            // The column named InternalKey carries the count of links that already
                            // exist; it is turned into a double to compare it with the quantity.
                            double count = Convert.ToDouble(rs.GetTypedValue<int>("InternalKey"));
                            double openQty = rs.GetTypedValue<double>("OpenQty");

                            // The new link would be one more, so reaching the open quantity is
                            // already an error; with 3 links and an open quantity of 3, a fourth
                            // is refused.
                            if (count >= openQty)
                            {
                                errors.Add(FensanixErrors.SerialNumberLinkCannotBeMoreThanOpenQuantity(s_log, bo.BaseType, bo.BaseEntry, bo.BaseLine));
                            }
                        }
                    }
                    break;
                case "20":
                    // For "20" the limit is the full line Quantity from PDN1, not an open
                    // quantity.
                    query = SboCommands.GetSerialNumbersLinkCountForSAPDocument(bo.BaseEntry, bo.BaseLine, false, false, "PDN1", Connection.DbCultureInfo);
                    using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
                    {
                        // When no row comes back, no quantity error is added.
                        if (!rs.EoF)
                        {
                            double count = Convert.ToDouble(rs.GetTypedValue<int>("InternalKey"));
                            double quantity = rs.GetTypedValue<double>("Quantity");

                            if (count >= quantity)
                            {
                                errors.Add(FensanixErrors.SerialNumberLinkCannotBeMoreThanOpenQuantity(s_log, bo.BaseType, bo.BaseEntry, bo.BaseLine));
                            }
                        }
                    }
                    break;
            }

            return errors;
        }

        /// <summary>
        /// Checks TordeniaSerialNumberLinkToDocument.
        /// </summary>
        /// <param name="errors">Error collection to fill.</param>
        /// <param name="bo">BO to check.</param>
        /// <param name="baseDocumentIsClosing">Value indicating whether the base document is actually closing.</param>
        protected override void CheckBO(Collection<FensanixError> errors, TordeniaSerialNumberLinkToDocument bo, bool baseDocumentIsClosing)
        {
            base.CheckBO(errors, bo, baseDocumentIsClosing);

            // Check if document is Sales Order
            if (bo.BaseType == "17")
            {
                // Check that serial numbers with different itrikeys cannot be linked.
                string query = SboCommands.GetSerialNumbersWithDifferentItriForSalesOrder(bo.SerialKey, bo.BaseEntry, bo.BaseLine, Connection.DbCultureInfo);

                using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
                {
                    // Any row that comes back means a serial with a different ItriKey is already
                    // linked to this line.
                    if (!rs.EoF)
                    {
                        errors.Add(FensanixErrors.SerialNumberLinkMultipleBatchesNotAllowed(s_log, bo.BaseType, bo.BaseEntry, bo.BaseLine));
                    }
                }

                // Check if this serialItriKey is already linked to this document
                query = SboCommands.GetQueryGetLinkedDocumentSerialNumberKey(bo.SerialKey, null, null, bo.BaseType, null, null, null, null, null, bo.BaseType, bo.BaseEntry, new Collection<int> { bo.BaseLine.Value }, null, true, null, null, Connection.DbTool);

                using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection, null))
                {
                    if (!rs.EoF)
                    {
                        errors.Add(FensanixErrors.SerialNumberLinkAlreadyLinkedToDocument(s_log, bo.BaseType, bo.BaseEntry, bo.BaseLine));
                    }
                }
            }
        }

        /// <summary>
        /// Method that links serial numbers to Inventory Transactions.
        /// </summary>
        /// <param name="docEntry">Document Entry of the relevant base document</param>
        /// <param name="listOfCreatedSerialNumbers">Serial number details of serial numbers that should be linked with relevant Inventory Transaction.</param>
        public void LinkSerialNumbers(int docEntry, TordeniaDictionary<string, SerialNumberDetails> listOfCreatedSerialNumbers)
        {
            // Each serial gets its own link, and each link is saved and disposed before the next
            // one is built.
            foreach (string serialNumber in listOfCreatedSerialNumbers.Keys)
            {
                using (TordeniaSerialNumberLinkToDocument newLink = this.GetNewBO())
                {
                    newLink.BaseEntry = docEntry;
                    // Links to "TORDENIA_MOHE" are made at document level, so no base line is set.
                    newLink.BaseLine = null;
                    newLink.BaseType = "TORDENIA_MOHE";
                    newLink.SerialKey = listOfCreatedSerialNumbers[serialNumber].TordeniaInternalKey;

                    AddBO(newLink);
                }
            }
        }
    }
}
