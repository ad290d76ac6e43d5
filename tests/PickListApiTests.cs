/*
 * Integration tests that take pick lists through their life cycle against a seeded test database.
 * ReadyPickList enters sales order 900 through PickListProposalApiTests, generates its single
 * proposal, turns it into a pick list and makes that list ready. Line, Header and LineRef then
 * read the list back through the same shared provider. The tests check stock movement from LOC1 to
 * DOCK, stock locking by ready lines, waves, header and line edits, skipping, closing, and
 * refusals for unknown, stale, oversized or closed input. Quantities are traced by summing
 * TORDENIA_INVT, TORDENIA_INLD and TORDENIA_PLPL rows directly.
 */
using System.Linq;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Enums;
using Fensanix.Sbo.Logex.Shared.Implementation.Providers;
using Xunit;

namespace Fensanix.Sbo.Logex.Tests
{
    public class PickListApiTests
    {
        /// <summary>
        /// One provider instance serves every test in the class; each call is given
        /// TestDb.ConnectionParams explicitly.
        /// </summary>
        private static readonly PickListProvider s_provider = new PickListProvider();

        /// <summary>A ready pick list for sales order 900 (4 of 10 in stock on LOC1), made from its proposal.</summary>
        private static int ReadyPickList(TordeniaDbConnection conn)
        {
            // Enters 10 in stock and an order of 4, so after a pick of 4, LOC1 keeps 10 - 4 = 6,
            // which later tests assert.
            PickListProposalApiTests.EnterSalesOrder(conn, 10, 4);
            // Single requires the order to yield exactly one proposal.
            int proposal = PickListProposalApiTests.Generate(900).Single();
            // DocEntry is nullable because generation can yield no list; here a list is required,
            // so Value is read directly.
            int docEntry = s_provider.GeneratePickList(TestDb.ConnectionParams, new GeneratePickListParams { PickListProposalEntry = proposal }).DocEntry.Value;
            s_provider.MakePickListReady(TestDb.ConnectionParams, new MakePickListReadyParams { DocEntry = docEntry });
            return docEntry;
        }

        /// <summary>
        /// Single requires the list to hold exactly one line; a line split into a ready part and a
        /// not-ready part would fail here.
        /// </summary>
        private static PickListLineObject Line(int docEntry) =>
            s_provider.GetPickListLineInfo(TestDb.ConnectionParams, new GetPickListLineInfoParams { Limit = 10, PickListLineFilter = new PickListLineFilter { DocEntry = docEntry } }).PickListLines.Single();

        private static PickListObject Header(int docEntry) =>
            s_provider.GetPickListHeaderInfo(TestDb.ConnectionParams, new GetPickListHeaderInfoParams { Limit = 10, PickListFilter = new PickListFilter { DocEntry = docEntry } }).PickLists.Single();

        /// <summary>
        /// Version is copied from the line as read; a pick whose version differs from the stored
        /// one is refused, as PickOfAChangedOrPickedLineIsRefused shows.
        /// </summary>
        private static DocEntryAndLineNum LineRef(int docEntry, PickListLineObject line) => new DocEntryAndLineNum { DocEntry = docEntry, LineNum = line.LineNum, Version = line.Version };

        [Fact]
        public void PickListIsGeneratedMadeReadyAndPicked()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                int docEntry = ReadyPickList(conn);
                PickListLineObject line = Line(docEntry);
                Assert.Equal(PickListStatus.Ready, line.PickListLineStatus);
                Assert.Equal("LOC1", line.StorLocCode);
                Assert.Equal(4.0, line.OpenQty);

