/*
 * Integration tests resolve property codes to extension classes through the registry in
 * TORDENIA_PROP and check what the resolved generators and controllers do on seeded data. Some
 * tests reach an extension through a public provider: posting a purchase delivery note, making a
 * move from a move order or moving a whole logistic unit. Others create it directly with
 * TordeniaExtensionProvider.CreateExtensionOfProperty and feed it parameter values read through
 * TordeniaParameterValueProvider. PostDeliveryNote reuses the purchase order and receipt set up by
 * DocumentApiTests. The warehouse and item helpers of TestDb and MoveOrderApiTests supply the
 * remaining seed. Each test opens its own connection inside TestDb.Scope.
 */
using System.Linq;
using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Providers;
using Xunit;

namespace Fensanix.Sbo.Logex.Tests
{
    /// <summary>The generators and controllers that the jobs create through the extension registry.</summary>
    public class RegistryTests
    {
        /// <summary>Posts the delivery note of DocumentApiTests, with the extension registered for the property (none: the seeded one).</summary>
        private static AddPurchaseDeliveryNoteListOfLogisticUnitsResult PostDeliveryNote(TordeniaDbConnection conn, string property = null, string extension = null)
        {
            DocumentApiTests.EnterPurchaseOrder(conn);
            // The UPDATE matches on Code = property. With the default null property the SQL
            // comparison is never true, so no row changes and the seeded extension stays in use.
            // With a property given, extension is written as it stands, even a code that resolves
            // to nothing, as in the refusal test.
            TestDb.Exec(conn, "UPDATE \"TORDENIA_PROP\" SET \"ExtensionCode\" = @p0 WHERE \"Code\" = @p1", extension, property);
            return new PurchaseDeliveryNoteProvider().AddPurchaseDeliveryNoteListOfLogisticUnits(TestDb.ConnectionParams, DocumentApiTests.Receipt());
        }

        /// <summary>
        /// Both put-away generators give each logistic unit of the note its own put-away order. The
        /// case data shows them writing different MoveLogUnitIn1Time flags on the header: M for the
        /// always-move generator and Y for the try-move one.
        /// </summary>
        [Theory]
        [InlineData("AlwaysMoveOfWholeLogisticUnitGenerator", "M")]
        [InlineData("TryMoveOfWholeLogisticUnitGenerator", "Y")]
        public void DeliveryNoteGetsAPutAwayOrderPerLogisticUnit(string putAwayExtension, string moveInOneTime)
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                var result = PostDeliveryNote(conn, "PA_ORD_G", putAwayExtension);
                // For each unit the query sums only lines whose order matches every expected
                // field. These are type P, the flag of the case, priority 5, source warehouse W1,
                // source and destination unit both equal to the unit, source location DOCK, base
                // type 20 and base entry of the created delivery.
                var quantities = result.ListOfLUIDs.Select(luid => TestDb.Scalar<double>(conn, "SELECT SUM(L.\"Quantity\") FROM \"TORDENIA_MOHE\" H INNER JOIN \"TORDENIA_MOLI\" L ON L.\"DocEntry\" = H.\"DocEntry\""
                    + " WHERE H.\"MoveOrderType\" = 'P' AND H.\"MoveLogUnitIn1Time\" = @p0 AND H.\"Priority\" = 5 AND H.\"FromTordeniaWhsCode\" = 'W1' AND L.\"SrcLogUnitIdentKey\" = @p1"
                    + " AND L.\"DestLogUnitIdentKey\" = @p1 AND L.\"SrcStorLocCode\" = 'DOCK' AND L.\"BaseType\" = '20' AND L.\"BaseEntry\" = @p2", moveInOneTime, luid, result.CreatedDeliveries[0].DocEntry));
                // The expected sums follow the order of ListOfLUIDs: 3 for the first unit, 2 for
                // the second.
                Assert.Equal(new[] { 3.0, 2.0 }, quantities);
                // Exactly two headers exist, so no order beyond the one per unit was made.
                Assert.Equal(2, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_MOHE\""));

