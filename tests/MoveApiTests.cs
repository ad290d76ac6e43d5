/*
 * Tests the move provider, which shifts stock between locations, logistic units and quality
 * statuses, either on its own or against a move-order line. Each test relies on
 * MoveOrderApiTests.EnterWarehouseAndItem for the warehouse, locations L1 and L2 and item ITEM1.
 * Stock rows are entered with EnterStock, and after the moves the whole stock of ITEM1, as
 * rendered by Stock, is compared with the expected list. Move orders come from
 * MoveOrderApiTests.CreateMoveOrder, and OpenQuantity reads how much of their first line is still
 * open. Each move made against a base document must lower that figure by the quantity moved.
 */
using System;
using System.Collections.Generic;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Providers;
using Xunit;

namespace Fensanix.Sbo.Logex.Tests
{
    public class MoveApiTests
    {
        /// <summary>
        /// Stores one released row of ITEM1 and returns its key; LAST_INSERT_ID is read on the same
        /// connection straight after the insert, since it reports the last key that connection
        /// generated. A null luid leaves the row loose on the location.
        /// </summary>
        private static int EnterStock(TordeniaDbConnection conn, string location, double quantity, int? luid = null)
        {
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_INVT\" (\"ItemCode\", \"QualityStatusCode\", \"Quantity\", \"StorLocCode\", \"LogUnitIdentKey\") VALUES ('ITEM1', 'RELEASED', @p0, @p1, @p2)", quantity, location, luid);
            return Convert.ToInt32(conn.CreateCommand("SELECT LAST_INSERT_ID()").ExecuteScalar());
        }

        /// <summary>The stock of ITEM1 as "location/luid/quality status=quantity", in that order.</summary>
        private static List<string> Stock(TordeniaDbConnection conn)
        {
            var stock = new List<string>();
            // Ordering by location, unit and status keeps the list stable; a loose row prints an
            // empty unit, as in "L2//RELEASED=2", and the expected lists put it before rows on
            // units.
            using (var reader = conn.CreateCommand("SELECT \"StorLocCode\", \"LogUnitIdentKey\", \"QualityStatusCode\", \"Quantity\" FROM \"TORDENIA_INVT\" WHERE \"ItemCode\" = 'ITEM1' ORDER BY 1, 2, 3").ExecuteReader())
                while (reader.Read())
                    stock.Add($"{reader[0]}/{reader[1]}/{reader[2]}={Convert.ToDouble(reader[3])}");
            return stock;
        }

