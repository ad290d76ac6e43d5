/*
 * Tests direct cycle counts against the test database, checking both the ERP document and the
 * add-on's stock records they produce. Each test enters stock with SQL, calls the shared provider
 * with TestDb.ConnectionParams and reads the tables back. Every count refers to item IT1, batch
 * key 1 and location LOC1, so EnterStock must run before the call. The difference between counted
 * and booked stock is expected to come out as an ERP goods receipt or goods issue.
 */
using System.Collections.Generic;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Providers;
using Xunit;

namespace Fensanix.Sbo.Logex.Tests
{
    public class CycleCountApiTests
    {
        /// <summary>
        /// One provider instance serves every test; each call takes its connection from the
        /// parameters passed in, not from this field.
        /// </summary>
        private static readonly CycleCountProvider s_cycleCounts = new CycleCountProvider();

        /// <summary>Item IT1 with 5 pieces of batch B1 on location LOC1 of warehouse W1 (ERP warehouse 01).</summary>
        private static void EnterStock(TordeniaDbConnection conn)
        {
            TestDb.EnterItem(conn, "IT1");
            TestDb.EnterWarehouse(conn);
            // The location is entered both in TORDENIA_OSSL and in TORDENIA_OSEL under warehouse
            // W1, and the stock record below refers to it by code.
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSSL\" (\"Code\", \"Name\", \"TordeniaWhsCode\", \"IsActive\") VALUES ('LOC1', 'Location', 'W1', 'Y')");
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"Name\", \"TordeniaWhsCode\") VALUES ('LOC1', 'Location', 'W1')");
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_ITRI\" (\"InternalKey\", \"ItemCode\", \"BatchNumber\") VALUES (1, 'IT1', 'B1')");
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_INVT\" (\"ItemCode\", \"ItemTransactionalInfoKey\", \"QualityStatusCode\", \"Quantity\", \"StorLocCode\") VALUES ('IT1', 1, 'RELEASED', 5, 'LOC1')");
        }

        [Fact]
        public void StockRecordIsCountedAndTheDifferenceReceived()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterStock(conn);
                // Booked stock is 5 and the count reports 7, so the provider must book a gain of 7
                // - 5 = 2.
                s_cycleCounts.DirectCycleCountStockRecord(TestDb.ConnectionParams, new DirectCycleCountStockRecordParams
                {
                    ItemToCount = new ItemInfoForDirectCycleCountStockRecord { ItemCode = "IT1", LocationCode = "LOC1", BatchNumber = "B1", QualityStatusCode = "RELEASED", CurrentStock = 7 }
                });
                // The gain shows as a goods receipt line (IGN1) of 2 on LOC1 in ERP warehouse 01.
                Assert.Equal(2.0, TestDb.Scalar<double>(conn, "SELECT \"Quantity\" FROM \"IGN1\" WHERE \"ItemCode\" = 'IT1' AND \"U_TORDENIA_LOCO\" = 'LOC1' AND \"WhsCode\" = '01'"));
                // The sum must be 7 however the provider splits the stock records of batch B1 on
                // LOC1.
                Assert.Equal(7.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_INVT\" WHERE \"ItemTransactionalInfoKey\" = 1 AND \"StorLocCode\" = 'LOC1'"));
            }
        }

        [Fact]
        public void ItemOnLocationIsCountedWithMissingAndNewStock()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterStock(conn);
                // Only batch B2 is listed, so all 5 of B1 count as missing and B2 as new stock of
                // 4.
                s_cycleCounts.DirectCycleCountItemOnLocation(TestDb.ConnectionParams, new DirectCycleCountItemOnLocationParams
                {
                    ItemCode = "IT1", LocationCode = "LOC1", ItemsToCount = new List<ItemInfoForDirectCycleCountItemOnLocation> { new ItemInfoForDirectCycleCountItemOnLocation { BatchNumber = "B2", CurrentStock = 4 } }
                });
                // The missing 5 of batch B1 leave through a goods issue line (IGE1) that carries
                // batch key 1.
                Assert.Equal(5.0, TestDb.Scalar<double>(conn, "SELECT \"Quantity\" FROM \"IGE1\" WHERE \"U_TORDENIA_ITRI\" = 1"));
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_INVT\" WHERE \"ItemTransactionalInfoKey\" = 1"));
                // B2 had no transactional info before the count, so this join proves the count
                // created a batch record for it and booked 4 on LOC1.
                Assert.Equal(4.0, TestDb.Scalar<double>(conn, "SELECT \"TORDENIA_INVT\".\"Quantity\" FROM \"TORDENIA_INVT\" INNER JOIN \"TORDENIA_ITRI\" ON \"TORDENIA_ITRI\".\"InternalKey\" = \"ItemTransactionalInfoKey\" WHERE \"BatchNumber\" = 'B2' AND \"StorLocCode\" = 'LOC1'"));
            }
        }

        /// <summary>A cycle-count type stored for the cycle-count controller is read under both of its names.</summary>
        [Fact]
        public void StoredCycleCountTypeIsRead()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                TestDb.EnterWarehouse(conn);
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_PAVA\" (\"PropertyCode\", \"ParameterCode\", \"Code\", \"Value\") VALUES ('CCCTRL', 'CC-TCC', 'DEFAULT', 'CycleCount')");
                // This provider is built straight on the open connection, so it sees the parameter
                // row entered in this scope.
                var provider = new Fensanix.Sbo.Logex.Data.Providers.TordeniaCycleCountProviderBase(conn);
                Assert.Equal("CycleCount", provider.GetParametersCycleCountController()["CC-TCC"].ParameterValue);
                Assert.False(provider.IsLostAndFoundMode());
            }
        }

        /// <summary>IT2 is serial numbered; IT1 has a second stock record on LOC1, of another quality status.</summary>
        [Theory]
        [InlineData("IT9", "Invalid item code.")]
        [InlineData("IT2", "Serial numbers are not supported.")]
        [InlineData("IT1", "More stock records exist")]
        public void StockRecordCountIsRefused(string itemCode, string error)
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterStock(conn);
                TestDb.Exec(conn, "INSERT INTO \"OITM\" (\"ItemCode\", \"ItemName\", \"InvntItem\", \"ManBtchNum\", \"ManSerNum\") VALUES ('IT2', 'Serial item', 'Y', 'N', 'Y')");
                // The request gives no quality status, so both the RELEASED and this BLOCKED
                // record of batch key 1 on LOC1 match it.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_INVT\" (\"ItemCode\", \"ItemTransactionalInfoKey\", \"QualityStatusCode\", \"Quantity\", \"StorLocCode\") VALUES ('IT1', 1, 'BLOCKED', 1, 'LOC1')");
                // ThrowsAny accepts any exception type and StartsWith checks only the leading
                // words, so each case is told apart by the start of its message.
                Assert.StartsWith(error, Assert.ThrowsAny<System.Exception>(() => s_cycleCounts.DirectCycleCountStockRecord(TestDb.ConnectionParams, new DirectCycleCountStockRecordParams
                {
                    ItemToCount = new ItemInfoForDirectCycleCountStockRecord { ItemCode = itemCode, LocationCode = "LOC1", BatchNumber = "B1", CurrentStock = 7 }
                })).Message);
            }
        }
    }
}
