/*
 * Integration tests drive the pick list proposal provider against a seeded database.
 * EnterSalesOrder writes a customer, item PL1, pick location LOC1 and dock DOCK in W1, stock on
 * LOC1, and an open sales order 900. Generate then asks for proposals of that order and returns
 * their entries. Each test checks the proposal lines, the locked quantities in TORDENIA_DOLL and
 * the TORDENIA_INLD rows, and what closing, a frozen customer, an unknown warehouse or an open
 * pick list leaves behind. Generate relies on the W1, DOCK and order entry that EnterSalesOrder
 * writes.
 */
using System.Collections.ObjectModel;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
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
            // Sets the company's default released reception status to RELEASED, the same code the
            // stock row below carries.
            TestDb.Exec(conn, "UPDATE \"TORDENIA_OSCO\" SET \"DefaultReleasedQualityStatusCodeReception\" = 'RELEASED'");
            // The frozen argument lands in frozenFor of customer C1. Only
            // SalesOrderOfAFrozenCustomerIsReportedInError passes Y; the other tests keep the
            // default N.
            TestDb.Exec(conn, "INSERT INTO \"OCRD\" (\"CardCode\", \"frozenFor\", \"validFor\") VALUES ('C1', @p0, 'N')", frozen);
            TestDb.EnterItem(conn, "PL1");
            TestDb.EnterWarehouse(conn);
            // Only LOC1 is a pick location, so all stock of PL1 sits there. DOCK is the non-pick
            // location that Generate passes as loading dock.
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSSL\" (\"Code\", \"Name\", \"TordeniaWhsCode\", \"IsActive\", \"IsPickLocation\") VALUES ('LOC1', 'Pick', 'W1', 'Y', 'Y'), ('DOCK', 'Dock', 'W1', 'Y', 'N')");
            // Each storage location also gets a TORDENIA_OSEL row with the same code under W1.
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"Name\", \"TordeniaWhsCode\") VALUES ('LOC1', 'Pick', 'W1'), ('DOCK', 'Dock', 'W1')");
            // Worked case: with stock 10 and ordered 4 the order is fully covered; with stock 3
            // and ordered 4 it is only partly covered.
            TestDb.Exec(conn, "INSERT INTO \"TORDENIA_INVT\" (\"ItemCode\", \"QualityStatusCode\", \"Quantity\", \"StorLocCode\") VALUES ('PL1', 'RELEASED', @p0, 'LOC1')", stock);
            TestDb.Exec(conn, "INSERT INTO \"ORDR\" (\"DocEntry\", \"DocStatus\", \"Canceled\", \"CardCode\", \"DocDueDate\", \"ObjType\") VALUES (900, 'O', 'N', 'C1', CURRENT_DATE, '17')");
            // Quantity and OpenQty both take the ordered argument, so the single line is wholly
            // open. Its warehouse is ERP code 01, which the class summary ties to W1.
            TestDb.Exec(conn, "INSERT INTO \"RDR1\" (\"DocEntry\", \"LineNum\", \"LineStatus\", \"Quantity\", \"OpenQty\", \"ItemCode\", \"WhsCode\", \"ObjType\") VALUES (900, 0, 'O', @p0, @p0, 'PL1', '01', '17')", ordered);
        }

        /// <summary>
        /// Builds the request for one sales order in W1 with DOCK as loading dock and returns the
        /// DocEntry values of the created proposals. The provider fills SalesDocumentsInError on
        /// the parameters object it was given, so the count is read from parameters after the call,
        /// not from the result. Because expectedInError defaults to 0, a rejected order fails the
        /// test unless the caller says otherwise.
        /// </summary>
        internal static Collection<int> Generate(int salesOrder, int expectedInError = 0)
        {
            var parameters = new GeneratePickListProposalsForSalesOrdersParams { Warehouse = "W1", LoadingDock = "DOCK",
                SalesOrderDocEntries = new Collection<DocumentRefObject> { new DocumentRefObject { DocType = "17", DocEntry = salesOrder } } };
            GeneratePickListProposalsForSalesOrdersResult result = new PickListProposalProvider().GeneratePickListProposalsForSalesOrders(TestDb.ConnectionParams, parameters);
            Assert.Equal(expectedInError, parameters.SalesDocumentsInError.Count);
            return result.DocEntries;
        }

        [Fact]
        public void ProposalIsGeneratedForSalesOrderAndClosed()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                // With 10 in stock and 4 ordered, exactly one proposal is made. Its line of 4 is
                // fully covered, 4 is locked against order 900 and 4 is recorded in TORDENIA_INLD
                // against the proposal.
                EnterSalesOrder(conn, 10, 4);
                int docEntry = Assert.Single(Generate(900));
                Assert.Equal((int)TordeniaPickListProposalStockStatus.All, TestDb.Scalar<int>(conn, "SELECT \"FullStockStatus\" FROM \"TORDENIA_PLPL\" WHERE \"DocEntry\" = @p0 AND \"Quantity\" = 4", docEntry));
                Assert.Equal(4.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"LockedQuantity\") FROM \"TORDENIA_DOLL\" WHERE \"DocEntry\" = 900"));
                Assert.Equal(4.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_INLD\" WHERE \"BaseEntry\" = @p0", docEntry));
                // A second run for the same order returns no new proposal.
                Assert.Empty(Generate(900));

                // Closing sets the header status to C and removes the proposal's TORDENIA_INLD
                // rows and every lock row.
                new PickListProposalProvider().ClosePickListProposal(TestDb.ConnectionParams, new ClosePickListProposalParams { DocEntry = docEntry });
                Assert.Equal("C", TestDb.Scalar<string>(conn, "SELECT \"DocStatus\" FROM \"TORDENIA_PLPH\" WHERE \"DocEntry\" = @p0", docEntry));
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_INLD\" WHERE \"BaseEntry\" = @p0", docEntry));
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_DOLL\""));
            }
        }

        [Fact]
        public void ProposalForMoreThanTheStockIsPartlyCovered()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                // 3 in stock against 4 ordered marks the single line Partially rather than All.
                EnterSalesOrder(conn, 3, 4);
                int docEntry = Assert.Single(Generate(900));
                Assert.Equal((int)TordeniaPickListProposalStockStatus.Partially, TestDb.Scalar<int>(conn, "SELECT \"FullStockStatus\" FROM \"TORDENIA_PLPL\" WHERE \"DocEntry\" = @p0", docEntry));
            }
        }

        [Fact]
        public void SalesOrderOfAFrozenCustomerIsReportedInError()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                // For a frozen customer the call itself succeeds. The order is listed in
                // SalesDocumentsInError, no proposal is returned and nothing is locked.
                EnterSalesOrder(conn, 10, 4, frozen: "Y");
                Assert.Empty(Generate(900, expectedInError: 1));
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_DOLL\""));
            }
        }

        [Fact]
        public void UnknownWarehouseIsRefused()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterSalesOrder(conn, 10, 4);
                var parameters = new GeneratePickListProposalsForSalesOrdersParams { Warehouse = "WX", LoadingDock = "DOCK",
                    SalesOrderDocEntries = new Collection<DocumentRefObject> { new DocumentRefObject { DocType = "17", DocEntry = 900 } } };
                // WX has no warehouse row, so the whole call throws a FensanixException with the
                // checked text instead of listing the order in error.
                Assert.Contains("warehouse is set", Assert.Throws<FensanixException>(() => new PickListProposalProvider().GeneratePickListProposalsForSalesOrders(TestDb.ConnectionParams, parameters)).Message);
            }
        }

        [Fact]
        public void ProposalWithAnOpenPickListStaysOpen()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterSalesOrder(conn, 10, 4);
                int docEntry = Assert.Single(Generate(900));
                // Once a pick list has been generated from the proposal, closing that proposal
                // throws.
                new PickListProvider().GeneratePickList(TestDb.ConnectionParams, new GeneratePickListParams { PickListProposalEntry = docEntry });
                Assert.Throws<FensanixException>(() => new PickListProposalProvider().ClosePickListProposal(TestDb.ConnectionParams, new ClosePickListProposalParams { DocEntry = docEntry }));
            }
        }

        [Fact]
        public void AllProposalsAreClosed()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                EnterSalesOrder(conn, 10, 4);
                Assert.Single(Generate(900));
                // CloseAllPickListProposals takes only connection parameters and leaves no open
                // header. IFNULL turns the sum into 0 rather than null when no lock rows remain.
                new PickListProposalProvider().CloseAllPickListProposals(TestDb.ConnectionParams);
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_PLPH\" WHERE \"DocStatus\" = 'O'"));
                Assert.Equal(0.0, TestDb.Scalar<double>(conn, "SELECT IFNULL(SUM(\"LockedQuantity\"), 0) FROM \"TORDENIA_DOLL\""));
            }
        }
    }
}