                s_provider.PickByPickListLine(TestDb.ConnectionParams, new PickByPickListLineParams
                {
                    DocEntryAndLineNum = LineRef(docEntry, line),
                    PickingData = new PickingData { QtyPicked = 4 }
                });
                // Picking 4 moves stock: LOC1 drops from 10 to 6 and DOCK, the header's
                // destination location, gains 4.
                Assert.Equal(6.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_INVT\" WHERE \"StorLocCode\" = 'LOC1'"));
                Assert.Equal(4.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_INVT\" WHERE \"StorLocCode\" = 'DOCK'"));
                Assert.Equal(4.0, Line(docEntry).QtyPicked);
                // With its only line fully picked, the whole header is expected to be Picked.
                Assert.Equal(PickListStatus.Picked, Header(docEntry).PickListStatus);
            }
        }

        /// <summary>A unit that goods were picked onto moves whole through the packed-unit path.</summary>
        [Fact]
        public void PickedLogisticUnitMovesWhole()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                int docEntry = ReadyPickList(conn);
                int luid = MoveApiTests.EnterLuid(conn);
                // TargetLUID puts the picked 4 onto the logistic unit, so the unit can later be
                // moved as one piece.
                s_provider.PickByPickListLine(TestDb.ConnectionParams, new PickByPickListLineParams
                {
                    DocEntryAndLineNum = LineRef(docEntry, Line(docEntry)),
                    PickingData = new PickingData { QtyPicked = 4, TargetLUID = luid }
                });
                // PACKED is created only after the pick, as an active location that is not a pick
                // location, purely as the target of the unit move.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSSL\" (\"Code\", \"Name\", \"TordeniaWhsCode\", \"IsActive\", \"IsPickLocation\") VALUES ('PACKED', 'Packed', 'W1', 'Y', 'N')");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"Name\", \"TordeniaWhsCode\") VALUES ('PACKED', 'Packed', 'W1')");
                Assert.NotNull(new MoveProvider().MoveFullLuid(TestDb.ConnectionParams, new MoveFullLuidParams { LUID = luid, DestinationLocationCode = "PACKED" }).Document);
                // All 4 units must arrive on PACKED still attached to the same logistic unit key.
                Assert.Equal(4.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_INVT\" WHERE \"StorLocCode\" = 'PACKED' AND \"LogUnitIdentKey\" = @p0", luid));
            }
        }

        /// <summary>A ready line locks its stock from a second pick list; a pick takes the locking to the dock, a close releases it.</summary>
        [Fact]
        public void ReadyLineLocksItsStockUntilClosed()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                int docEntry = ReadyPickList(conn);
                // IFNULL turns the sum over no locking rows into 0, so the final assertion can
                // expect 0.0 once nothing is locked.
                const string locked = "SELECT IFNULL(SUM(\"Quantity\"), 0) FROM \"TORDENIA_INLD\" WHERE \"BaseType\" = 'TORDENIA_PLHE' AND \"BaseEntry\" = @p0 AND \"StorLocCode\" = @p1";
                // The ready line locks its full 4 units on LOC1.
                Assert.Equal(4.0, TestDb.Scalar<double>(conn, locked, docEntry, "LOC1"));

                // Raising the order to 12 leaves 8 still to propose, but only 10 - 4 = 6 on LOC1
                // is not locked, so the second list gets a line of 6.
                TestDb.Exec(conn, "UPDATE \"RDR1\" SET \"OpenQty\" = 12, \"Quantity\" = 12");
                int second = s_provider.GeneratePickList(TestDb.ConnectionParams, new GeneratePickListParams { PickListProposalEntry = PickListProposalApiTests.Generate(900).Single() }).DocEntry.Value;
                s_provider.MakePickListReady(TestDb.ConnectionParams, new MakePickListReadyParams { DocEntry = second });
                Assert.Equal(6.0, TestDb.Scalar<double>(conn, "SELECT \"Quantity\" FROM \"TORDENIA_PLLI\" WHERE \"DocEntry\" = @p0 AND \"StorLocCode\" = 'LOC1'", second));

                // The pick does not free the lock; it moves the locked 4 from LOC1 to DOCK.
                s_provider.PickByPickListLine(TestDb.ConnectionParams, new PickByPickListLineParams { DocEntryAndLineNum = LineRef(docEntry, Line(docEntry)), PickingData = new PickingData { QtyPicked = 4 } });
                Assert.Equal(4.0, TestDb.Scalar<double>(conn, locked, docEntry, "DOCK"));
                s_provider.ClosePickList(TestDb.ConnectionParams, new ClosePickListParams { DocEntry = docEntry });
                // Closing the first list removes its DOCK lock entirely.
                Assert.Equal(0.0, TestDb.Scalar<double>(conn, locked, docEntry, "DOCK"));
            }
        }

        [Fact]
        public void PickListWaveIsGeneratedForProposals()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                PickListProposalApiTests.EnterSalesOrder(conn, 10, 4);
                var proposals = PickListProposalApiTests.Generate(900).ToList();
                // A wave over one proposal must produce exactly one pick list, and that list
                // starts as NotReady.
                int docEntry = s_provider.GeneratePickListWave(TestDb.ConnectionParams, new GeneratePickListWaveParams { ListOfProposals = proposals }).DocEntries.Single();
                PickListObject header = Header(docEntry);
                Assert.Equal(PickListStatus.NotReady, header.PickListStatus);
                // Filtering headers by the wave key must find only this list.
                Assert.Equal(docEntry, s_provider.GetPickListHeaderInfo(TestDb.ConnectionParams, new GetPickListHeaderInfoParams { Limit = 10, PickListFilter = new PickListFilter { WaveKey = header.WaveKey } }).PickLists.Single().DocEntry);
                // The proposal records 4 as already placed on a pick list.
                Assert.Equal(4.0, TestDb.Scalar<double>(conn, "SELECT \"PickListQuantity\" FROM \"TORDENIA_PLPL\" WHERE \"DocEntry\" = @p0", proposals[0]));

                // The used-up proposal gives none and must not abort the wave (and this test's transaction) for the fresh one.
                TestDb.Exec(conn, "UPDATE \"RDR1\" SET \"OpenQty\" = 6, \"Quantity\" = 6");
                // Lowering the order to 6 leaves 2 unproposed, so a fresh proposal is generated
                // and put first, ahead of the used-up one.
                proposals.Insert(0, PickListProposalApiTests.Generate(900).Single());
                int second = s_provider.GeneratePickListWave(TestDb.ConnectionParams, new GeneratePickListWaveParams { ListOfProposals = proposals }).DocEntries.Single();
                // The second wave yields one list, and its wave key is one higher than the first
                // wave's.
                Assert.Equal(header.WaveKey + 1, Header(second).WaveKey);
            }
        }

        /// <summary>No stock order (PLC-CSOB empty) takes from a pallet bigger than the line, as "*BIGGEST PALLET FIRST*" does.</summary>
        [Fact]
        public void NoStockOrderTakesFromABiggerPallet()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                // The PLC-CSOB parameter row is deleted before the list is built, so generation
                // and readiness run with no stock order set; the 4 must still come from the pallet
                // of 10.
                TestDb.Exec(conn, "DELETE FROM \"TORDENIA_PAVA\" WHERE \"ParameterCode\" = 'PLC-CSOB'");
                PickListLineObject line = Line(ReadyPickList(conn));
                Assert.Equal(PickListStatus.Ready, line.PickListLineStatus);
                Assert.Equal(4.0, line.OpenQty);
            }
        }

        [Fact]
        public void HeaderAndLineInfoAreSet()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                int docEntry = ReadyPickList(conn);
                s_provider.SetPickListHeaderInfo(TestDb.ConnectionParams, new SetPickListHeaderInfoParams
                {
                    PickListIdentification = new PickListIdentification { DocEntry = docEntry },
                    ChangePickListData = new ChangePickListData { PickPackRemarks = "Fragile" }
                });
                PickListObject header = Header(docEntry);
                Assert.Equal("Fragile", header.PickPackRemarks);
                // Setting only the remarks leaves the destination location, DOCK, as it was.
                Assert.Equal("DOCK", header.DestStorLocCode);

                s_provider.SetPickListLineInfo(TestDb.ConnectionParams, new SetPickListLineInfoParams
                {
                    DocEntryAndLineNum = LineRef(docEntry, Line(docEntry)),
                    ChangePickListLineInfo = new ChangePickListLineInfo { SentToWAS = true }
                });
                Assert.True(Line(docEntry).SentToWAS);
            }
        }

        [Fact]
        public void PickByItemCodePicksTheOneMatchingLine()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                int docEntry = ReadyPickList(conn);
                // This pick identifies its line by item PL1 and location LOC1 instead of line
                // number and version, and must match only the one line of the list.
                s_provider.PickByItemCode(TestDb.ConnectionParams, new PickByItemCodeParams
                {
                    DetailedLineIdentification = new DetailedLineIdentification { DocEntry = docEntry, ItemCode = "PL1", StorLocCode = "LOC1" },
                    PickingData = new PickingData { QtyPicked = 4 }
                });
                Assert.Equal(4.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_INVT\" WHERE \"StorLocCode\" = 'DOCK'"));
                Assert.Equal(PickListStatus.Picked, Header(docEntry).PickListStatus);
            }
        }

        [Fact]
        public void SkippedLineIsClosedWithItsReasonAndLeavesTheProposal()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                int docEntry = ReadyPickList(conn);
                s_provider.SkipPickingByPickListLine(TestDb.ConnectionParams, new SkipPickingByPickListLineParams
                {
                    DocEntryAndLineNum = LineRef(docEntry, Line(docEntry)),
                    ReasonInfo = new ReasonInfoObject { ReasonCode = "DAMAGED", ReasonFreeText = "Box torn" }
                });
                // The skipped line is stored closed ('C') and keeps the given reason code.
                Assert.Equal("DAMAGED", TestDb.Scalar<string>(conn, "SELECT \"ReasonCodeNotFullPicking\" FROM \"TORDENIA_PLLI\" WHERE \"DocEntry\" = @p0 AND \"LineStatus\" = 'C'", docEntry));
                // Skipping also releases the proposal quantity, so no open proposal quantity
                // remains.
                Assert.Equal(0.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_PLPL\" WHERE \"LineStatus\" = 'O'"));
                // No stock moved: LOC1 still holds all 10.
                Assert.Equal(10.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_INVT\" WHERE \"StorLocCode\" = 'LOC1'"));
            }
        }

        [Fact]
        public void PickListsAreClosedOneOrAll()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                int docEntry = ReadyPickList(conn);
                s_provider.ClosePickList(TestDb.ConnectionParams, new ClosePickListParams { DocEntry = docEntry });
                Assert.Equal(DocumentStatus.Closed, Header(docEntry).DocStatus);

                // After the first list is closed, raising the order to 8 leaves 4 still to
                // propose, giving a new proposal.
                TestDb.Exec(conn, "UPDATE \"RDR1\" SET \"OpenQty\" = 8, \"Quantity\" = 8");
                int second = PickListProposalApiTests.Generate(900).Single();
                int? pickList = s_provider.GeneratePickList(TestDb.ConnectionParams, new GeneratePickListParams { PickListProposalEntry = second }).DocEntry;
                // The second list was only generated, never made ready, and closing all lists must
                // still close it.
                s_provider.CloseAllPickLists(TestDb.ConnectionParams);
                Assert.Equal(DocumentStatus.Closed, Header(pickList.Value).DocStatus);
            }
        }

        [Fact]
        public void UnknownPickListIsRefused()
        {
            using (TestDb.Scope())
            {
                // DocEntry 9999 does not exist, so making it ready and picking from it are both
                // refused.
                Assert.Throws<FensanixException>(() => s_provider.MakePickListReady(TestDb.ConnectionParams, new MakePickListReadyParams { DocEntry = 9999 }));
                Assert.Throws<FensanixException>(() => s_provider.PickByPickListLine(TestDb.ConnectionParams, new PickByPickListLineParams
                {
                    DocEntryAndLineNum = new DocEntryAndLineNum { DocEntry = 9999 },
                    PickingData = new PickingData { QtyPicked = 1 }
                }));
                // Assert.Throws matches the exact type, so line info requested with no filter must
                // fail with a plain System.Exception, not a subclass.
                Assert.Throws<System.Exception>(() => s_provider.GetPickListLineInfo(TestDb.ConnectionParams, new GetPickListLineInfoParams { Limit = 10 }));
            }
        }

        [Fact]
        public void PickOfAChangedOrPickedLineIsRefused()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                int docEntry = ReadyPickList(conn);
                PickListLineObject line = Line(docEntry);
                var stale = new PickByPickListLineParams { DocEntryAndLineNum = LineRef(docEntry, line), PickingData = new PickingData { QtyPicked = 4 } };
                // A version the stored line never had makes the pick stale, so it is refused.
                stale.DocEntryAndLineNum.Version = "99";
                Assert.Throws<FensanixException>(() => s_provider.PickByPickListLine(TestDb.ConnectionParams, stale));

                var pick = new PickByPickListLineParams { DocEntryAndLineNum = LineRef(docEntry, line), PickingData = new PickingData { QtyPicked = 4 } };
                s_provider.PickByPickListLine(TestDb.ConnectionParams, pick);
                // Repeating the same request after a successful pick is refused too, and LOC1
                // shows that only one pick of 4 went through (10 - 4 = 6).
                Assert.Throws<FensanixException>(() => s_provider.PickByPickListLine(TestDb.ConnectionParams, pick));
                Assert.Equal(6.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_INVT\" WHERE \"StorLocCode\" = 'LOC1'"));
            }
        }

        [Fact]
        public void PickOfMoreThanTheStockIsRefused()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                int docEntry = ReadyPickList(conn);
                // A pick of 11 exceeds both the line's open 4 and the 10 on LOC1.
                Assert.Throws<FensanixException>(() => s_provider.PickByPickListLine(TestDb.ConnectionParams, new PickByPickListLineParams
                {
                    DocEntryAndLineNum = LineRef(docEntry, Line(docEntry)),
                    PickingData = new PickingData { QtyPicked = 11 }
                }));
            }
        }

        [Fact]
        public void StockShortOfTheOrderLeavesANotReadyLine()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                // Only 3 in stock against an order of 4: making the list ready gives a Ready line
                // of 3 and a NotReady line for the missing 1.
                PickListProposalApiTests.EnterSalesOrder(conn, 3, 4);
                int proposal = PickListProposalApiTests.Generate(900).Single();
                int docEntry = s_provider.GeneratePickList(TestDb.ConnectionParams, new GeneratePickListParams { PickListProposalEntry = proposal }).DocEntry.Value;
                s_provider.MakePickListReady(TestDb.ConnectionParams, new MakePickListReadyParams { DocEntry = docEntry });
                var lines = s_provider.GetPickListLineInfo(TestDb.ConnectionParams, new GetPickListLineInfoParams { Limit = 10, PickListLineFilter = new PickListLineFilter { DocEntry = docEntry } }).PickListLines;
                Assert.Equal(3.0, lines.Single(l => l.PickListLineStatus == PickListStatus.Ready).Quantity);
                Assert.Equal(1.0, lines.Single(l => l.PickListLineStatus == PickListStatus.NotReady).Quantity);
            }
        }

        [Fact]
        public void PickListOfAClosedProposalIsRefused()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                PickListProposalApiTests.EnterSalesOrder(conn, 10, 4);
                int proposal = PickListProposalApiTests.Generate(900).Single();
                // Once its proposal is closed, the proposal can no longer be turned into a pick
                // list.
                new PickListProposalProvider().ClosePickListProposal(TestDb.ConnectionParams, new ClosePickListProposalParams { DocEntry = proposal });
                Assert.Throws<FensanixException>(() => s_provider.GeneratePickList(TestDb.ConnectionParams, new GeneratePickListParams { PickListProposalEntry = proposal }));
            }
        }
    }
}
