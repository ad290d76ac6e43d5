/*
 * Integration tests that run MoveOrderProvider against a seeded test database. Each test opens
 * TestDb.Scope and a connection, seeds rows with EnterWarehouseAndItem, and creates move orders
 * through the provider. It then reads the orders back either through the provider's own query
 * methods or by direct SQL on the same connection. The tests cover creating and listing with
 * filters, closing one order or all orders, linking batches and serial numbers, and refusing
 * unknown keys and bad paging. CreateMoveOrder depends on EnterWarehouseAndItem having run in the
 * same scope, because its line names ITEM1, RELEASED, L1 and L2.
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
    public class MoveOrderApiTests
    {
        /// <summary>Warehouse W1 with locations L1 and L2, item ITEM1 and the default priority.</summary>
        internal static void EnterWarehouseAndItem(TordeniaDbConnection conn)
        {
            TestDb.EnterWarehouse(conn);
            // This OSEL row W1 is the parent element that each location row below names in its
            // ParentCode column.
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"Name\", \"TordeniaWhsCode\") VALUES ('W1', 'W1', 'W1')");
            foreach (string location in new[] { "L1", "L2" })
            {
                // Each location gets an OSEL element under W1 and an active OSSL storage location;
                // @p0 is bound once and used for both Code and Name.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"Name\", \"ParentCode\", \"TordeniaWhsCode\") VALUES (@p0, @p0, 'W1', 'W1')", location);
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSSL\" (\"Code\", \"Name\", \"TordeniaWhsCode\", \"IsActive\") VALUES (@p0, @p0, 'W1', 'Y')", location);
            }
            TestDb.EnterItem(conn, "ITEM1");
            // RELEASED is the quality status that CreateMoveOrder puts on its line, so it must
            // exist before any order is created.
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_QYST\" (\"Code\", \"Name\") VALUES ('RELEASED', 'Released')");
            // This is the only priority and it is the default, so an order given no priority shows
            // Priority 5, its Sequence, as asserted in the first test.
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_PRIO\" (\"Code\", \"Name\", \"Sequence\", \"IsDefault\") VALUES ('NORMAL', 'Normal', 5, 'Y')");
        }

        /// <summary>
        /// Creates a one-line order moving the given quantity of ITEM1 from L1 to L2 inside W1 and
        /// returns the new DocEntry, so tests can filter on that key.
        /// </summary>
        internal static int CreateMoveOrder(double quantity)
        {
            return new MoveOrderProvider().CreateMoveOrder(TestDb.ConnectionParams, new CreateMoveOrderParams
            {
                FromTordeniaWhsCode = "W1", ToTordeniaWhsCode = "W1", Remarks = "test", DueDate = new DateTime(2026, 12, 1),
                MoveLogUnitIn1Time = MoveInOneTime.CannotBeMovedInOneTime,
                Lines = new List<MoveOrderLine> { new MoveOrderLine { ItemCode = "ITEM1", QualityStatusCode = "RELEASED",
                    SourceStorageLocationCode = "L1", DestinationStorageLocationCode = "L2", Quantity = quantity } }
            }).DocEntry;
        }

        [Fact]
        public void CreatedMoveOrderIsListedWithItsLinesAndCloses()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterWarehouseAndItem(conn);
                // With quantity 4 and nothing moved yet, the line is expected to report both
                // Quantity and OpenQuantity as 4.0.
                int docEntry = CreateMoveOrder(4);
                var provider = new MoveOrderProvider();

                // MoveOrderFilter is filled by a nested object initializer, which sets DocEntry on
                // the filter the params object already holds, so that filter must be non-null
                // after construction.
                var headers = provider.GetMoveOrderHeaders(TestDb.ConnectionParams, new GetMoveOrderHeadersParams { Limit = 10, MoveOrderFilter = { DocEntry = docEntry } }).MoveOrders;
                // Compares a single tuple, so the filter must return exactly this one header, with
                // the default priority's Sequence 5, status Open and the move-in-one-time value
                // given at creation.
                Assert.Equal(new[] { (5, "W1", DocumentStatus.Open, MoveInOneTime.CannotBeMovedInOneTime) },
                    headers.ConvertAll(h => (h.Priority, h.FromTordeniaWhsCode, h.DocStatus, h.MoveLogUnitIn1Time)));
                var lines = provider.GetMoveOrderLines(TestDb.ConnectionParams, new GetMoveOrderLinesParams { Limit = 10, MoveOrderLineFilter = { DocEntry = docEntry } }).MoveOrderLines;
                // The description "Item one" and the unit PCS are not in the order request; they
                // must come from the ITEM1 row that TestDb.EnterItem stored.
                Assert.Equal(new[] { ("ITEM1", "Item one", "L1", "L2", 4.0, 4.0, "PCS") },
                    lines.ConvertAll(l => (l.ItemCode, l.ItemDescription, l.SourceStorageLocationCode, l.DestinationStorageLocationCode, l.Quantity, l.OpenQuantity, l.Uom)));

                provider.CloseMoveOrder(TestDb.ConnectionParams, new CloseMoveOrderParams { DocEntry = docEntry });
                // After closing, filtering on the same DocEntry together with the Open status must
                // return no header at all.
                Assert.Empty(provider.GetMoveOrderHeaders(TestDb.ConnectionParams, new GetMoveOrderHeadersParams { Limit = 10, MoveOrderFilter = { DocEntry = docEntry, DocStatus = DocumentStatus.Open } }).MoveOrders);
            }
        }

        [Fact]
        public void AllOpenMoveOrdersClose()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterWarehouseAndItem(conn);
                CreateMoveOrder(1);
                CreateMoveOrder(2);
                var provider = new MoveOrderProvider();
                // Both orders from this scope are open, so closing all of them should leave two
                // Closed headers.
                provider.CloseAllMoveOrders(TestDb.ConnectionParams);
                // With Limit 10 and no filter, every order in the scope is listed, so the expected
                // list has exactly two entries.
                var headers = provider.GetMoveOrderHeaders(TestDb.ConnectionParams, new GetMoveOrderHeadersParams { Limit = 10 }).MoveOrders;
                Assert.Equal(new[] { DocumentStatus.Closed, DocumentStatus.Closed }, headers.ConvertAll(h => h.DocStatus));
            }
        }

        [Fact]
        public void LineWithABatchMovesThatBatch()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterWarehouseAndItem(conn);
                // The batch B1 must exist for ITEM1 before the order names it; an unknown batch is
                // refused, as the theory below shows.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_ITRI\" (\"ItemCode\", \"BatchNumber\") VALUES ('ITEM1', @p0)", "B1");
                int docEntry = new MoveOrderProvider().CreateMoveOrder(TestDb.ConnectionParams, new CreateMoveOrderParams
                {
                    FromTordeniaWhsCode = "W1", ToTordeniaWhsCode = "W1",
                    Lines = new List<MoveOrderLine> { new MoveOrderLine { ItemCode = "ITEM1", BatchNumber = "B1", SourceStorageLocationCode = "L1", DestinationStorageLocationCode = "L2", Quantity = 1 } }
                }).DocEntry;
                var line = new MoveOrderProvider().GetMoveOrderLines(TestDb.ConnectionParams, new GetMoveOrderLinesParams { Limit = 1, MoveOrderLineFilter = { DocEntry = docEntry } }).MoveOrderLines[0];
                // The B1 row is the last one inserted into TORDENIA_ITRI, so its key is taken as
                // MAX(InternalKey); the line must point at that row through
                // ItemTransactionalInfoKey.
                Assert.Equal(Convert.ToInt32(conn.CreateCommand("SELECT MAX(\"InternalKey\") FROM \"TORDENIA_ITRI\"").ExecuteScalar()), line.ItemTransactionalInfoKey);
            }
        }

        [Fact]
        public void SerialNumbersAreRefusedForAMoveWithinOneWarehouse()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterWarehouseAndItem(conn);
                // Serial numbers on a line whose source and destination warehouse are both W1 must
                // be refused, and the error message must name W1.
                var error = Assert.Throws<FensanixException>(() => new MoveOrderProvider().CreateMoveOrder(TestDb.ConnectionParams, new CreateMoveOrderParams
                {
                    FromTordeniaWhsCode = "W1", ToTordeniaWhsCode = "W1",
                    Lines = new List<MoveOrderLine> { new MoveOrderLine { ItemCode = "ITEM1", ListOfSerialNumbers = new List<string> { "S1" }, Quantity = 1 } }
                }));
                Assert.Contains("W1", error.Message);
            }
        }

        /// <summary>A line without and a line with a source unit each count only their own serial numbers, which are linked to the order.</summary>
        [Fact]
        public void SerialNumbersOfLinesWithAndWithoutASourceUnitAreLinked()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterWarehouseAndItem(conn);
                // Sets up a second warehouse, W2, mapped to SBO warehouse '02', so the order can
                // move from W1 to W2.
                TestDb.Exec(conn, "INSERT INTO \"OWHS\" (\"WhsCode\") VALUES ('02')");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSWH\" (\"Code\", \"Name\", \"SboWhsCode\", \"Canceled\") VALUES ('W2', 'W2', '02', 'N')");
                // This row pairs W1 as the from-warehouse with W2 as the to-warehouse; the
                // serial-number path of this test relies on that pairing existing.
                TestDb.Exec(conn, "INSERT INTO \"@TORDENIA_WSMV\" (\"Code\", \"U_TORDENIA_FWHS\", \"U_TORDENIA_TWHS\", \"U_TORDENIA_ASER\") VALUES ('1', 'W1', 'W2', 'Y')");
                // SER1 is serial-managed (ManSerNum 'Y') and not batch-managed, so its lines carry
                // serial numbers instead of a batch.
                TestDb.Exec(conn, "INSERT INTO \"OITM\" (\"ItemCode\", \"ItemName\", \"InvntItem\", \"InvntryUom\", \"ManBtchNum\", \"ManSerNum\") VALUES ('SER1', 'Serial item', 'Y', 'PCS', 'N', 'Y')");
                // The logistic unit entered here serves as the source unit of the second line
                // only.
                int luid = MoveApiTests.EnterLuid(conn);

                // Each line's quantity equals its count of serial numbers: 1 for S1, and 2 for S2
                // and S3.
                int docEntry = new MoveOrderProvider().CreateMoveOrder(TestDb.ConnectionParams, new CreateMoveOrderParams
                {
                    FromTordeniaWhsCode = "W1", ToTordeniaWhsCode = "W2",
                    Lines = new List<MoveOrderLine>
                    {
                        new MoveOrderLine { ItemCode = "SER1", QualityStatusCode = "RELEASED", SourceStorageLocationCode = "L1", ListOfSerialNumbers = new List<string> { "S1" }, Quantity = 1 },
                        new MoveOrderLine { ItemCode = "SER1", QualityStatusCode = "RELEASED", SourceStorageLocationCode = "L1", SourceLogisticUnitIdentKey = luid, ListOfSerialNumbers = new List<string> { "S2", "S3" }, Quantity = 2 }
                    }
                }).DocEntry;
                // The concatenation is sorted, so all three serials from both lines must be linked
                // to this order's header (BaseType TORDENIA_MOHE) to give "S1,S2,S3".
                Assert.Equal("S1,S2,S3", TestDb.Scalar<string>(conn, "SELECT GROUP_CONCAT(s.\"SerialNumber\" ORDER BY s.\"SerialNumber\") FROM \"TORDENIA_SNLD\" l JOIN \"TORDENIA_SENU\" s ON s.\"InternalKey\" = l.\"SerialKey\" WHERE l.\"BaseType\" = 'TORDENIA_MOHE' AND l.\"BaseEntry\" = @p0", docEntry));
            }
        }

        [Theory]
        [InlineData("NOITEM", null)]
        [InlineData("ITEM1", "NOBATCH")]
        public void OrderWithAnUnknownItemOrBatchIsRefused(string itemCode, string batchNumber)
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterWarehouseAndItem(conn);
                var error = Assert.Throws<FensanixException>(() => new MoveOrderProvider().CreateMoveOrder(TestDb.ConnectionParams, new CreateMoveOrderParams
                {
                    FromTordeniaWhsCode = "W1", ToTordeniaWhsCode = "W1",
                    Lines = new List<MoveOrderLine> { new MoveOrderLine { ItemCode = itemCode, BatchNumber = batchNumber, Quantity = 1 } }
                }));
                // For the NOBATCH case the message must name the batch; for NOITEM, where
                // batchNumber is null, it must name the item.
                Assert.Contains(batchNumber ?? itemCode, error.Message);
            }
        }

        [Fact]
        public void UnknownMoveOrderCannotBeClosed()
        {
            using (TestDb.Scope())
            {
                // DocEntry 9999 was never created in this scope, so closing it fails with a
                // key-not-found message naming the TordeniaMoveOrder type.
                Assert.Contains("type 'TordeniaMoveOrder' with key", Assert.Throws<FensanixException>(() => new MoveOrderProvider().CloseMoveOrder(TestDb.ConnectionParams, new CloseMoveOrderParams { DocEntry = 9999 })).Message);
            }
        }

        [Fact]
        public void BadPagingIsRefused()
        {
            // Limit 0 is refused with ArgumentOutOfRangeException even though no scope is opened
            // and nothing is seeded.
            Assert.Throws<ArgumentOutOfRangeException>(() => new MoveOrderProvider().GetMoveOrderLines(TestDb.ConnectionParams, new GetMoveOrderLinesParams { Limit = 0 }));
        }
    }
}
