/*
 * Tests the document providers for sales, purchase, production and stock transfer request orders
 * and for purchase delivery notes against the test database. It checks the rows these providers
 * leave in the ERP tables and in the add-on's locking, stock and logistic-unit tables. Each test
 * opens a TestDb scope and a connection, enters data with SQL, calls a provider with
 * TestDb.ConnectionParams and queries the outcome. Sales-order data comes from
 * PickListProposalApiTests.EnterSalesOrder, while Receipt and EnterPurchaseOrder are internal so
 * other tests can reuse them; a receipt from Receipt fits only the data EnterPurchaseOrder enters.
 * Refusals come as a FensanixException or, for lockings, as an Error text in the result.
 */
using System;
using System.Collections.Generic;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Enums;
using Fensanix.Sbo.Logex.Shared.Implementation.Providers;
using Xunit;

namespace Fensanix.Sbo.Logex.Tests
{
    public class DocumentApiTests
    {
        /// <summary>
        /// One provider instance is shared by all tests; every call takes its connection from the
        /// parameters it is given.
        /// </summary>
        private static readonly SalesOrderProvider s_salesOrders = new SalesOrderProvider();

        [Fact]
        public void SalesOrderIsAddedAndClosedWithItsProposalAndLockings()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                // Sales order 900 used below, customer C1, item PL1 and ERP warehouse 01 all come
                // from this helper.
                PickListProposalApiTests.EnterSalesOrder(conn, 10, 4);
                // The new order's DocEntry is kept to tell it apart from order 900 when closing.
                int added = s_salesOrders.AddSalesOrder(TestDb.ConnectionParams, new AddSalesOrderParams
                {
                    CardCode = "C1", DocDueDate = DateTime.Today, Lines = new List<SalesOrderLine> { new SalesOrderLine { ItemCode = "PL1", Quantity = 3, WhsCode = "01" } }
                }).DocEntry;
                // The line must be open with all 3 still open and carry object type 17, the
                // sales-order type also used as BaseType of lockings below.
                Assert.Equal(3.0, TestDb.Scalar<double>(conn, "SELECT \"OpenQty\" FROM \"RDR1\" WHERE \"DocEntry\" = @p0 AND \"LineNum\" = 0 AND \"LineStatus\" = 'O' AND \"ObjType\" = '17'", added));
                Assert.Equal("17", TestDb.Scalar<string>(conn, "SELECT \"ObjType\" FROM \"ORDR\" WHERE \"DocEntry\" = @p0 AND \"DocNum\" IS NOT NULL", added));
                // Exactly one pick-list proposal must come out of order 900; its key is kept to
                // check that closing the order closes the proposal too.
                int proposal = Assert.Single(PickListProposalApiTests.Generate(900));

