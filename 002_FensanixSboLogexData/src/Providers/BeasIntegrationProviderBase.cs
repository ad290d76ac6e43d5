/*
 * Links warehouse stock to BEAS work orders through two channels. It reads BEAS reservations,
 * which are inventory locking rows, through SboCommands queries. It writes notification rows to
 * BEAS_COMMON_INPUT via GetNewBO and AddBO. Moving or reducing a reservation always follows the
 * same order: read the locks, delete each one through TordeniaInventoryLockingDetailProvider, then
 * send one or two reservation messages that rebuild the quantity at its source and target. The
 * protected members serve subclasses that turn proposal requests into pick lists, make them ready
 * and report each line's result. Every instance method uses base.Connection, so it must be set
 * before any call.
 */
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects.BeasIntegration;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.ViewObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Transactions;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    public class BeasIntegrationProviderBase : Fensanix.Foundation.Data.Sbo.Providers.SboProvider
    {
        /// <summary>
        /// Shared logger passed to every query and insert helper in this class.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Leaves Connection unset, so the caller must assign it before calling any instance
        /// method.
        /// </summary>
        public BeasIntegrationProviderBase()
        {
        }

        public BeasIntegrationProviderBase(TordeniaDbConnection conn)
        {
            base.Connection = conn;
        }

        /// <summary>
        /// Builds an unsaved BEAS_COMMON_INPUT row of type script, stamped with local time and
        /// request id "WMS"; callers fill TextParameter and then pass it to AddBO.
        /// </summary>
        public BeasCommonInput GetNewBO()
        {
            BeasCommonInput input = new BeasCommonInput
            {
                CommonType = BeasIntegrationProviderBase.CommonTypeValue.SCRIPT,
                Parameter1 = String.Empty,
                CreateDateTime = DateTime.Now,
                RequestId = "WMS"
            };

            // Only on HANA is CountId set here, to the current maximum plus one (max 41 gives 42,
            // an empty table gives 1); on other servers it keeps the object's default.
            if (base.Connection.DbTool.DbServerType == Fensanix.Foundation.Data.DbClient.DbServerType.Hana)
            {
                //for hana because the query builder not get the new number for the beas common input if it is COUNTID is Primary key

                string queryLastId = "SELECT IFNULL(MAX(\"COUNTID\"), 0) + 1 AS \"NEXTID\" FROM \"BEAS_COMMON_INPUT\";";

                ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, queryLastId, base.Connection, null);

                if (!rs.EoF)
                {
                    // If the query returns no row, CountId keeps its default.
                    input.CountId = (int)rs.GetTypedValue<int>("NEXTID");
                }
            }

            return input;
        }

        public void AddBO(BeasCommonInput bo)
        {
            // Inserts the row through the recordset helper on this provider's connection.
            TordeniaInternalBusinessObjectHelper.InsertBOUsingRecordset(s_log, bo, base.Connection, false);
        }

        /// <summary>
        /// Value written to CommonType by GetNewBO.
        /// </summary>
        public static class CommonTypeValue
        {
            public const string SCRIPT = "script";
        }

        /// <summary>
        /// Request type strings that ConvertRequestTypeStringToEnum maps to RequestType;
        /// BEAS_WORKORDER_TYPE is also the only base type besides "17" that GetBeasReservations
        /// accepts.
        /// </summary>
        public static class Definitions
        {
            public const string BEAS_WORKORDER_TYPE = "wo";
            public const string PROPOSAL_REQUEST = "PLP";
            public const string PROPOSAL_AND_PICKLIST_REQUEST = "PLP+PL";
            public const string PROPOSAL_PICKLIST_MAKEREADY_REQUEST = "PLP+PL+MR";
        }

        /// <summary>
        /// Writes one protocol message for a proposal line. A positive quantity counts as success:
        /// priority 1, with bin and quantity filled. Zero or less counts as failure: priority 2,
        /// bin and quantity null, and the error text appended, so quantity 0 with error "x" gives
        /// "PickList Proposal ERROR: x".
        /// </summary>
        public void SendNotificationOnPickListProposalCreation(int docEntry, int lineNum, string itemCode, string targetBin, double quantity, int? luid, string errorMessage)
        {
            int prior = quantity > 0 ? 1 : 2;

            BeasCommonInput beasCommonInput = GetNewBO();
            beasCommonInput.TextParameter = new BeasProtocolMessage
            {
                DocEntry = docEntry,
                LineNumber = lineNum,
                ItemCode = itemCode,
                Prior = prior,
                BinCode = quantity > 0 ? targetBin : null,
                Quantity = (quantity > 0) ? (double?)quantity : null,
                RFID = GetLuidValue(luid),
                Info = "PickList Proposal" + (quantity > 0 ? " OK" : " ERROR: " + errorMessage)
            }.GetMessage();

            AddBO(beasCommonInput);
        }

        /// <summary>
        /// Takes a BEAS work order number and looks up its ids. It returns false without writing
        /// anything when the number is not found. Otherwise it sends a "wo" reservation message and
        /// returns true.
        /// </summary>
        public bool SendNotificationOnMovedMaterial(string linkType, int? linkDocEntry, int? linkLineNumber, int beasNummer, string itemCode, string sboWhsCode, string targetBin, double quantity, string batchOrSerial, int? luid)
        {
            Tuple<int, int, int> tuple = GetBeasWorkOrderIds(beasNummer);
            if (tuple == null)
            {
                return false;
            }

            // A link that points at this work order with the BEAS number as its line is changed to
            // use the position id. Example: number 7 resolves to (100, 3, 1), and link 100/7
            // becomes 100/3.
            if (linkDocEntry != null && linkLineNumber != null)
            {
                if (linkDocEntry.Value == tuple.Item1 && linkLineNumber.Value == beasNummer)
                {
                    linkLineNumber = tuple.Item2;
                }
            }

            BeasReservationMessage beasReservationMessage = new BeasReservationMessage
            {
                LinkType = linkType,
                LinkDocEntry = linkDocEntry,
                LinkLineNumber = linkLineNumber,
                BaseType = "wo",
                BaseDocEntry = tuple.Item1,
                BaseLineNumber = tuple.Item2,
                BaseLineNumber2 = tuple.Item3,
                BinCode = targetBin,
                DistNumber = batchOrSerial,
                ItemCode = itemCode,
                Quantity = quantity,
                RFID = GetLuidValue(luid),
                WhsCode = sboWhsCode
            };

            return SendNotificationToBeas(beasReservationMessage);
        }

        /// <summary>
        /// Sends a reservation for an explicit base document. The SBO warehouse is resolved from
        /// the target bin: bin to warehouse, then warehouse to SBO code.
        /// </summary>
        public bool SendNotificationOnMovedMaterial(string linkType, int? linkDocEntry, int? linkLineNumber, string baseType, int baseEntry, int baseLine, int? baseLine2, string itemCode, string batchNumber, int? luid, string targetBin, double quantity)
        {
            TordeniaOseWarehouseProvider warehouseProvider = new TordeniaOseWarehouseProvider(base.Connection);
            string sboWhsCode = warehouseProvider.GetSboWarehouseCodeForTordeniaWarehouse(warehouseProvider.GetWarehouseOfElement(targetBin));

            // An empty or null link type clears all three link fields, so a partial link is never
            // sent.
            bool cond = string.IsNullOrEmpty(linkType);

            BeasReservationMessage beasReservationMessage = new BeasReservationMessage
            {
                LinkType = cond ? null : linkType,
                LinkDocEntry = cond ? null : linkDocEntry,
                LinkLineNumber = cond ? null : linkLineNumber,
                BaseType = baseType,
                BaseDocEntry = baseEntry,
                BaseLineNumber = baseLine,
                BaseLineNumber2 = baseLine2,
                BinCode = targetBin,
                DistNumber = batchNumber,
                ItemCode = itemCode,
                Quantity = quantity,
                RFID = GetLuidValue(luid),
                WhsCode = sboWhsCode
            };

            return SendNotificationToBeas(beasReservationMessage);
        }

        /// <summary>
        /// Wraps the message in a new input row and inserts it. It returns true once AddBO returns
        /// and never produces false itself.
        /// </summary>
        private bool SendNotificationToBeas(BeasReservationMessage beasReservationMessage)
        {
            BeasCommonInput beasCommonInput = GetNewBO();
            beasCommonInput.TextParameter = beasReservationMessage.GetMessage();

            AddBO(beasCommonInput);

            return true;
        }

        /// <summary>
        /// Null stays null; any other value becomes its decimal string.
        /// </summary>
        private string GetLuidValue(int? luid)
        {
            return luid?.ToString();
        }

        /// <summary>
        /// Reads only the first row of the query. It returns (BELNR_ID, BELPOS_ID, POS_ID) as Item1
        /// to Item3, or null when no row matches.
        /// </summary>
        public Tuple<int, int, int> GetBeasWorkOrderIds(int beasNummer)
        {
            string query = SboCommands.GetBeasWorkOrderAndPositionAndLine(beasNummer, base.Connection.DbTool);

            ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, base.Connection, null);

            if (!rs.EoF)
            {
                return new Tuple<int, int, int>(
                    rs.GetTypedValue<int>("BELNR_ID"),
                    rs.GetTypedValue<int>("BELPOS_ID"),
                    rs.GetTypedValue<int>("POS_ID")
                    );
            }

            return null;
        }

        /// <summary>
        /// Looks up a single lock by its internal key with no other filters. It returns null when
        /// nothing matches or when GetBeasReservations rejects the result.
        /// </summary>
        public BeasReservation GetBeasReservation(int inldInternalKey)
        {
            string query = SboCommands.GetQueryGetInventoryLockingDetails(inldInternalKey, null, null, null, null, null, base.Connection.DbTool);

            List<BeasReservation> list = GetBeasReservations(query);

            if (list != null && list.Count > 0)
            {
                return list.First();
            }

            return null;
        }

        /// <summary>
        /// Returns null only when there are no LUIDs and no location. A non-null empty LUID list
        /// with a location still runs the query, filtered by location only.
        /// </summary>
        public List<BeasReservation> GetBeasReservations(IList<int> luids, string storLocCode = null, string itemCode = null, string qualityStatusCode = null, int? itriKey = null, int? inldInternalKey = null)
        {
            if (luids == null || luids.Count == 0)
            {
                if (string.IsNullOrEmpty(storLocCode))
                {
                    return null;
                }
            }

            //BeasReservations not exists for TordeniaSscc, in this case luids are not null, but the list is empty!

            string query = SboCommands.GetQueryGetInventoryLockingDetails(inldInternalKey, luids, storLocCode, itemCode, qualityStatusCode, itriKey, base.Connection.DbTool);

            return GetBeasReservations(query);
        }

        /// <summary>
        /// Maps each row of the given query to a BeasReservation. Returns null instead of an empty
        /// list.
        /// </summary>
        public List<BeasReservation> GetBeasReservations(string query)
        {
            List<BeasReservation> list = new List<BeasReservation>();

            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, base.Connection, null))
            {
                while (!rs.EoF)
                {
                    BeasReservation br = new BeasReservation();
                    br.CreatedBy = rs.GetTypedValue<string>("CreatedBy");
                    br.BaseType = rs.GetTypedValue<string>("BaseType")?.Trim(); // "wo" or "17"
                    br.InvLockLevel = rs.GetTypedValue<string>("InvLockLevel");

                    // Only locks not created by WMS, with base type "wo" or "17" and lock level
                    // "D", are accepted. A single other row makes the whole call return null,
                    // discarding rows already read.
                    if (br.CreatedBy == "WMS"
                        || (br.BaseType != BeasIntegrationProviderBase.Definitions.BEAS_WORKORDER_TYPE && br.BaseType != "17" 
                            || br.InvLockLevel != "D"))
                    {
                        return null;
                    }

                    br.BaseEntry = rs.GetTypedValue<int>("BaseEntry");
                    br.BaseLine = rs.GetTypedValue<int>("BASE_LINENUM");
                    br.InternalKey = rs.GetTypedValue<int>("InternalKey");
                    br.ItemCode = rs.GetTypedValue<string>("ItemCode");
                    br.Quantity = rs.GetTypedValue<double>("Quantity");
                    br.StorLocCode = rs.GetTypedValue<string>("StorLocCode");
                    br.TordeniaWhsCode = rs.GetTypedValue<string>("TordeniaWhsCode");
                    br.SboWhsCode = rs.GetTypedValue<string>("WhsCode");
                    br.LogUnitIdentKey = rs.GetTypedValue<int?>("LogUnitIdentKey");

                    // Keys of zero or less are stored as null, so callers only test for null.
                    if (br.LogUnitIdentKey != null && br.LogUnitIdentKey <= 0)
                    {
                        br.LogUnitIdentKey = null;
                    }

                    br.ItemTransactionalInfoKey = rs.GetTypedValue<int?>("ItemTransactionalInfoKey");

                    if (br.ItemTransactionalInfoKey != null && br.ItemTransactionalInfoKey <= 0)
                    {
                        br.ItemTransactionalInfoKey = null;
                    }

                    br.BatchNumber = rs.GetTypedValue<string>("BatchNum");
                    br.DistNumber = rs.GetTypedValue<string>("DistNumber");
                    br.BaseLine2 = rs.GetTypedValue<int?>("BASE_LINENUM2");
                    br.LinkType = rs.GetTypedValue<string>("LINK_TYPE");
                    br.LinkDocEntry = rs.GetTypedValue<int?>("LINK_DOCENTRY");
                    br.LinkLineNum = rs.GetTypedValue<int?>("LINK_LINENUM");

                    list.Add(br);

                    rs.MoveNext();
                }
            }

            if (list.Count > 0)
            {
                return list;
            }

            return null;
        }

        /// <summary>
        /// Returns null for a null or empty key list without running a query.
        /// </summary>
        public List<BeasReservation> GetBeasReservationsByInventoryKeys(IList<int> inventoryKeys)
        {
            if (inventoryKeys == null || inventoryKeys.Count == 0)
            {
                return null;
            }

            string query = SboCommands.GetQueryGetInventoryLockingDetailsWithoutLuid(inventoryKeys, base.Connection.DbTool);

            return GetBeasReservations(query);
        }

        /// <summary>
        /// Deletes the lock and then, if quantity is left, sends a new reservation at the same bin,
        /// LUID and links for the remainder. With a remainder of 0.00003 only the deletion happens.
        /// </summary>
        public void RemoveOrReduceBeasReservation(int inldInternalKey, double remainingQty)
        {
            BeasReservation br = GetBeasReservation(inldInternalKey);
            // An unknown key, or a lock GetBeasReservations rejects, leaves everything unchanged.
            if (br == null)
            {
                return;
            }

            TordeniaInventoryLockingDetailProvider invLockingDetailsProvider = new TordeniaInventoryLockingDetailProvider(base.Connection);
            invLockingDetailsProvider.RemoveInventoryLockingByInternalKey(br.InternalKey);

            if (remainingQty > 0.00005)
            {
                SendNotificationOnMovedMaterial(br.LinkType, br.LinkDocEntry, br.LinkLineNum, br.BaseType, br.BaseEntry, br.BaseLine, br.BaseLine2,
                    br.ItemCode, br.BatchNumber, br.LogUnitIdentKey, br.StorLocCode, remainingQty);
            }
        }

        /// <summary>
        /// Checks the BEAS locks of one inventory line and then moves them through
        /// MoveBeasReservationsOfLuids. The LUID list holds the line's LUID, or is empty when the
        /// line has none. With no destination, the line's own location is used.
        /// </summary>
        public void MoveBeasReservationsOfInventoryLine(TordeniaInventoryView inventoryLine, double quantity, int beasLockInternalKey, string destinationLocationCode = null, int? destinationLogisticUnitIdentKey = null)
        {
            List<int> luids = new List<int>();

            if (inventoryLine.LUID != null)
            {
                luids.Add(inventoryLine.LUID.Value);
            }

            if (string.IsNullOrEmpty(destinationLocationCode))
            {
                destinationLocationCode = inventoryLine.StorLocCode;
            }

            List<BeasReservation> beasReservations = null;
            int? newBeasLockInternalKey = null;

            beasReservations = GetBeasReservations(luids, inventoryLine.StorLocCode, inventoryLine.ItemCode, inventoryLine.QualityStatusCode, inventoryLine.ItemTransactionalKey);

            // With a lock key, that lock must be among the line's reservations and must reserve at
            // least the moved quantity; it then limits the move to that single lock.
            if (beasLockInternalKey > 0)
            {
                BeasReservation beasReservation = null;

                if (beasReservations != null)
                {
                    foreach (BeasReservation br in beasReservations)
                    {
                        if (beasLockInternalKey == br.InternalKey)
                        {
                            beasReservation = br;
                            break;
                        }
                    }
                }

                if (beasReservation == null)
                {
                    throw new Exception($"The given beas lock with key {beasLockInternalKey} not exists or not belongs to inventory line with key {inventoryLine.InventoryKey} !");
                }

                if (beasReservation.Quantity < quantity)
                {
                    throw new Exception("The reserved quantity on the BEAS lock is less than the quantity for move!");
                }

                newBeasLockInternalKey = beasReservation.InternalKey;
            }
            else if (beasReservations != null)
            {
                // Without a key, every lock of the line is moved, so their total must not exceed
                // the quantity. Locks of 5 and 4 with a quantity of 8 throw.
                if (beasReservations.Sum(br => br.Quantity) > quantity)
                {
                    throw new Exception("The sum of reserved quantities of the BEAS lockings is greater than the quantity for move!");
                }
            }

            MoveBeasReservationsOfLuids(luids, destinationLocationCode, inventoryLine.StorLocCode, inventoryLine.ItemCode, inventoryLine.QualityStatusCode, inventoryLine.ItemTransactionalKey, destinationLogisticUnitIdentKey, quantity, newBeasLockInternalKey);
        }

        /// <summary>
        /// Moves reservations matching the filters to targetLocation. Each lock is deleted and
        /// rebuilt as new reservation messages, and nothing happens when the installed BEAS version
        /// is not supported, LUIDs are null, the target is empty, or no reservations are found.
        /// </summary>
        public void MoveBeasReservationsOfLuids(IList<int> luids, string targetLocation, string storLocCode = null, string itemCode = null, string qualityStatusCode = null, int? itriKey = null, int? destLuid = null, double? quantity = null, int? inldInternalKey = null)
        {
            StartUpValues startUpValues = StartUpValues.GetStartUpValues(base.Connection);

            if (!startUpValues.IsBeasVersionSupportedByWMS)
            {
                return;
            }

            if (luids == null || string.IsNullOrEmpty(targetLocation))
            {
                return;
            }

            List<BeasReservation> beasReservations = GetBeasReservations(luids, storLocCode, itemCode, qualityStatusCode, itriKey, inldInternalKey);
            if (beasReservations == null)
            {
                return;
            }

            TordeniaInventoryLockingDetailProvider invLockingDetailsProvider = new TordeniaInventoryLockingDetailProvider(base.Connection);

            foreach (BeasReservation br in beasReservations)
            {
                // The source lock is always deleted first; the messages below recreate whatever
                // should remain.
                invLockingDetailsProvider.RemoveInventoryLockingByInternalKey(br.InternalKey);

                double includedQty = 0;
                // Part of a lock stays behind only when a quantity is given. Example: a lock of 10
                // moving 4 leaves 6 at the source, and without a quantity the whole lock moves.
                // The same quantity applies to every reservation in the loop.
                double sourceDetailQty = quantity.HasValue ? br.Quantity - quantity.Value : 0;

                // Without a source location, each reservation keeps its own LUID, and the batch is
                // taken from DistNumber.
                if (string.IsNullOrEmpty(storLocCode))
                {
                    //BatchUpdate

                    destLuid = br.LogUnitIdentKey;

                    br.BatchNumber = br.DistNumber;               
                }
                else
                {
                    if (string.IsNullOrEmpty(br.BatchNumber) || br.BatchNumber == br.DistNumber)
                    {
                        //Lock átültetés esetén (itt a batchNumber üres, vagy BatchNumber == DistNumber!)

                        List<BeasReservation> destBeasReservations = GetBeasReservations(destLuid.HasValue ? new Collection<int>() { destLuid.Value } : null, targetLocation, itemCode, qualityStatusCode, itriKey);

                        // The first destination lock with the same base type, entry and line is
                        // merged: its quantity is added to the moved amount and it is deleted, so
                        // one combined lock is sent to the target.
                        if (destBeasReservations != null && destBeasReservations.Count > 0)
                        {
                            foreach (BeasReservation br2 in destBeasReservations)
                            {
                                if (br.BaseType == br2.BaseType && br.BaseEntry == br2.BaseEntry && br.BaseLine == br2.BaseLine)
                                {
                                    includedQty = br2.Quantity;

                                    invLockingDetailsProvider.RemoveInventoryLockingByInternalKey(br2.InternalKey);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        br.BatchNumber = br.DistNumber;
                    }
                }

                // A remainder judged zero or less, for example when moving 12 from a lock of 10,
                // is set to 0 so the whole lock moves.
                if (SboQuantity.IsZeroOrLess(sourceDetailQty))
                {
                    sourceDetailQty = 0;
                }

                if (sourceDetailQty == 0)
                {
                    // Whole move: one message at the target holding the lock's quantity plus any
                    // merged destination quantity.
                    SendNotificationOnMovedMaterial(br.LinkType, br.LinkDocEntry, br.LinkLineNum, br.BaseType, br.BaseEntry, br.BaseLine, br.BaseLine2, br.ItemCode, br.BatchNumber, destLuid, targetLocation, br.Quantity + includedQty);
                }
                else
                {
                    // Partial move: the remainder is resent at the old bin and LUID, and the moved
                    // quantity plus any merged destination quantity goes to the target.
                    SendNotificationOnMovedMaterial(br.LinkType, br.LinkDocEntry, br.LinkLineNum, br.BaseType, br.BaseEntry, br.BaseLine, br.BaseLine2, br.ItemCode, br.BatchNumber, br.LogUnitIdentKey, br.StorLocCode, sourceDetailQty);
                    SendNotificationOnMovedMaterial(br.LinkType, br.LinkDocEntry, br.LinkLineNum, br.BaseType, br.BaseEntry, br.BaseLine, br.BaseLine2, br.ItemCode, br.BatchNumber, destLuid, targetLocation, quantity.Value + includedQty);
                }
            }
        }

        /// <summary>
        /// Moves each given lock in full to targetLocation with no LUID. The same version check
        /// applies, and a null list or empty target does nothing.
        /// </summary>
        public void MoveBeasReservationsWithoutLuids(List<BeasReservation> beasReservations, string targetLocation)
        {
            StartUpValues startUpValues = StartUpValues.GetStartUpValues(base.Connection);

            if (!startUpValues.IsBeasVersionSupportedByWMS)
            {
                return;
            }

            if (beasReservations == null || string.IsNullOrEmpty(targetLocation))
            {
                return;
            }

            TordeniaInventoryLockingDetailProvider invLockingDetailsProvider = new TordeniaInventoryLockingDetailProvider(base.Connection);

            foreach (BeasReservation br in beasReservations)
            {
                invLockingDetailsProvider.RemoveInventoryLockingByInternalKey(br.InternalKey);

                SendNotificationOnMovedMaterial(br.LinkType, br.LinkDocEntry, br.LinkLineNum, br.BaseType, br.BaseEntry, br.BaseLine, br.BaseLine2, br.ItemCode, br.BatchNumber, null, targetLocation, br.Quantity);
            }
        }

        /// <summary>
        /// Returns reservations for a partial move as a DataSet. The view comes from move
        /// controller parameters only when MC_PAHMT is "USE_CUSTOM_VIEW" and MC_CVWN is not blank;
        /// otherwise the default view is used. The ordering comes from MC_VWOB, with a built-in
        /// default.
        /// </summary>
        public DataSet GetBeasReservation(string locationCode, int? luid, string itemCode, int? itriKey, string qualityStatusCode)
        {
            DataSet ds;

            string viewName = null;
            string orderByClause = null;

            TordeniaMoveProviderBase moveProvider = new TordeniaMoveProviderBase(base.Connection);
            TordeniaDictionary<string, TordeniaParameterValue> propertyToParameter = moveProvider.GetParametersMoveController();

            if (Fensanix.Foundation.Data.Sbo.Providers.TordeniaParameterValueProvider.GetParameterValue<string>(propertyToParameter, "MC_PAHMT",
                "STANDARD") == "USE_CUSTOM_VIEW")
            {
                viewName = Fensanix.Foundation.Data.Sbo.Providers.TordeniaParameterValueProvider.GetParameterValue<string>(propertyToParameter, "MC_CVWN", "");
            }

            if (string.IsNullOrWhiteSpace(viewName))
            {
                viewName = "TORDENIA_BEAS_RESERVATIONS_FOR_PARTIAL_MOVE";
            }

            orderByClause = Fensanix.Foundation.Data.Sbo.Providers.TordeniaParameterValueProvider.GetParameterValue<string>(propertyToParameter, "MC_VWOB", "\"BaseType\" DESC, \"BaseEntry\", \"BaseLine\", \"LockingKey\"");

            string query = SboCommands.GetQueryGetBeasReservation(viewName, orderByClause, locationCode, luid, itemCode, itriKey, qualityStatusCode, base.Connection.DbTool);

            // The read runs inside a new transaction scope that is completed after conversion.
            using (TransactionScope transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, base.Connection, null);

                ds = SboRecordsetHelperCommon.ConvertRecordsetToDataSet(s_log, rs);

                transaction.Complete();
            }

            return ds;
        }

        /// <summary>
        /// Static loader. It builds a select for boType's business object info and passes
        /// updateLock to the select builder. The where clause filters by customer or BEAS order,
        /// and each row, converted to a SboBusinessObject, is added to coll, so coll must accept
        /// that type.
        /// </summary>
        public static void GetBOsFromInventoryLockingsByBeas(ILog log, TordeniaDbConnection dbConn, Type boType, string cardCode, string itemCode, int? baseEntry, int? baseLine, int? itriKey, bool updateLock, IList coll)
        {
            DbQueryBuilder queryBuilder = dbConn.DbTool.GetQueryBuilder(false);

            BusinessObjectInfo boi = BusinessObjectsInfo.Instance[boType];

            TordeniaInternalBusinessObjectHelper.AddSelectFromStatementGetBO(queryBuilder, boi, updateLock);

            SboCommands.GetWhereClauseGetInventoryLockingByCustomerOrBeasOrder(queryBuilder, cardCode, itemCode, "2147483000", baseEntry, baseLine, itriKey);

            using (DbDataReader reader = dbConn.CreateCommand(queryBuilder.ToString()).ExecuteReader())
            {
                while (reader.Read())
                {
                    SboBusinessObject bo = TordeniaInternalBusinessObjectHelper.ConvertToBO(boi, reader);

                    coll.Add(bo);
                }
            }
        }

        /// <summary>
        /// The three non-zero values match the three Definitions request strings in order.
        /// </summary>
        protected enum RequestType
        {
            Unknown = 0,
            Create_Just_Proposal = 1,
            Create_Proposal_And_PickList = 2,
            Create_Proposal_PickList_And_MakeReady = 3
        }
        /// <summary>
        /// Exact, case-sensitive match on the Definitions strings; null or any other text gives
        /// Unknown.
        /// </summary>
        protected RequestType ConvertRequestTypeStringToEnum(string msgType)
        {
            switch (msgType)
            {
                case BeasIntegrationProviderBase.Definitions.PROPOSAL_REQUEST:
                    return RequestType.Create_Just_Proposal;
                case BeasIntegrationProviderBase.Definitions.PROPOSAL_AND_PICKLIST_REQUEST:
                    return RequestType.Create_Proposal_And_PickList;
                case BeasIntegrationProviderBase.Definitions.PROPOSAL_PICKLIST_MAKEREADY_REQUEST:
                    return RequestType.Create_Proposal_PickList_And_MakeReady;
                default:
                    return RequestType.Unknown;
            }
        }

        /// <summary>
        /// One BEAS work order with its production line, SBO warehouse and position lines.
        /// </summary>
        protected class BeasWOPositions
        {
            public int WO_DocEntry;
            public string ProductionLineCode;
            public string SboWhsCode;
            public Collection<DocumentRef> Position_Lines = new Collection<DocumentRef>();
        }
        /// <summary>
        /// Groups rows by DocEntry into BeasWOPositions. A new group starts only when DocEntry
        /// changes from the previous row, so the query order decides grouping. Rows 5, 5, 6 give
        /// two groups with 2 and 1 lines, and a later row with 5 again would start a third group.
        /// </summary>
        protected List<BeasWOPositions> PrepareBeasProposalRequestLines(int beasDocEntry)
        {
            List<BeasWOPositions> beasWoPositions = new List<BeasWOPositions>();
            string query = SboCommands.GetQueryGetProdLineAndWhsForBeasWOs(beasDocEntry, base.Connection.DbTool);

            using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, base.Connection, null))
            {
                BeasWOPositions currentWoPositions = null;

                while (!rs.EoF)
                {
                    int beasNumber = Convert.ToInt32(rs["DocEntry"]);
                    int position = Convert.ToInt32(rs["WO_POS"]);

                    // Production line and warehouse are taken from the first row of each group.
                    if (currentWoPositions is null || currentWoPositions.WO_DocEntry != beasNumber)
                    {
                        currentWoPositions = new BeasWOPositions
                        {
                            WO_DocEntry = beasNumber,
                            ProductionLineCode = Convert.ToString(rs["ProductionLine"]),
                            SboWhsCode = Convert.ToString(rs["SboWhsCode"])
                        };

                        beasWoPositions.Add(currentWoPositions);
                    }

                    currentWoPositions.Position_Lines.Add(new Fensanix.Foundation.Data.Sbo.DataObjects.DocumentRef(SboObjectType.BeasCustomerOrder, Convert.ToInt32(rs["LineNum"])));

                    rs.MoveNext();
                }
            }
            return beasWoPositions;
        }

        /// <summary>
        /// Walks the result rows from the current position to the end. Each proposal line is either
        /// added to resultObject or, when resultObject is null, sent to BEAS as a protocol message.
        /// </summary>
        protected void FillRequestResultIfNeeded(BeasRequestResult resultObject, string errorMessage, ISboRecordset rs, List<Fensanix.Sbo.Logex.Data.DataObjects.CheckProposalInfo> proposalInfo)
        {
            BeasIntegrationProviderBase beasProvider = new BeasIntegrationProviderBase(base.Connection);

            while (!rs.EoF)
            {
                int docEntry = Convert.ToInt32(rs["DocEntry"]);
                int lineNum = Convert.ToInt32(rs["LineNum"]);
                // These two read the columns whose names the helper builds from Quantity and
                // LogUnitIdentKey, not the plain columns.
                int quantity = Convert.ToInt32(rs[Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.GetSpecialColumnNameForNullCheck("Quantity")]);
                int luid = Convert.ToInt32(rs[Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.GetSpecialColumnNameForNullCheck("LogUnitIdentKey")]);
                string itemCode = Convert.ToString(rs["ItemCode"]);

                string info = errorMessage;
                double quantityValue = 0;
                int? luidValue = null;
                string destStorLocCode = null;

                // Only when that value is 0 are the real quantity and destination read. Otherwise
                // the line keeps quantity 0 and no destination, and so it reports an error.
                if (quantity == 0)
                {
                    quantityValue = Convert.ToDouble(rs["Quantity"]);
                    destStorLocCode = Convert.ToString(rs["DestStorLocCode"]);
                    if (quantityValue == 0)
                    {
                        info = "Not available stock";
                    }

                    if (luid == 0)
                    {
                        luidValue = Convert.ToInt32(rs["LogUnitIdentKey"]);
                    }
                }

                // TargetLocationCode is overwritten by each row, so the last row's destination
                // remains.
                if (resultObject != null)
                {
                    resultObject.TargetLocationCode = destStorLocCode;
                    resultObject.Lines.Add(new BeasRequestResultLine
                    {
                        BeasDocEntry = docEntry,
                        BeasLineNumber = lineNum,
                        ItemCode = itemCode,
                        Quantity = (quantityValue > 0) ? (double?)quantityValue : null,
                        LUID = luidValue,
                        ResultInfo = "PickList Proposal" + (quantityValue > 0 ? " OK" : " ERROR : " + GetReasonCode(proposalInfo, docEntry, lineNum))
                    });
                }
                else
                {
                    // With proposal info, the reason code replaces the error message and the "Not
                    // available stock" text.
                    if (proposalInfo != null)
                    {
                        beasProvider.SendNotificationOnPickListProposalCreation(docEntry, lineNum, itemCode, destStorLocCode, quantityValue, luidValue, GetReasonCode(proposalInfo, docEntry, lineNum));
                    }
                    else
                    {
                        beasProvider.SendNotificationOnPickListProposalCreation(docEntry, lineNum, itemCode, destStorLocCode, quantityValue, luidValue, info);
                    }
                }

                rs.MoveNext();
            }
        }

        /// <summary>
        /// Makes each pick list ready inside one transaction that the connection joins.
        /// IsPickListReady ends up holding the last pick list's result.
        /// </summary>
        protected void MakePickListReady(BeasRequestResult resultObject, List<int> pickLists)
        {
            using (TransactionScope t = TordeniaDbConnection.GetNewTransactionScope())
            {
                ((DbConnection)base.Connection).EnlistTransaction(System.Transactions.Transaction.Current);

                TordeniaPickListProvider pickListProvider = new TordeniaPickListProvider(base.Connection);

                foreach (int pickListDocEntry in pickLists)
                {
                    bool isReady = pickListProvider.MakePicklistReadyFromDocEntry(pickListDocEntry);

                    if (resultObject != null)
                    {
                        resultObject.IsPickListReady = isReady;
                    }
                }

                // Reached only if no call throws; leaving the scope without Complete rolls back
                // all pick lists together.
                t.Complete();
            }
        }

        /// <summary>
        /// Generates a pick list for each proposal in one transaction and returns the new doc
        /// entries. Proposals that yield null are skipped, and PickListDocEntry ends up holding the
        /// last one created.
        /// </summary>
        protected List<int> CreatePickLists(BeasRequestResult resultObject, List<int> proposals)
        {
            List<int> createdPickLists = new List<int>();

            using (TransactionScope t = TordeniaDbConnection.GetNewTransactionScope())
            {
                ((DbConnection)base.Connection).EnlistTransaction(System.Transactions.Transaction.Current);

                Fensanix.Sbo.Logex.Data.Generators.PickListGenerators.PickListProposalToPickListGenerator gen = new Fensanix.Sbo.Logex.Data.Generators.PickListGenerators.PickListProposalToPickListGenerator(base.Connection);

                foreach (int proposal in proposals)
                {
                    int? pickListDocEntry = gen.GeneratePickList(proposal);

                    if (pickListDocEntry != null)
                    {
                        if (resultObject != null)
                        {
                            resultObject.PickListDocEntry = pickListDocEntry;
                        }

                        createdPickLists.Add(pickListDocEntry.Value);
                    }
                }

                t.Complete();
            }

            return createdPickLists;
        }

        /// <summary>
        /// Returns the reason code of the first entry matching the doc entry and line number. It
        /// gives an empty string when the list is null, nothing matches or the code is null.
        /// </summary>
        private string GetReasonCode(List<Fensanix.Sbo.Logex.Data.DataObjects.CheckProposalInfo> proposalInfos, int docEntry, int lineNum)
        {

            if (proposalInfos != null)
            {
                foreach (Fensanix.Sbo.Logex.Data.DataObjects.CheckProposalInfo item in proposalInfos)
                {
                    if (item.DocEntry == docEntry && item.LineNum == lineNum)
                    {
                        return item.ReasonInfo.ReasonCode ?? string.Empty;
                    }
                }
            }

            return string.Empty;
        }
    }
}
