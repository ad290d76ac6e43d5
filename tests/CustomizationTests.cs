/*
 * Seeds one user, one user group, one user query, two customizations and three customization
 * lines, then lets the start-up provider load them into the static StartUpValues and checks what
 * it read. It then edits the loaded objects the way the dialog does, saves them with
 * TordeniaCustomizationProvider, and reloads the customizations to confirm that the changes
 * reached the database. Everything runs inside TestDb.Scope on one open connection, so the seeded
 * rows exist only for this test.
 */
using System;
using System.Linq;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Xunit;

namespace Fensanix.Sbo.Logex.Tests
{
    public class CustomizationTests
    {
        [Fact]
        public void CustomizationsAreLoadedChangedSavedAndReloaded()
        {
            using (TestDb.Scope())
            using (TordeniaDbConnection conn = TestDb.Open())
            {
                TestDb.Exec(conn, "INSERT INTO \"OUSR\" (\"INTERNAL_K\", \"USER_CODE\") VALUES (@p0, @p1)", 901, "picker1");
                TestDb.Exec(conn, "INSERT INTO \"TORDENIA_USGR\" (\"InternalKey\", \"Name\") VALUES (@p0, @p1)", 901, "Pickers");
                TestDb.Exec(conn, "INSERT INTO \"OUQR\" (\"IntrnalKey\", \"QName\", \"QString\") VALUES (@p0, @p1, @p2)", 901, "Stock", "SELECT 1");
                string cust = "INSERT INTO \"TORDENIA_CUST\" (\"InternalKey\", \"WorkflowId\", \"WorkflowName\", \"ScreenId\") VALUES (@p0, @p1, @p2, @p3)";
                TestDb.Exec(conn, cust, 901, "Picking|PickList", "Pick list", "ScanItem");
                TestDb.Exec(conn, cust, 902, "Receipt", "Goods receipt", null);
                string item = "INSERT INTO \"TORDENIA_CUSI\" (\"InternalKey\", \"CustomizationKey\", \"Active\", \"Visible\", \"UserGroupId\", \"UserId\", \"UserQueryId\") VALUES (@p0, @p1, @p2, 'Y', @p3, @p4, @p5)";
                TestDb.Exec(conn, item, 901, 901, "Y", 901, null, 901);
                TestDb.Exec(conn, item, 902, 901, "N", null, 901, null);
                TestDb.Exec(conn, item, 903, 902, "Y", null, null, null);

                // The asserts below read StartUpValues, not the database, so PerformStartupTasks
                // must run before them.
                TordeniaStartUpProvider startUp = new TordeniaStartUpProvider(conn);
                startUp.PerformStartupTasks();
                Assert.Equal("picker1", StartUpValues.Users[901].UserCode);
                // The test expects the user groups to hold an empty entry ahead of the seeded
                // "Pickers" group.
                Assert.Equal(new[] { "", "Pickers" }, StartUpValues.UserGroups.Values);
                Customization pickList = StartUpValues.Customizations.Single(c => c.InternalKey == 901);
                Customization receipt = StartUpValues.Customizations.Single(c => c.InternalKey == 902);
                Assert.Equal("Picking|PickList", pickList.WorkflowId);
                CustomizationItem withQuery = pickList.CustomizationItems.Single(i => i.InternalKey == 901);
                Assert.Equal(new object[] { true, "Stock", "SELECT 1", 901 }, new object[] { withQuery.Active, withQuery.UserQueryName, withQuery.UserQuery, withQuery.UserGroupId });

                // As the dialog does: inactivate one line, delete another, and delete a customization whose last line goes.
                withQuery.Active = false;
                pickList.SetState(CustomizationState.Change);
                pickList.DeleteCustomizationItem(pickList.CustomizationItems.Single(i => i.InternalKey == 902));
                receipt.DeleteCustomizationItem(receipt.CustomizationItems[0]);
                receipt.SetState(CustomizationState.Deleted);
                TordeniaCustomizationProvider.SaveCustomizationsToDatabase(conn);

                // This checks the table directly, before any reload, that saving removed the only
                // line of the deleted customization 902.
                using (var count = conn.CreateCommand("SELECT COUNT(*) FROM \"TORDENIA_CUSI\" WHERE \"CustomizationKey\" = 902"))
                    Assert.Equal(0, Convert.ToInt32(count.ExecuteScalar()));
                startUp.SetWorkflowCustomizations();
                Assert.DoesNotContain(StartUpValues.Customizations, c => c.InternalKey == 902);
                CustomizationItem reloaded = Assert.Single(StartUpValues.Customizations.Single(c => c.InternalKey == 901).CustomizationItems);
                Assert.Equal(901, reloaded.InternalKey);
                Assert.False(reloaded.Active);
            }
        }
    }
}