                s_salesOrders.CloseSalesOrder(TestDb.ConnectionParams, new CloseSalesOrderParams { DocEntry = 900 });
                Assert.Equal("C", TestDb.Scalar<string>(conn, "SELECT \"DocStatus\" FROM \"ORDR\" WHERE \"DocEntry\" = 900"));
                Assert.Equal("C", TestDb.Scalar<string>(conn, "SELECT \"LineStatus\" FROM \"RDR1\" WHERE \"DocEntry\" = 900"));
                Assert.Equal("C", TestDb.Scalar<string>(conn, "SELECT \"DocStatus\" FROM \"TORDENIA_PLPH\" WHERE \"DocEntry\" = @p0", proposal));
                // Closing order 900 leaves no inventory locking at all in this scope.
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_INLD\""));
                // Closing one order must leave the freshly added order open.
                Assert.Equal("O", TestDb.Scalar<string>(conn, "SELECT \"DocStatus\" FROM \"ORDR\" WHERE \"DocEntry\" = @p0", added));

                // After CloseAllSalesOrders no sales order stays open, including the one just
                // added.
                s_salesOrders.CloseAllSalesOrders(TestDb.ConnectionParams);
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"ORDR\" WHERE \"DocStatus\" = 'O'"));
            }
        }

        /// <summary>An unknown customer or item, or no lines: nothing is stored.</summary>
        [Theory]
        [InlineData("NOPE", "PL1", "business partner with code 'NOPE'")]
        [InlineData("C1", "ZZ9", "item with code 'ZZ9'")]
        [InlineData("C1", null, "TordeniaSalesOrderLine")]
        public void SalesOrderIsRefused(string cardCode, string itemCode, string error)
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                PickListProposalApiTests.EnterSalesOrder(conn, 10, 4);
                // The order starts with no lines; a null item code keeps it empty, the case
                // refused with a message naming TordeniaSalesOrderLine.
                var order = new AddSalesOrderParams { CardCode = cardCode, DocDueDate = DateTime.Today, Lines = new List<SalesOrderLine>() };
                if (itemCode != null)
                    order.Lines.Add(new SalesOrderLine { ItemCode = itemCode, Quantity = 3, WhsCode = "01" });
                // Contains checks only part of the message, so each case names the offending code
                // or type rather than the full wording.
                Assert.Contains(error, Assert.Throws<FensanixException>(() => s_salesOrders.AddSalesOrder(TestDb.ConnectionParams, order)).Message);
            }
        }

        /// <summary>A refused call aborts the transaction of its scope, so each refusal gets a scope of its own.</summary>
        [Theory]
        [InlineData(99, "TordeniaSalesOrder' with key '99' was not found")]
        [InlineData(900, "is closed")]
        public void UnknownOrClosedSalesOrderCannotBeClosed(int docEntry, string error)
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                PickListProposalApiTests.EnterSalesOrder(conn, 10, 4);
                // Every order, 900 included, is marked closed, so the call for 900 hits the closed
                // case while 99 does not exist at all.
                TestDb.Exec(conn, "UPDATE \"ORDR\" SET \"DocStatus\" = 'C'");
                Assert.Contains(error, Assert.Throws<FensanixException>(() => s_salesOrders.CloseSalesOrder(TestDb.ConnectionParams, new CloseSalesOrderParams { DocEntry = docEntry })).Message);
            }
        }

        /// <summary>A refused locking leaves the transaction going on.</summary>
        [Fact]
        public void InventoryLockingIsAddedUpdatedAndRemoved()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                PickListProposalApiTests.EnterSalesOrder(conn, 10, 4);
                // An item-detail locking of 2 pieces of IT1 on LOC1 for sales order 900; with no
                // LockInternalKey set the call adds a new locking.
                var locking = new AddOrUpdateInventoryLockingParams { Qty = 2, LockLevel = InventoryLockingLevel.ItemDetail, SalesOrderDocEntry = 900, CardCodeParameter = "C1", ItemCode = "IT1", LocationCode = "LOC1", QualityStatusCode = "RELEASED", TordeniaWhsCode = "W1" };
                // Success is a null Error, not merely the absence of an exception.
                Assert.Null(s_salesOrders.AddOrUpdateInventoryLocking(TestDb.ConnectionParams, locking).Error);
                // The new locking is found by its base document, order 900 of type 17, and by
                // quantity and location.
                int key = TestDb.Scalar<int>(conn, "SELECT \"InternalKey\" FROM \"TORDENIA_INLD\" WHERE \"BaseType\" = '17' AND \"BaseEntry\" = 900 AND \"Quantity\" = 2 AND \"StorLocCode\" = 'LOC1'");

                // Setting LockInternalKey turns the same parameter object into an update of that
                // locking, from 2 to 3 pieces.
                locking.LockInternalKey = key;
                locking.Qty = 3;
                Assert.Null(s_salesOrders.AddOrUpdateInventoryLocking(TestDb.ConnectionParams, locking).Error);
                Assert.Equal(3.0, TestDb.Scalar<double>(conn, "SELECT \"Quantity\" FROM \"TORDENIA_INLD\" WHERE \"InternalKey\" = @p0", key));
                // A quantity of 0 for an existing key deletes the locking instead of storing zero.
                locking.Qty = 0;
                Assert.Null(s_salesOrders.AddOrUpdateInventoryLocking(TestDb.ConnectionParams, locking).Error);
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_INLD\""));
                // The deleted key no longer resolves, and the call reports this through Error
                // without throwing.
                Assert.Contains("can not be found", s_salesOrders.AddOrUpdateInventoryLocking(TestDb.ConnectionParams, locking).Error);
                locking.LockInternalKey = null;
                // Without a key the call adds again, but batch info key 99 does not exist, so it
                // is refused.
                locking.ItriKey = 99;
                locking.Qty = 1;
                Assert.Contains("No item transactional info", s_salesOrders.AddOrUpdateInventoryLocking(TestDb.ConnectionParams, locking).Error);
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_INLD\""));
            }
        }

        /// <summary>
        /// Picks the provider by object type: "22" closes a purchase order, "202" a production
        /// order, any other value (here "1250000001") a stock transfer request.
        /// </summary>
        private static void Close(string objType, int docEntry)
        {
            if (objType == "22")
                new PurchaseOrderProvider().ClosePurchaseOrder(TestDb.ConnectionParams, new ClosePurchaseOrderParams { DocEntry = docEntry });
            else if (objType == "202")
                new ProductionOrderProvider().CloseProductionOrder(TestDb.ConnectionParams, new CloseProductionOrderParams { DocEntry = docEntry });
            else
                new StockTransferRequestProvider().CloseStockTransferRequest(TestDb.ConnectionParams, new CloseStockTransferRequestParams { DocEntry = docEntry });
        }

        private static void CloseAll(string objType)
        {
            if (objType == "22")
                new PurchaseOrderProvider().CloseAllPurchaseOrders(TestDb.ConnectionParams);
            else if (objType == "202")
                new ProductionOrderProvider().CloseAllProductionOrders(TestDb.ConnectionParams);
            else
                new StockTransferRequestProvider().CloseAllStockTransferRequests(TestDb.ConnectionParams);
        }

        /// <summary>Orders 1 and 2 with one open line each; each holds a locking of the add-on.</summary>
        [Theory]
        [InlineData("22", "OPOR", "POR1")]
        [InlineData("202", "OWOR", "WOR1")]
        [InlineData("1250000001", "OWTQ", "WTQ1")]
        public void OrderIsClosedAndItsLockingsReleased(string objType, string header, string lines)
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                TestDb.Exec(conn, "INSERT INTO \"OUSR\" (\"INTERNAL_K\", \"USER_CODE\") VALUES (1, 'manager')");
                // Table names come from the theory data, so this SQL builds two open, uncancelled
                // orders with one open line of 5 each in whichever tables the case names.
                TestDb.Exec(conn, "INSERT INTO \"" + header + "\" (\"DocEntry\", \"DocStatus\", \"Canceled\") VALUES (1, 'O', 'N'), (2, 'O', 'N')");
                TestDb.Exec(conn, "INSERT INTO \"" + lines + "\" (\"DocEntry\", \"LineNum\", \"LineStatus\", \"Quantity\", \"OpenQty\") VALUES (1, 0, 'O', 5, 5), (2, 0, 'O', 5, 5)");
                // Both lockings take the object type as BaseType, so they belong to orders 1 and 2
                // of the type under test.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_INLD\" (\"BaseType\", \"BaseEntry\", \"ItemCode\", \"Quantity\") VALUES (@p0, 1, 'IT1', 5), (@p0, 2, 'IT1', 5)", objType);

                Close(objType, 1);
                Assert.Equal("C", TestDb.Scalar<string>(conn, "SELECT \"DocStatus\" FROM \"" + header + "\" WHERE \"DocEntry\" = 1"));
                Assert.Equal("C", TestDb.Scalar<string>(conn, "SELECT \"LineStatus\" FROM \"" + lines + "\" WHERE \"DocEntry\" = 1"));
                // Only the locking of order 2 is left; Scalar reads the single remaining row.
                Assert.Equal(2, TestDb.Scalar<int>(conn, "SELECT \"BaseEntry\" FROM \"TORDENIA_INLD\""));

                // CloseAll must close order 2, still open, and release its locking.
                CloseAll(objType);
                Assert.Equal("C", TestDb.Scalar<string>(conn, "SELECT \"LineStatus\" FROM \"" + lines + "\" WHERE \"DocEntry\" = 2"));
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"" + header + "\" WHERE \"DocStatus\" = 'O'"));
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_INLD\""));
            }
        }

        /// <summary>
        /// Two logistic units on line baseLine of purchase order 1: the first with a given SSCC and
        /// 3 pieces of batch B1, the second with neither SSCC nor batch and 2 pieces, 5 in all. The
        /// defaults build a receipt that passes; each refusal case changes one argument.
        /// </summary>
        internal static AddPurchaseDeliveryNoteListOfLogisticUnitsParams Receipt(string cardCode = "S1", string location = "DOCK", string itemCode = "IT1", int baseLine = 0) => new AddPurchaseDeliveryNoteListOfLogisticUnitsParams
        {
            CardCode = cardCode, StorageLocationCode = location, SupplierRef = "REF1", LogisticUnits = new List<LogisticUnitGoodsReceipt>
            {
                new LogisticUnitGoodsReceipt { SSCC = "003871234567890128", Lines = new List<LogisticUnitGoodsReceiptLine> { new LogisticUnitGoodsReceiptLine { BaseEntry = 1, BaseLine = baseLine, ItemCode = itemCode, Quantity = 3, BatchNumber = "B1" } } },
                new LogisticUnitGoodsReceipt { Lines = new List<LogisticUnitGoodsReceiptLine> { new LogisticUnitGoodsReceiptLine { BaseEntry = 1, BaseLine = baseLine, ItemCode = itemCode, Quantity = 2 } } }
            }
        };

        /// <summary>Supplier S1, item IT1, location DOCK of warehouse W1 (ERP warehouse 01) and purchase order 1 of 10 pieces.</summary>
        internal static void EnterPurchaseOrder(TordeniaDbConnection conn)
        {
            TestDb.Exec(conn, "INSERT INTO \"OCRD\" (\"CardCode\", \"frozenFor\", \"validFor\") VALUES ('S1', 'N', 'N')");
            TestDb.EnterItem(conn, "IT1");
            TestDb.EnterWarehouse(conn);
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSSL\" (\"Code\", \"Name\", \"TordeniaWhsCode\", \"IsActive\") VALUES ('DOCK', 'Dock', 'W1', 'Y')");
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"Name\", \"TordeniaWhsCode\") VALUES ('DOCK', 'Dock', 'W1')");
            // SSCC range 100 to 200 with the counter at 100, in the table
            // GenerateNewLogisticUnitSSCC draws numbers from.
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_SSCC\" (\"StartRange\", \"EndRange\", \"CurrentSSCC\") VALUES (100, 200, 100)");
            TestDb.Exec(conn, "INSERT INTO \"OPOR\" (\"DocEntry\", \"DocStatus\", \"Canceled\") VALUES (1, 'O', 'N')");
            TestDb.Exec(conn, "INSERT INTO \"POR1\" (\"DocEntry\", \"LineNum\", \"LineStatus\", \"Quantity\", \"OpenQty\") VALUES (1, 0, 'O', 10, 10)");
        }

        [Fact]
        public void DeliveryNoteIsPostedWithItsLogisticUnitsAndStock()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterPurchaseOrder(conn);
                AddPurchaseDeliveryNoteListOfLogisticUnitsResult result = new PurchaseDeliveryNoteProvider().AddPurchaseDeliveryNoteListOfLogisticUnits(TestDb.ConnectionParams, Receipt());
                int docEntry = Assert.Single(result.CreatedDeliveries).DocEntry;
                Assert.Equal(2, result.ListOfLUIDs.Count);
                // Unit keys come back in input order: the first is the unit stored with the SSCC
                // given in the receipt.
                Assert.Equal(result.ListOfLUIDs[0], TestDb.Scalar<int>(conn, "SELECT \"InternalKey\" FROM \"TORDENIA_LUID\" WHERE \"SSCC\" = '003871234567890128'"));
                // Each unit adds its own line on DOCK in ERP warehouse 01, so the note has two
                // lines rather than one of 5.
                Assert.Equal(2, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"PDN1\" WHERE \"DocEntry\" = @p0 AND \"U_TORDENIA_LOCO\" = 'DOCK' AND \"WhsCode\" = '01'", docEntry));
                Assert.Equal("REF1", TestDb.Scalar<string>(conn, "SELECT \"NumAtCard\" FROM \"OPDN\" WHERE \"DocEntry\" = @p0", docEntry));
                // The open quantity drops by the 3 + 2 received: 10 - 5 = 5.
                Assert.Equal(5.0, TestDb.Scalar<double>(conn, "SELECT \"OpenQty\" FROM \"POR1\""));
                // The 3 pieces of batch B1 lie on DOCK on the first unit with a batch key set; the
                // second unit, sent without a batch, holds its 2 pieces.
                Assert.Equal(3.0, TestDb.Scalar<double>(conn, "SELECT \"Quantity\" FROM \"TORDENIA_INVT\" WHERE \"StorLocCode\" = 'DOCK' AND \"LogUnitIdentKey\" = @p0 AND \"ItemTransactionalInfoKey\" IS NOT NULL", result.ListOfLUIDs[0]));
                Assert.Equal(2.0, TestDb.Scalar<double>(conn, "SELECT \"Quantity\" FROM \"TORDENIA_INVT\" WHERE \"LogUnitIdentKey\" = @p0", result.ListOfLUIDs[1]));
            }
        }

        /// <summary>S2 is a frozen supplier, S9 an unknown one; line 1 of the purchase order is closed.</summary>
        [Theory]
        [InlineData("S2", "DOCK", "IT1", 0, "business partner with code 'S2'")]
        [InlineData("S9", "DOCK", "IT1", 0, "business partner with code 'S9'")]
        [InlineData("S1", "LOC9", "IT1", 0, "'LOC9' belongs to no warehouse")]
        [InlineData("S1", "DOCK", "IT9", 0, "item with code 'IT9'")]
        [InlineData("S1", "DOCK", "IT1", 5, "LineNum '5'")]
        [InlineData("S1", "DOCK", "IT1", 1, "is closed")]
        public void DeliveryNoteIsRefused(string cardCode, string location, string itemCode, int baseLine, string error)
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterPurchaseOrder(conn);
                TestDb.Exec(conn, "INSERT INTO \"OCRD\" (\"CardCode\", \"frozenFor\", \"validFor\") VALUES ('S2', 'Y', 'N')");
                TestDb.Exec(conn, "INSERT INTO \"POR1\" (\"DocEntry\", \"LineNum\", \"LineStatus\", \"Quantity\", \"OpenQty\") VALUES (1, 1, 'C', 10, 0)");
                Assert.Contains(error, Assert.Throws<FensanixException>(() => new PurchaseDeliveryNoteProvider().AddPurchaseDeliveryNoteListOfLogisticUnits(TestDb.ConnectionParams, Receipt(cardCode, location, itemCode, baseLine))).Message);
            }
        }
    }
}