        /// <summary>
        /// A full-pallet unit with no SSCC; its key is returned the same way as in EnterStock.
        /// </summary>
        internal static int EnterLuid(TordeniaDbConnection conn)
        {
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_LUID\" (\"SSCC\", \"FullPallet\") VALUES (NULL, 'Y')");
            return Convert.ToInt32(conn.CreateCommand("SELECT LAST_INSERT_ID()").ExecuteScalar());
        }

        /// <summary>Stock may change from RELEASED to BLOCKED.</summary>
        private static void EnterBlockedStatus(TordeniaDbConnection conn)
        {
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_QYST\" (\"Code\", \"Name\") VALUES ('BLOCKED', 'Blocked')");
            // Allows the change from RELEASED to BLOCKED without asking for a reason; without this
            // row the change is refused, as QualityStatusChangeThatIsNotAllowedIsRefused shows.
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_QSTT\" (\"ParentCode\", \"GoToQualityStatusCode\", \"AskForReason\") VALUES ('RELEASED', 'BLOCKED', 'N')");
        }

        private static double OpenQuantity(int moveOrder)
        {
            // Limit 1 with the filter on the order's DocEntry returns the first line of that
            // order.
            return new MoveOrderProvider().GetMoveOrderLines(TestDb.ConnectionParams, new GetMoveOrderLinesParams { Limit = 1, MoveOrderLineFilter = { DocEntry = moveOrder } }).MoveOrderLines[0].OpenQuantity;
        }

        [Fact]
        public void LogisticUnitsMoveWholeAndInPart()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                // Three units: one to move whole, one to take pieces from, one to receive them.
                int full = EnterLuid(conn), part = EnterLuid(conn), target = EnterLuid(conn);
                EnterStock(conn, "L1", 10, full);
                EnterStock(conn, "L1", 8, part);
                EnterStock(conn, "L2", 1, target);
                var provider = new MoveProvider();

                // The whole unit with its 10 pieces moves to L2, and the call returns a document.
                var moved = provider.MoveFullLuid(TestDb.ConnectionParams, new MoveFullLuidParams { LUID = full, DestinationLocationCode = "L2" });
                Assert.NotNull(moved.Document);
                // 3 of the 8 on the part unit go onto the target unit on L2: part keeps 5, target
                // grows from 1 to 4.
                provider.MovePartialItemToLuid(TestDb.ConnectionParams, new MovePartialItemToLuidParams
                {
                    DestinationLogisticUnitIdentKey = target, MoveItemInfoForMovePartialItemToLuid = new MoveItemInfoForMovePartialItemToLuid
                    { ItemCode = "ITEM1", Quantity = 3, SourceLocationCode = "L1", SourceLogisticUnitIdentKey = part, SourceQualityStatusCode = "RELEASED", DestinationQualityStatusCode = "RELEASED" }
                });
                // 2 more leave the part unit for L2 as loose stock, so part keeps 3.
                provider.MovePartialLuidToLocation(TestDb.ConnectionParams, new MovePartialLuidToLocationParams
                {
                    DestinationLocationCode = "L2", MoveItemInfoForMovePartialLuidToLocation = new MoveItemInfoForMovePartialLuidToLocation
                    { ItemCode = "ITEM1", Quantity = 2, SourceLogisticUnitIdentKey = part, SourceQualityStatusCode = "RELEASED", DestinationQualityStatusCode = "RELEASED" }
                });
                Assert.Equal(new[] { $"L1/{part}/RELEASED=3", "L2//RELEASED=2", $"L2/{full}/RELEASED=10", $"L2/{target}/RELEASED=4" }, Stock(conn));
            }
        }

        [Fact]
        public void MovesBasedOnAMoveOrderLineConsumeIt()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                int luid = EnterLuid(conn);
                // Loose stock and stock on a unit, 10 each on L1; the move order asks for 9.
                EnterStock(conn, "L1", 10);
                int stockOnLuid = EnterStock(conn, "L1", 10, luid);
                int moveOrder = MoveOrderApiTests.CreateMoveOrder(9);
                var provider = new MoveProvider();

                provider.MovePartialItemToLocationWithBaseDoc(TestDb.ConnectionParams, new MovePartialItemToLocationWithBaseDocParams
                {
                    DestinationLocationCode = "L2", MoveItemInfoForMovePartialItemToLocationWithBaseDoc = new MoveItemInfoForMovePartialItemToLocationWithBaseDoc
                    { ItemCode = "ITEM1", Quantity = 1, SourceLocationCode = "L1", SourceQualityStatusCode = "RELEASED", DestinationQualityStatusCode = "RELEASED", BaseType = "TORDENIA_MOHE", BaseEntry = moveOrder, BaseLine = 0 }
                });
                // 2 move from the unit to L2 against the same line: 8 - 2 = 6 open.
                provider.MovePartialLuidToLocationWithBaseDoc(TestDb.ConnectionParams, new MovePartialLuidToLocationWithBaseDocParams
                {
                    DestinationLocationCode = "L2", MoveItemInfosForMovePartialLuidToLocationWithBaseDoc = new MoveItemInfoForMovePartialLuidToLocationWithBaseDoc
                    { ItemCode = "ITEM1", Quantity = 2, SourceLogisticUnitIdentKey = luid, SourceQualityStatusCode = "RELEASED", DestinationQualityStatusCode = "RELEASED", BaseType = "TORDENIA_MOHE", BaseEntry = moveOrder, BaseLine = 0 }
                });
                // This variant names the stock row by key instead of item and location; 4 more
                // move from the unit row: 6 - 4 = 2 open.
                provider.MovePartialStockLineWithBaseDoc(TestDb.ConnectionParams, new MovePartialStockLineWithBaseDocParams
                {
                    InventoryKey = stockOnLuid, DestinationLocationCode = "L2", MoveItemInfoForPartialStockLine = new MoveItemInfoForPartialStockLine
                    { Quantity = 4, BaseType = "TORDENIA_MOHE", BaseEntry = moveOrder, BaseLine = 0 }
                });
                // Everything that reached L2 lies loose there, 1 + 2 + 4 = 7, while the unit keeps
                // 10 - 2 - 4 = 4.
                Assert.Equal(new[] { "L1//RELEASED=9", $"L1/{luid}/RELEASED=4", "L2//RELEASED=7" }, Stock(conn));
                Assert.Equal(2.0, OpenQuantity(moveOrder));
            }
        }

        /// <summary>10 of ITEM1 on L1, all reserved by the production add-on for work order 7 line 1; 4 move to L2.</summary>
        [Fact]
        public void PartialMoveWithAProductionLockMovesItsReservation()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                int stock = EnterStock(conn, "L1", 10);
                TestDb.Exec(conn, "INSERT INTO \"BEAS_RESERVATION_LINE\" (\"InternalKey\", \"BaseType\", \"BaseEntry\", \"BASE_LINENUM\", \"WhsCode\") VALUES (1, 'wo', 7, 1, '01')");
                // Locking 50, created by BEAS at detail level, holds all 10 of the stock row on
                // L1.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_INLD\" (\"InternalKey\", \"ItemCode\", \"StorLocCode\", \"TordeniaWhsCode\", \"QualityStatusCode\", \"Quantity\", \"InvLockLevel\", \"CreatedBy\", \"ExternalKey\")"
                    + " VALUES (50, 'ITEM1', 'L1', 'W1', 'RELEASED', 10, 'D', 'BEAS', 1)");
                // Only the quantity and the production locking are passed; the row key supplies
                // item, location and status.
                new MoveProvider().MovePartialStockLineWithBaseDoc(TestDb.ConnectionParams, new MovePartialStockLineWithBaseDocParams
                {
                    InventoryKey = stock, DestinationLocationCode = "L2", BeasLockInternalKey = 50, MoveItemInfoForPartialStockLine = new MoveItemInfoForPartialStockLine { Quantity = 4 }
                });
                Assert.Equal(new[] { "L1//RELEASED=6", "L2//RELEASED=4" }, Stock(conn));
                // Locking 50 is gone after the move rather than reduced to 6.
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_INLD\" WHERE \"InternalKey\" = 50"));
                var messages = new List<string>();
                using (var reader = conn.CreateCommand("SELECT \"TEXTPARAMETER\" FROM \"BEAS_COMMON_INPUT\" ORDER BY \"COUNTID\"").ExecuteReader())
                    while (reader.Read())
                        messages.Add(reader.GetString(0));
                // Two messages in COUNTID order: first 6 on L1, then the 4 now on L2, both in
                // warehouse 01; \s+ lets the fields be split by any whitespace.
                Assert.Collection(messages, rest => Assert.Matches("Quantity=6\\s+WhsCode=01\\s+BinCode=L1", rest), moved => Assert.Matches("Quantity=4\\s+WhsCode=01\\s+BinCode=L2", moved));
            }
        }

        [Fact]
        public void MoveOrderIsCarriedOutLineByLineAndInFull()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                EnterStock(conn, "L1", 10);
                int moveOrder = MoveOrderApiTests.CreateMoveOrder(9);
                var provider = new MoveProvider();

                provider.MakeMoveFromMoveOrderLine(TestDb.ConnectionParams, new MakeMoveFromMoveOrderLineParams { MoveOrderDocEntry = moveOrder, MoveOrderLineNum = 0, Quantity = 3, DestinationLocationCode = "L2" });
                Assert.Equal(new[] { "L1//RELEASED=7", "L2//RELEASED=3" }, Stock(conn));
                Assert.Equal(6.0, OpenQuantity(moveOrder));

                // Moving the whole order takes the remaining 6: L1 keeps 1, L2 holds 3 + 6 = 9,
                // and nothing stays open.
                provider.MakeMoveFromMoveOrder(TestDb.ConnectionParams, new MakeMoveFromMoveOrderParams { MoveOrderDocEntry = moveOrder, DestinationLocationCode = "L2" });
                Assert.Equal(new[] { "L1//RELEASED=1", "L2//RELEASED=9" }, Stock(conn));
                Assert.Equal(0.0, OpenQuantity(moveOrder));
            }
        }

        [Fact]
        public void MoveOrderToAnotherWarehouseIsPostedAsAStockTransfer()
        {
            // The static stock transfer provider is set before the scope opens and stays set for
            // any later test in the same process.
            TordeniaMoveProviderBase.s_stockTransferProvider = new SboStockTransferProvider();
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                TestDb.Exec(conn, "INSERT INTO \"OWHS\" (\"WhsCode\") VALUES ('02')");
                // A second warehouse W2 on ERP warehouse 02, with location L3 below W2 in the
                // location tree and active in TORDENIA_OSSL.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSWH\" (\"Code\", \"Name\", \"SboWhsCode\", \"Canceled\") VALUES ('W2', 'W2', '02', 'N')");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"Name\", \"ParentCode\", \"TordeniaWhsCode\") VALUES ('W2', 'W2', NULL, 'W2'), ('L3', 'L3', 'W2', 'W2')");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSSL\" (\"Code\", \"Name\", \"TordeniaWhsCode\", \"IsActive\") VALUES ('L3', 'L3', 'W2', 'Y')");
                EnterStock(conn, "L1", 10);
                int moveOrder = MoveOrderApiTests.CreateMoveOrder(4);

                // L3 lies in another warehouse, so the move is posted as an ERP stock transfer
                // instead of a plain move.
                new MoveProvider().MakeWarehouseTransferFromMoveOrder(TestDb.ConnectionParams, new MakeWarehouseTransferFromMoveOrderParams { MoveOrderDocEntry = moveOrder, DestinationLocationCode = "L3" });
                using (var reader = conn.CreateCommand("SELECT \"FromWhsCod\", \"WhsCode\", \"ItemCode\", \"Quantity\" FROM \"WTR1\"").ExecuteReader())
                {
                    Assert.True(reader.Read());
                    // One transfer line: from 01 to 02, ITEM1, 4 pieces.
                    Assert.Equal(("01", "02", "ITEM1", 4.0), (reader.GetString(0), reader.GetString(1), reader.GetString(2), Convert.ToDouble(reader[3])));
                }
                // On the add-on side the 4 leave L1 (10 - 4 = 6) and arrive on L3.
                Assert.Equal(new[] { "L1//RELEASED=6", "L3//RELEASED=4" }, Stock(conn));

                // The transfer line carries the order line it used up: a second transfer is refused.
                Assert.Equal(moveOrder, TestDb.Scalar<int>(conn, "SELECT \"U_TORDENIA_BAEN\" FROM \"WTR1\" WHERE \"U_TORDENIA_BATY\" = 'TORDENIA_MOHE' AND \"U_TORDENIA_BALI\" = 0"));
                Assert.Equal(0.0, OpenQuantity(moveOrder));
                Assert.Throws<FensanixException>(() => new MoveProvider().MakeWarehouseTransferFromMoveOrder(TestDb.ConnectionParams, new MakeWarehouseTransferFromMoveOrderParams { MoveOrderDocEntry = moveOrder, DestinationLocationCode = "L3" }));
            }
        }

        [Fact]
        public void QualityStatusOfWholeAndPartialStockLinesChanges()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                EnterBlockedStatus(conn);
                int whole = EnterStock(conn, "L1", 10);
                int partial = EnterStock(conn, "L2", 5);
                int moveOrder = MoveOrderApiTests.CreateMoveOrder(4);
                var provider = new MoveProvider();

                // The whole row changes status in place: its 10 become BLOCKED.
                provider.ChangeQualityStatus(TestDb.ConnectionParams, new ChangeQualityStatusParams { InventoryKeyCollection = new List<int> { whole }, NewQualityStatusCode = "BLOCKED" });
                // Of the 5 on L2, 2 become BLOCKED and split off, and the call returns a document.
                var result = provider.ChangeQualityPartialStockLine(TestDb.ConnectionParams, new ChangeQualityPartialStockLineParams
                { InventoryKey = partial, MoveItemInfoForChangeQualityPartialStockLine = new MoveItemInfoForChangeQualityPartialStockLine { Quantity = 2, DestinationQualityStatus = "BLOCKED" } });
                Assert.NotNull(result.Document);
                // The released rest stays in the row the key points to, so the next call on the
                // same key works on 3 RELEASED.
                Assert.Equal(new[] { "L1//BLOCKED=10", "L2//BLOCKED=2", "L2//RELEASED=3" }, Stock(conn));

                // 1 more of that row becomes BLOCKED, booked against the move-order line of 4: 4 -
                // 1 = 3 open.
                provider.ChangeQualityPartialStockLineWithBaseDoc(TestDb.ConnectionParams, new ChangeQualityPartialStockLineWithBaseDocParams
                {
                    InventoryKey = partial, MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc = new MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc
                    { Quantity = 1, DestinationQualityStatus = "BLOCKED", BaseType = "TORDENIA_MOHE", BaseEntry = moveOrder, BaseLine = 0 }
                });
                // The blocked piece joins the existing BLOCKED row on L2 (2 + 1 = 3) instead of
                // making a third row, and the released row drops to 2.
                Assert.Equal(new[] { "L1//BLOCKED=10", "L2//BLOCKED=3", "L2//RELEASED=2" }, Stock(conn));
                Assert.Equal(3.0, OpenQuantity(moveOrder));
            }
        }

        [Fact]
        public void PartOfAnItemMovesToALocation()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                EnterStock(conn, "L1", 10);
                // 4 of the 10 move with no base document.
                var result = new MoveProvider().MovePartialItemToLocation(TestDb.ConnectionParams, new MovePartialItemToLocationParams
                {
                    DestinationLocationCode = "L2",
                    MoveItemInfoForMovePartialItemToLocation = new MoveItemInfoForMovePartialItemToLocation
                    { ItemCode = "ITEM1", Quantity = 4, SourceLocationCode = "L1", SourceQualityStatusCode = "RELEASED", DestinationQualityStatusCode = "RELEASED" }
                });
                Assert.NotNull(result.Document);
                Assert.Equal(new[] { "L1//RELEASED=6", "L2//RELEASED=4" }, Stock(conn));
            }
        }

        [Fact]
        public void MoveOfMoreThanTheStockIsRefused()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                EnterStock(conn, "L1", 10);
                // 11 is more than the 10 booked, so the move is refused and the message names the
                // item.
                var error = Assert.Throws<FensanixException>(() => new MoveProvider().MovePartialItemToLocation(TestDb.ConnectionParams, new MovePartialItemToLocationParams
                {
                    DestinationLocationCode = "L2",
                    MoveItemInfoForMovePartialItemToLocation = new MoveItemInfoForMovePartialItemToLocation
                    { ItemCode = "ITEM1", Quantity = 11, SourceLocationCode = "L1", SourceQualityStatusCode = "RELEASED", DestinationQualityStatusCode = "RELEASED" }
                }));
                Assert.Contains("ITEM1", error.Message);
            }
        }

        [Fact]
        public void QualityStatusChangeThatIsNotAllowedIsRefused()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                // BLOCKED exists as a status, but no transition from RELEASED leads to it.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_QYST\" (\"Code\", \"Name\") VALUES ('BLOCKED', 'Blocked')");
                int stock = EnterStock(conn, "L1", 10);
                var error = Assert.Throws<FensanixException>(() => new MoveProvider().ChangeQualityStatus(TestDb.ConnectionParams,
                    new ChangeQualityStatusParams { InventoryKeyCollection = new List<int> { stock }, NewQualityStatusCode = "BLOCKED" }));
                Assert.Contains("BLOCKED", error.Message);
            }
        }

        [Fact]
        public void UnknownStockLineIsRefused()
        {
            // No scope or data is needed, as key -1 never matches a stock row; Assert.Throws
            // demands exactly System.Exception, not a subtype.
            var error = Assert.Throws<Exception>(() => new MoveProvider().MovePartialStockLineWithBaseDoc(TestDb.ConnectionParams, new MovePartialStockLineWithBaseDocParams
            { InventoryKey = -1, DestinationLocationCode = "L2", MoveItemInfoForPartialStockLine = new MoveItemInfoForPartialStockLine { Quantity = 1 } }));
            Assert.Contains("-1 not found", error.Message);
        }

        [Fact]
        public void ZeroQuantityOfAStockLineIsRefused()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                int stock = EnterStock(conn, "L1", 10);
                // A zero quantity is refused with this exact text even though the stock row
                // exists.
                var error = Assert.Throws<Exception>(() => new MoveProvider().MovePartialStockLineWithBaseDoc(TestDb.ConnectionParams, new MovePartialStockLineWithBaseDocParams
                { InventoryKey = stock, DestinationLocationCode = "L2", MoveItemInfoForPartialStockLine = new MoveItemInfoForPartialStockLine { Quantity = 0 } }));
                Assert.Equal("Zero quantity not allowed!", error.Message);
            }
        }

        [Fact]
        public void ClosedMoveOrderCannotBeCarriedOut()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                EnterStock(conn, "L1", 10);
                int moveOrder = MoveOrderApiTests.CreateMoveOrder(4);
                // The order is closed before any move, so carrying it out must throw.
                new MoveOrderProvider().CloseMoveOrder(TestDb.ConnectionParams, new CloseMoveOrderParams { DocEntry = moveOrder });
                Assert.Throws<FensanixException>(() => new MoveProvider().MakeMoveFromMoveOrder(TestDb.ConnectionParams, new MakeMoveFromMoveOrderParams { MoveOrderDocEntry = moveOrder, DestinationLocationCode = "L2" }));
            }
        }
    }
}
