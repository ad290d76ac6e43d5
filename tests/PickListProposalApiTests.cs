using System.Collections.ObjectModel;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Providers;
using Xunit;

namespace Fensanix.Sbo.Logex.Tests
{
    public class PickListProposalApiTests
    {
        /// <summary>
        /// A customer, an item with stock on one pick location of warehouse W1 (ERP warehouse 01) and sales order
        /// 900 for it with one open line.
        /// </summary>
        internal static void EnterSalesOrder(TordeniaDbConnection conn, double stock, double ordered, string frozen = "N")
        {
            TestDb.Exec(conn, "INSERT INTO \"OUSR\" (\"INTERNAL_K\", \"USER_CODE\") VALUES (1, 'manager')");
            TestDb.Exec(conn, "INSERT INTO \"OCRD\" (\"CardCode\", \"frozenFor\", \"validFor\") VALUES ('C1', @p0, 'N')", frozen);
            TestDb.Exec(conn, "INSERT INTO \"OITM\" (\"ItemCode\", \"ItemName\", \"InvntItem\", \"InvntryUom\", \"ManBtchNum\", \"ManSerNum\") VALUES ('IT1', 'Item one', 'Y', 'PCS', 'N', 'N')");
            TestDb.Exec(conn, "INSERT INTO \"OWHS\" (\"WhsCode\") VALUES ('01')");
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSWH\" (\"Code\", \"Name\", \"SboWhsCode\", \"Canceled\") VALUES ('W1', 'Warehouse', '01', 'N')");
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSSL\" (\"Code\", \"Name\", \"TordeniaWhsCode\", \"IsActive\", \"IsPickLocation\") VALUES ('LOC1', 'Pick', 'W1', 'Y', 'Y'), ('DOCK', 'Dock', 'W1', 'Y', 'N')");
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"Name\", \"TordeniaWhsCode\") VALUES ('LOC1', 'Pick', 'W1'), ('DOCK', 'Dock', 'W1')");
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_INVT\" (\"ItemCode\", \"QualityStatusCode\", \"Quantity\", \"StorLocCode\") VALUES ('IT1', 'RELEASED', @p0, 'LOC1')", stock);
            TestDb.Exec(conn, "INSERT INTO \"ORDR\" (\"DocEntry\", \"DocStatus\", \"Canceled\", \"CardCode\", \"DocDueDate\", \"ObjType\") VALUES (900, 'O', 'N', 'C1', CURRENT_DATE, '17')");
            TestDb.Exec(conn, "INSERT INTO \"RDR1\" (\"DocEntry\", \"LineNum\", \"LineStatus\", \"Quantity\", \"OpenQty\", \"ItemCode\", \"WhsCode\", \"ObjType\") VALUES (900, 0, 'O', @p0, @p0, 'IT1', '01', '17')", ordered);
        }

        internal static Collection<int> Generate(params int[] salesOrders)
        {
            var parameters = new GeneratePickListProposalsForSalesOrdersParams { SalesOrderDocEntries = new Collection<DocumentRefObject>(), Warehouse = "W1", LoadingDock = "DOCK" };
            foreach (int docEntry in salesOrders)
                parameters.SalesOrderDocEntries.Add(new DocumentRefObject { DocType = "17", DocEntry = docEntry });
            GeneratePickListProposalsForSalesOrdersResult result = new PickListProposalProvider().GeneratePickListProposalsForSalesOrders(TestDb.ConnectionParams, parameters);
            Assert.Empty(parameters.SalesDocumentsInError);
            return result.DocEntries;
        }

        [Fact]
        public void ProposalIsGeneratedForSalesOrderAndClosed()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterSalesOrder(conn, 10, 4);
                int docEntry = Assert.Single(Generate(900));
                Assert.Equal("All", TestDb.Scalar<string>(conn, "SELECT \"FullStockStatus\" FROM \"TORDENIA_PLPL\" WHERE \"DocEntry\" = @p0 AND \"Quantity\" = 4", docEntry));
                Assert.Equal(4.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"LockedQuantity\") FROM \"TORDENIA_DOLL\" WHERE \"DocEntry\" = 900"));
                Assert.Equal(4.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_INLD\" WHERE \"BaseEntry\" = @p0", docEntry));
                Assert.Empty(Generate(900));

                new PickListProposalProvider().ClosePickListProposal(TestDb.ConnectionParams, new ClosePickListProposalParams { DocEntry = docEntry });
                Assert.Equal("C", TestDb.Scalar<string>(conn, "SELECT \"DocStatus\" FROM \"TORDENIA_PLPH\" WHERE \"DocEntry\" = @p0", docEntry));
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_INLD\" WHERE \"BaseEntry\" = @p0", docEntry));
            }
        }
    }
}
