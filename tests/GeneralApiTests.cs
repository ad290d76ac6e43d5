/*
 * Tests the general providers one at a time: add-on detection with its user cache, login through
 * the licence server, SSCC numbering of new logistic units, feedback counters, label printing and
 * requests from the production add-on. Most tests seed tables through a TestDb scope and
 * connection and then call a provider with TestDb.ConnectionParams. The login test needs no
 * database rows. The printer test sends CrystalReportPrinter output to a temporary folder and
 * reads the written file back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Sbo.Logex.Data.Devices;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.DataObjects.Beas;
using Fensanix.Sbo.Logex.Shared.Implementation.Providers;
using Xunit;

namespace Fensanix.Sbo.Logex.Tests
{
    public class GeneralApiTests
    {
        [Fact]
        public void AddonCountsAsInstalledAndLoadsItsUsers()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                // User key 7 with code tester; the install check must load it into
                // StartUpValues.Users under that key.
                TestDb.Exec(conn, "INSERT INTO \"OUSR\" (\"INTERNAL_K\", \"USER_CODE\") VALUES (@p0, @p1)", 7, "tester");
                Assert.True(new WMSProvider().CheckIfAddonIsInstalled(TestDb.ConnectionParams));
                Assert.Equal("tester", StartUpValues.Users[7].UserCode);
            }
        }

        [Fact]
        public void LicenceServerRefusesLoginAndLogoutSoNoTokenIsValid()
        {
            var provider = new AuthenticationProvider();
            var login = new LoginParams { UserName = "manager", Password = "secret" };
            var refused = Assert.Throws<FensanixException>(() => provider.Login(TestDb.ConnectionParams, login));
            Assert.Contains("licence server refused", refused.Message);
            Assert.Throws<FensanixException>(() => provider.LogoutUser(TestDb.ConnectionParams, new LogoutUserParams { LoginData = login }));
            Assert.Throws<FensanixException>(() => provider.LogoutToken(TestDb.ConnectionParams, new LogoutTokenParams { Token = "T1" }));
            // Even after the token list is refreshed, T1 was never issued and so is not valid.
            provider.UpdateTokens();
            Assert.False(provider.CheckToken(new CheckTokenParams { Token = "T1" }).IsValid);
        }

        [Fact]
        public void NewLogisticUnitsTakeTheNextSSCCsOfTheRangeOnlyWhenOneIsDefined()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                var provider = new LogisticUnitIDProvider();
                // Range 100 to 102 with the counter at 101, so one number is left before the end
                // of the range.
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_SSCC\" (\"StartRange\", \"EndRange\", \"CurrentSSCC\") VALUES (@p0, @p1, @p2)", 100, 102, 101);
                LogisticUnitID first = provider.GenerateNewLogisticUnitSSCC(TestDb.ConnectionParams).LogisticUnitID;
                LogisticUnitID second = provider.GenerateNewLogisticUnitSSCC(TestDb.ConnectionParams).LogisticUnitID;
                // The first call takes 102, the end of the range; the second wraps and takes 101.
                // Each is padded to 17 digits plus a GS1 check digit: for 102, 2×3 + 0×1 + 1×3 =
                // 9, giving 1; for 101, 1×3 + 0 + 1×3 = 6, giving 4.
                Assert.Equal(("000000000000001021", "000000000000001014"), (first.SSCC, second.SSCC));
                Assert.Equal(first.ID + 1, second.ID);
                Assert.Equal(second.SSCC, TestDb.Scalar<string>(conn, "SELECT \"SSCC\" FROM \"TORDENIA_LUID\" WHERE \"InternalKey\" = @p0", second.ID));
                // The counter is left at the last number handed out, 101.
                Assert.Equal(101L, TestDb.Scalar<long>(conn, "SELECT \"CurrentSSCC\" FROM \"TORDENIA_SSCC\""));
                TestDb.Exec(conn, "DELETE FROM \"TORDENIA_SSCC\"");
                // With no range row left the call throws instead of producing a number.
                Assert.Throws<FensanixException>(() => provider.GenerateNewLogisticUnitSSCC(TestDb.ConnectionParams));
            }
        }

        [Fact]
        public void FeedbackIsActiveOnlyWhenSwitchedOnAndCountersAreSavedForTheCompany()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                var provider = new FeedbackProvider();
                Assert.False(provider.GetFeedbackActivation(TestDb.ConnectionParams));
                // Feedback starts off for the company; setting UsabilityImprovementProgram to Y
                // switches it on.
                TestDb.Exec(conn, "UPDATE \"TORDENIA_FBCO\" SET \"UsabilityImprovementProgram\" = @p0", "Y");
                Assert.True(provider.GetFeedbackActivation(TestDb.ConnectionParams));

                // Reads the stored counter and startup duration of one entry as "value/duration"
                // for the test company.
                string saved = "SELECT \"Value\" || '/' || \"StartupDuration\" FROM \"TORDENIA_FEDB\" WHERE \"CompanyDB\" = @p0 AND \"EntryName\" = 'CreateMoveOrder'";
                // An empty dictionary stores no CreateMoveOrder row, so the next save starts that
                // counter at 2.
                provider.SaveFeedbackDataToDatabase(TestDb.ConnectionParams, new Dictionary<string, int>(), "12");
                provider.SaveFeedbackDataToDatabase(TestDb.ConnectionParams, new Dictionary<string, int> { { "CreateMoveOrder", 2 } }, "12");
                Assert.Equal("2/12", TestDb.Scalar<string>(conn, saved, TestDb.CompanyDb));
                provider.SaveFeedbackDataToDatabase(TestDb.ConnectionParams, new Dictionary<string, int> { { "CreateMoveOrder", 3 } }, "12");
                // The second save adds 3 to the stored 2, giving 5, and the stored duration reads
                // -1 after it.
                Assert.Equal("5/-1", TestDb.Scalar<string>(conn, saved, TestDb.CompanyDb));
            }
        }

        [Fact]
        public void PrintOfALogisticUnitWritesReportParameterAndCopiesForThePrinter()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_REPO\" (\"InternalKey\", \"Name\", \"FileName\") VALUES (@p0, @p1, @p2)", 9, "Pallet label", "pallet.rpt");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSPR\" (\"Code\", \"Name\", \"WindowsPrinterName\") VALUES (@p0, @p0, @p1)", "P1", "Label printer");
                // A fresh folder under the temp path, so Directory.GetFiles sees only what this
                // test prints.
                string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                CrystalReportPrinter.OutputFolder = folder;
                new LogisticUnitIDProvider().PrintLUID(TestDb.ConnectionParams, new PrintLUIDParams { ReportKey = 9, LUID = 42, NumberOfCopies = 2, PrinterCode = "P1" });
                // Report key 8 is unknown; the call throws InvalidOperationException and, as the
                // Single below requires, writes no file.
                Assert.Throws<InvalidOperationException>(() => new LogisticUnitIDProvider().PrintLUID(TestDb.ConnectionParams, new PrintLUIDParams { ReportKey = 8, LUID = 42, NumberOfCopies = 1, PrinterCode = "P1" }));
                string print = File.ReadAllText(Assert.Single(Directory.GetFiles(folder)));
                Directory.Delete(folder, true);
                // The file holds one line per value: printer name, report key, name and file,
                // copies and the P_LUID parameter; line breaks become bars for a single
                // comparison.
                Assert.Equal("Printer=Label printer|Report=9|ReportName=Pallet label|ReportFile=pallet.rpt|Copies=2|Parameter P_LUID=42|", print.Replace(Environment.NewLine, "|"));
            }
        }

        [Fact]
        public void BeasRequestForAComponentInStockGivesAProposalWithItsLockingOnce()
        {
            using (TestDb.Scope())
            using (var conn = TestDb.Open())
            {
                PickListProposalApiTests.EnterSalesOrder(conn, 10, 4);
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSSL\" (\"Code\", \"Name\", \"TordeniaWhsCode\", \"IsActive\", \"IsPickLocation\") VALUES (@p0, @p0, 'W1', 'Y', 'N')", "LINE1");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_OSEL\" (\"Code\", \"Name\", \"TordeniaWhsCode\") VALUES (@p0, @p0, 'W1')", "LINE1");
                // Work order 50 position 1 runs on production line LINE1 in ERP warehouse 01 and
                // needs 3 of PL1 as component 10, number 501.
                TestDb.Exec(conn, "INSERT INTO \"BEAS_FTPOS\" (\"BELNR_ID\", \"BELPOS_ID\", \"ProductionLine\", \"WhsCode\") VALUES (@p0, @p1, @p2, @p3)", 50, 1, "LINE1", "01");
                TestDb.Exec(conn, "INSERT INTO \"BEAS_FTSTL\" (\"BELNR_ID\", \"BELPOS_ID\", \"POS_ID\", \"NUMMER\", \"ItemCode\", \"OpenQty\") VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", 50, 1, 10, 501, "PL1", 3);
                TestDb.Exec(conn, "INSERT INTO \"BEAS_WMS_PROPOSALPICKING\" (\"DocEntry\", \"LineNum\", \"WoDocEntry\", \"WoLineNumber\", \"WoLineNumber2\") VALUES (@p0, @p1, @p2, @p3, @p4)", 7, 1, 50, 1, 10);
                ProcessBeasRequestResult result = new BeasProvider().ProcessBeasRequest(TestDb.ConnectionParams, new ProcessBeasRequestParams { MsgType = "PLP", BeasDocEntry = 7 });
                Assert.Equal(new[] { (50, 1, "PL1", (double?)3, "PickList Proposal OK") }, result.Lines.ConvertAll(l => (l.BeasDocEntry, l.BeasLineNumber, l.ItemCode, l.Quantity, l.ResultInfo)));
                Assert.Equal("LINE1", result.TargetLocationCode);
                // The proposal line refers to request 7 as its base entry and to the component's
                // NUMMER 501 as its base line.
                int proposal = TestDb.Scalar<int>(conn, "SELECT \"DocEntry\" FROM \"TORDENIA_PLPL\" WHERE \"BaseType\" = @p0 AND \"BaseEntry\" = @p1 AND \"BaseLine\" = @p2 AND \"Quantity\" = 3", "2147483000", 7, 501);
                // The proposal locks the full 3, with the proposal header table and number as the
                // base of the locking.
                Assert.Equal(3.0, TestDb.Scalar<double>(conn, "SELECT SUM(\"Quantity\") FROM \"TORDENIA_INLD\" WHERE \"BaseType\" = @p0 AND \"BaseEntry\" = @p1", "TORDENIA_PLPH", proposal));
                // Handling request 7 again gives an error line instead of a second proposal.
                Assert.Equal("PickList Proposal ERROR : ", Assert.Single(new BeasProvider().ProcessBeasRequest(TestDb.ConnectionParams, new ProcessBeasRequestParams { MsgType = "PLP", BeasDocEntry = 7 }).Lines).ResultInfo);
                // Message type PL is refused with an exception rather than an error line.
                Assert.Throws<FensanixException>(() => new BeasProvider().ProcessBeasRequest(TestDb.ConnectionParams, new ProcessBeasRequestParams { MsgType = "PL", BeasDocEntry = 7 }));
            }
        }
    }
}