                // Carried out, the order of the first unit moves its whole quantity.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSSL\" (\"Code\", \"Name\", \"TordeniaWhsCode\", \"IsActive\") VALUES ('L1', 'L1', 'W1', 'Y')");
                // Destination L1 gets its TORDENIA_OSEL row to go with the TORDENIA_OSSL row
                // above, as every other location in these tests does.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"Name\", \"TordeniaWhsCode\") VALUES ('L1', 'L1', 'W1')");
                // MIN takes the lowest move order entry among the lines of the first unit. Since
                // that unit has exactly one order, this is that order.
                int order = TestDb.Scalar<int>(conn, "SELECT MIN(\"DocEntry\") FROM \"TORDENIA_MOLI\" WHERE \"SrcLogUnitIdentKey\" = @p0", result.ListOfLUIDs[0]);
                new MoveProvider().MakeMoveFromMoveOrder(TestDb.ConnectionParams, new MakeMoveFromMoveOrderParams { MoveOrderDocEntry = order, DestinationLocationCode = "L1" });
                // Carrying out that order puts all 3 of the first unit on L1.
                Assert.Equal(3.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_INVT\" WHERE \"StorLocCode\" = 'L1'"));
            }
        }

        /// <summary>Pick location L2 holds ITEM1 between 5 and 8; L1 has 10 of it.</summary>
        [Fact]
        public void ReplenishmentRunTwiceOrdersOnce()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                MoveOrderApiTests.EnterWarehouseAndItem(conn);
                // Every quality status row is allowed for replenishment, including RELEASED, the
                // status of the stock entered below.
                TestDb.Exec(conn, "UPDATE \"TORDENIA_QYST\" SET \"AllowedForReplenish\" = 'Y'");
                // L2 keeps ITEM1 between 5 and 8 with ReplenishQty 1. L2 holds none, and L1 holds
                // 10 as the source.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_SLIT\" (\"ParentCode\", \"ItemCode\", \"MinNumberOfItems\", \"MaxNumberOfItems\", \"ReplenishQty\") VALUES ('L2', 'ITEM1', 5, 8, 1)");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_INVT\" (\"ItemCode\", \"QualityStatusCode\", \"Quantity\", \"StorLocCode\") VALUES ('ITEM1', 'RELEASED', 10, 'L1')");
                // The generator is created afresh and run twice against the same data with empty
                // parameters. The total from L1 to L2 must still be 8, the maximum of L2, not the
                // 16 two full orders would give.
                for (int run = 0; run < 2; run++)
                    new Fensanix.Sbo.Logex.Data.Providers.TordeniaExtensionProvider(conn).CreateExtensionOfProperty<Fensanix.Sbo.Logex.Data.Generators.ReplenishmentGenerators.IReplenishmentGenerator>("REPL_G", "Replenishment generator")
                        .CreateReplenishOrders(new TordeniaDictionary<string, TordeniaParameterValue>(), null);
                Assert.Equal(8.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_MOLI\" WHERE \"DestStorLocCode\" = 'L2' AND \"SrcStorLocCode\" = 'L1'"));
            }
        }

        /// <summary>Unit 201 with IT1 5 and IT3 7 goes from DOCK2 of warehouse W2 (ERP 02) to DOCK of W1.</summary>
        [Fact]
        public void TransferFromAnotherWarehouseGetsAPutAwayOrder()
        {
            // s_stockTransferProvider is a static field. This assignment therefore outlasts the
            // test and is seen by every later code path in the process that reads it.
            Fensanix.Sbo.Logex.Data.Providers.TordeniaMoveProviderBase.s_stockTransferProvider = new Fensanix.Foundation.Data.Sbo.Providers.SboStockTransferProvider();
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                TestDb.EnterWarehouse(conn);
                TestDb.EnterItem(conn, "IT1");
                TestDb.EnterItem(conn, "IT3");
                // ERP warehouse 02 and its warehouse W2 are added next to the W1 that
                // EnterWarehouse creates.
                TestDb.Exec(conn, "INSERT INTO \"OWHS\" (\"WhsCode\") VALUES ('02')");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSWH\" (\"Code\", \"Name\", \"SboWhsCode\", \"Canceled\") VALUES ('W2', 'W2', '02', 'N')");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"Name\", \"TordeniaWhsCode\") VALUES ('W1', 'W1', 'W1'), ('W2', 'W2', 'W2'), ('DOCK', 'DOCK', 'W1'), ('DOCK2', 'DOCK2', 'W2')");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSSL\" (\"Code\", \"Name\", \"TordeniaWhsCode\", \"IsActive\") VALUES ('DOCK', 'DOCK', 'W1', 'Y'), ('DOCK2', 'DOCK2', 'W2', 'Y')");
                // Unit 201 is a full pallet. Its two stock rows, 5 of IT1 and 7 of IT3, are
                // entered on DOCK2 in W2.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_LUID\" (\"InternalKey\", \"FullPallet\") VALUES (201, 'Y')");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_INVT\" (\"ItemCode\", \"Quantity\", \"StorLocCode\", \"LogUnitIdentKey\") VALUES ('IT1', 5, 'DOCK2', 201), ('IT3', 7, 'DOCK2', 201)");
                // Moving the whole unit from DOCK2 to DOCK crosses from W2 to W1. The returned
                // document is the transfer the put-away generator is then based on.
                var transfer = new MoveProvider().MoveFullLuid(TestDb.ConnectionParams, new MoveFullLuidParams { LUID = 201, DestinationLocationCode = "DOCK" }).Document;

                // PA-MOT with value GENERATE is the only parameter handed to the generator.
                var parameters = new TordeniaDictionary<string, TordeniaParameterValue> { { "PA-MOT", new TordeniaParameterValue { ParameterValue = "GENERATE" } } };
                // The transfer entry is passed together with 5, null, false and DOCK, the location
                // the unit now lies on.
                new Fensanix.Sbo.Logex.Data.Providers.TordeniaExtensionProvider(conn).CreateExtensionOfProperty<Fensanix.Sbo.Logex.Data.Generators.PutAwayGenerator.IPutAwayReceiveFromWhsGenerator>("PA_RFW_G", "Put away generator")
                    .GeneratePutAwayForReceiveFromWhs(parameters, transfer.DocEntry, 5, null, false, "DOCK");
                // All 12 of the unit (5 plus 7) must appear on put-away lines from DOCK for unit
                // 201, based on the transfer with type 67.
                Assert.Equal(12.0, TestDb.Scalar<double>(conn, "SELECT SUM(L.\"Quantity\") FROM \"TORDENIA_MOHE\" H INNER JOIN \"TORDENIA_MOLI\" L ON L.\"DocEntry\" = H.\"DocEntry\""
                    + " WHERE H.\"MoveOrderType\" = 'P' AND L.\"SrcStorLocCode\" = 'DOCK' AND L.\"SrcLogUnitIdentKey\" = 201 AND L.\"BaseType\" = '67' AND L.\"BaseEntry\" = @p0", transfer.DocEntry));
            }
        }

        [Fact]
        public void DeliveryNoteGetsNoPutAwayOrderByDefault()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                // No property is given, so the seeded put-away extension stays registered. The
                // check shows it makes no put-away order.
                PostDeliveryNote(conn);
                Assert.Equal(0, TestDb.Scalar<int>(conn, "SELECT COUNT(*) FROM \"TORDENIA_MOHE\""));
            }
        }

        [Fact]
        public void DeliveryNoteIsRefusedWithoutARegisteredPutAwayGenerator()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                // An extension code the registry cannot resolve makes posting the note throw. The
                // message names the put-away order generator, the label PostDeliveryNote's callers
                // pass for this property.
                Assert.Contains("No extension is set for the Put away order generator", Assert.Throws<FensanixException>(() => PostDeliveryNote(conn, "PA_ORD_G", "UNKNOWN")).Message);
            }
        }

        /// <summary>S1 gets IT1 released (REL); REL stock of batch B1 is on hand; the company quarantines (QUAR).</summary>
        [Theory]
        [InlineData("QualityStatusReceptionController", "REL", "REL")]
        [InlineData("QualityStatusReceptionBatchController", "REL", "QUAR")]
        public void DeliveryNoteLinesGetTheQualityStatusOfTheController(string controller, string batchB1Status, string noBatchStatus)
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                // TORDENIA_IBQS gives IT1 from supplier S1 the status REL.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_IBQS\" (\"ItemCode\", \"CardCode\", \"QualityStatusCode\") VALUES ('IT1', 'S1', 'REL')");
                // QUAR becomes the company's quarantined default for reception. The batch
                // controller case expects it on the line without batch B1.
                TestDb.Exec(conn, "UPDATE \"TORDENIA_OSCO\" SET \"DefaultQuarantinedQualityStatusCodeReception\" = 'QUAR'");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_ITRI\" (\"InternalKey\", \"ItemCode\", \"BatchNumber\") VALUES (900, 'IT1', 'B1')");
                // Batch B1 of IT1 has 1 REL on DOCK, linked through transactional info key 900
                // from the row above.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_INVT\" (\"ItemCode\", \"ItemTransactionalInfoKey\", \"QualityStatusCode\", \"Quantity\", \"StorLocCode\") VALUES ('IT1', 900, 'REL', 1, 'DOCK')");
                var luids = PostDeliveryNote(conn, "QSRCTRL", controller).ListOfLUIDs;
                // Statuses are read from PDN1 per unit in ListOfLUIDs order. The plain controller
                // gives both lines REL, following the item and supplier row. The batch controller
                // gives REL to the B1 line, whose batch has REL stock, and QUAR to the other.
                Assert.Equal(new[] { batchB1Status, noBatchStatus }, luids.Select(luid => TestDb.Scalar<string>(conn, "SELECT \"U_TORDENIA_QSC\" FROM \"PDN1\" WHERE \"U_TORDENIA_LUID\" = @p0", luid)));
            }
        }

        /// <summary>Every property the seed registers resolves, through its extension, to a class of the interface its callers cast to.</summary>
        [Theory]
        [InlineData("PLCONTR", typeof(Fensanix.Sbo.Logex.Data.Generators.PickListController.IPickListController))]
        [InlineData("LCONTR", typeof(Fensanix.Sbo.Logex.Data.Generators.LocationController.ILocationController))]
        [InlineData("SNCONTR", typeof(Fensanix.Sbo.Logex.Data.Generators.SerialNumberController.ISerialNumberController))]
        [InlineData("REPL_G", typeof(Fensanix.Sbo.Logex.Data.Generators.ReplenishmentGenerators.IReplenishmentGenerator))]
        [InlineData("PA_ORD_G", typeof(Fensanix.Sbo.Logex.Data.Generators.PutAwayOrderGenerators.IPutAwayOrderGenerator))]
        [InlineData("PA_PRO_G", typeof(Fensanix.Sbo.Logex.Data.Generators.PutAwayProductionGenerators.IPutAwayProductionGenerator))]
        [InlineData("PA_RFW_G", typeof(Fensanix.Sbo.Logex.Data.Generators.PutAwayGenerator.IPutAwayReceiveFromWhsGenerator))]
        [InlineData("QSRCTRL", typeof(Fensanix.Sbo.Logex.Data.Generators.QualityStatusReceptionController.IQualityStatusReceptionController))]
        [InlineData("ISASCTRL", typeof(Fensanix.Sbo.Logex.Data.Generators.StockAllocationScreenController.IStockAllocationScreenController))]
        [InlineData("IINVCTRL", typeof(Fensanix.Sbo.Logex.Data.Generators.InventoryController.IInventoryController))]
        [InlineData("CMCONTR", typeof(Fensanix.Sbo.Logex.Data.Generators.ContainerManagementController.IContainerManagementController))]
        [InlineData("BATCHPC", typeof(Fensanix.Sbo.Logex.Data.Generators.BatchNumberGenerators.IBatchNumberGeneratorProduction))]
        [InlineData("BBDPRDGE", typeof(Fensanix.Sbo.Logex.Data.Generators.BestBeforeDateGenerators.IBestBeforeDateGenerator))]
        [InlineData("BBDRCPGE", typeof(Fensanix.Sbo.Logex.Data.Generators.BestBeforeDateGenerators.IBestBeforeDateReceptionGenerator))]
        [InlineData("ODOCTRL", typeof(Fensanix.Sbo.Logex.Data.Generators.OpenDocumentsScreenController.IOpenDocumentsScreenController))]
        [InlineData("MVCONTR", typeof(Fensanix.Sbo.Logex.Data.Generators.MoveController.IMoveController))]
        [InlineData("PLPGEN", typeof(Fensanix.Sbo.Logex.Data.Generators.PickListProposalGenerators.IPickListProposalGenerator))]
        [InlineData("PPMCTRL", typeof(Fensanix.Sbo.Logex.Data.Generators.PicklistProposalManagerController.IPicklistProposalManagerController))]
        public void SeededPropertyResolvesToItsInterface(string property, System.Type expected)
        {
            // Resolving as object imposes no interface at creation, so IsAssignableFrom checks the
            // created class against the interface the callers cast to. The property code is passed
            // twice, as property and as label.
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
                Assert.IsAssignableFrom(expected, new Fensanix.Sbo.Logex.Data.Providers.TordeniaExtensionProvider(conn).CreateExtensionOfProperty<object>(property, property));
        }

        /// <summary>Put-away of unit 401 (PA1 5, PA2 3) in W1, no fixed locations: the empty location A2 comes before A1, which holds stock.</summary>
        [Fact]
        public void LocationControllerSuggestsPutAwayLocationsInTheDefaultOrder()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                TestDb.EnterWarehouse(conn);
                TestDb.EnterItem(conn, "PA1");
                TestDb.EnterItem(conn, "PA2");
                // Suggestions are switched on both for warehouse W1 and through the LC-USL value Y
                // of LCONTR, which the controller reads below.
                TestDb.Exec(conn, "UPDATE \"TORDENIA_OSWH\" SET \"UseLocationSuggestions\" = 'Y'");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_PAVA\" (\"PropertyCode\", \"ParameterCode\", \"Code\", \"Value\") VALUES ('LCONTR', 'LC-USL', 'DEFAULT', 'Y')");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSZO\" (\"Code\", \"Sequence\") VALUES ('Z1', 1)");
                // Zone Z1 hangs under W1 and holds A1 and A2.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"ParentCode\", \"TordeniaWhsCode\") VALUES ('W1', NULL, 'W1'), ('Z1', 'W1', 'W1'), ('A1', 'Z1', 'W1'), ('A2', 'Z1', 'W1')");
                // A1 has sequence 1 and A2 sequence 2, so sequence alone would put A1 first.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSSL\" (\"Code\", \"TordeniaWhsCode\", \"IsActive\", \"Sequence\") VALUES ('A1', 'W1', 'Y', 1), ('A2', 'W1', 'Y', 2)");
                // A1 already holds 1 of PA1, which makes it the occupied location.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_INVT\" (\"ItemCode\", \"Quantity\", \"StorLocCode\") VALUES ('PA1', 1, 'A1')");
                var controller = new Fensanix.Sbo.Logex.Data.Providers.TordeniaExtensionProvider(conn).CreateExtensionOfProperty<Fensanix.Sbo.Logex.Data.Generators.LocationController.ILocationController>("LCONTR", "LCONTR");
                // Both items go from DOCK into unit 401: 5 of PA1 and 3 of PA2.
                var request = new Fensanix.Sbo.Logex.Data.DataObjects.LocationSuggestionRequest { ListOfItemsToMove = new System.Collections.ObjectModel.Collection<Fensanix.Sbo.Logex.Data.DataObjects.MoveItemInfo>
                {
                    new Fensanix.Sbo.Logex.Data.DataObjects.MoveItemInfo { ItemCode = "PA1", Quantity = 5, SourceLocationCode = "DOCK", DestinationLogisticUnitIdentKey = 401 },
                    new Fensanix.Sbo.Logex.Data.DataObjects.MoveItemInfo { ItemCode = "PA2", Quantity = 3, SourceLocationCode = "DOCK", DestinationLogisticUnitIdentKey = 401 }
                } };
                // Parameter values come from LCONTR with the second argument true. The first out
                // value reports whether suggestions were used; the second is discarded.
                var suggestions = controller.GetSuggestedLocations(new TordeniaParameterValueProvider(conn).GetParameterValuesAsDictionary("LCONTR", true), Fensanix.Sbo.Logex.Data.DataObjects.LocationRequestType.PutAway, request, "W1", out bool usingSuggestions, out _);
                Assert.True(usingSuggestions);
                // A2 comes before A1 despite its higher sequence, so here the empty location ranks
                // ahead of the one holding stock.
                Assert.Equal(new[] { "A2", "A1" }, suggestions.Select(location => location.LocationCode));
            }
        }

        /// <summary>The stock allocation screen's default views list the open order of C1, not the closed one of C0; the other views the code names answer.</summary>
        [Fact]
        public void DefaultViewsAnswer()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                TestDb.EnterWarehouse(conn);
                // Order 1 of C0 is closed and order 2 of C1 is open; the checks below expect C1
                // first.
                TestDb.Exec(conn, "INSERT INTO \"ORDR\" (\"DocEntry\", \"DocNum\", \"DocStatus\", \"CardCode\", \"ObjType\") VALUES (1, 1, 'C', 'C0', '17'), (2, 2, 'O', 'C1', '17')");
                var controller = new Fensanix.Sbo.Logex.Data.Providers.TordeniaExtensionProvider(conn).CreateExtensionOfProperty<Fensanix.Sbo.Logex.Data.Generators.StockAllocationScreenController.IStockAllocationScreenController>("ISASCTRL", "ISASCTRL");
                var parameters = new TordeniaParameterValueProvider(conn).GetParameterValuesAsDictionary("ISASCTRL", true);
                // For grouping by sales document and by customer, the controller supplies both the
                // view name and the ORDER BY text, which are put straight into the SQL. The
                // CardCode of the first row must be C1.
                foreach (var grouping in new[] { Fensanix.Sbo.Logex.Data.Generators.StockAllocationScreenController.StockAllocationScreenGroupingOptions.SalesDocument, Fensanix.Sbo.Logex.Data.Generators.StockAllocationScreenController.StockAllocationScreenGroupingOptions.Customer })
                    Assert.Equal("C1", TestDb.Scalar<string>(conn, $"SELECT \"CardCode\" FROM \"{controller.GetViewName(parameters, grouping)}\" ORDER BY {controller.GetOrderBy(parameters, grouping)}"));
                // The reservation lookup for L1 with every other argument null must return an
                // object.
                Assert.NotNull(new Fensanix.Sbo.Logex.Data.Providers.BeasIntegrationProviderBase(conn).GetBeasReservation("L1", null, null, null, null));
                // This line and the next only run each built query and dispose the result. They
                // check that the SQL executes, not what it returns.
                using (Fensanix.Foundation.Data.Sbo.Utilities.SboRecordsetHelperCommon.RunQuery(null, Fensanix.Sbo.Logex.Data.SboCommands.GetQueryGetItemsToReplenish(), conn)) { }
                using (Fensanix.Foundation.Data.Sbo.Utilities.SboRecordsetHelperCommon.RunQuery(null, Fensanix.Sbo.Logex.Data.SboCommands.GetQueryGetItemsToAddOnSalesDeliveryNote(new[] { 1 }, false, null, null, null, false, conn.DbTool), conn)) { }
            }
        }

        [Fact]
        public void SeededBarcodeControllerIsTheGS1One()
        {
            // The seeded barcode controller must answer true to IsGS1BarCodeController.
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
                Assert.True(new Fensanix.Sbo.Logex.Data.Providers.TordeniaBarcodeProvider(conn).IsGS1BarCodeController());
        }
    }
}
