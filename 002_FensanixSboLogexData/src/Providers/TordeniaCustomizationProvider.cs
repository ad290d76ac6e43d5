/*
 * Loads workflow customizations with their items and writes changes to them back to the database.
 * Loading runs two queries: the first fills a dictionary keyed by customization key, and the
 * second attaches each item to its owner through that dictionary. Saving walks
 * StartUpValues.Customizations and reads each entry's state flag to decide whether to delete,
 * insert or update it, then its items. New keys are read with LAST_INSERT_ID() right after each
 * insert, so an insert and its key query must run on the same connection with nothing in between.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Reads and stores the workflow customizations (TORDENIA_CUST) and their items
    /// (TORDENIA_CUSI); the user query of an item is the ERP's (OUQR).
    /// </summary>
    public static class TordeniaCustomizationProvider
    {
        public static List<Customization> LoadCustomizations(TordeniaDbConnection conn)
        {
            // Keyed by InternalKey so that the item query can find its owner. Add throws on a
            // repeated key.
            Dictionary<int, Customization> customizations = new Dictionary<int, Customization>();
            using (DbDataReader reader = ProviderCommands.Create(conn, "SELECT \"InternalKey\", \"WorkflowId\", \"WorkflowName\", \"ScreenId\", \"ControlId\" FROM \"TORDENIA_CUST\" ORDER BY \"WorkflowId\", \"ScreenId\", \"ControlId\"").ExecuteReader())
            {
                while (reader.Read())
                {
                    Customization customization = new Customization
                    {
                        InternalKey = Convert.ToInt32(reader[0]),
                        WorkflowId = Convert.ToString(reader[1]),
                        WorkflowName = reader[2] as string,
                        ScreenId = reader[3] as string,
                        ControlId = reader[4] as string
                    };
                    // InternalKey was set from the row just above, so Value always has a value
                    // here.
                    customizations.Add(customization.InternalKey.Value, customization);
                }
            }

            // The LEFT JOIN keeps items that have no user query. For those items QName and QString
            // come back as DBNull, and the `as string` casts below turn that into null.
            using (DbDataReader reader = ProviderCommands.Create(conn, "SELECT \"TORDENIA_CUSI\".\"InternalKey\", \"CustomizationKey\", \"Active\", \"Visible\", \"DefaultButtonId\", \"Timeout\", \"UserGroupId\", \"UserId\", \"UserQueryId\", \"UserQueryEventType\", \"OUQR\".\"QName\", \"OUQR\".\"QString\""
                + " FROM \"TORDENIA_CUSI\" LEFT JOIN \"OUQR\" ON \"OUQR\".\"IntrnalKey\" = \"TORDENIA_CUSI\".\"UserQueryId\" ORDER BY \"TORDENIA_CUSI\".\"InternalKey\"").ExecuteReader())
            {
                while (reader.Read())
                {
                    Customization customization;
                    // An item whose CustomizationKey matches no loaded customization is skipped.
                    if (customizations.TryGetValue(Convert.ToInt32(reader[1]), out customization))
                    {
                        customization.CustomizationItems.Add(new CustomizationItem
                        {
                            InternalKey = Convert.ToInt32(reader[0]),
                            Active = Convert.ToString(reader[2]) == "Y",
                            Visible = Convert.ToString(reader[3]) == "Y",
                            DefaultButtonId = reader[4] as string,
                            Timeout = NullableInt(reader[5]),
                            UserGroupId = NullableInt(reader[6]),
                            UserId = NullableInt(reader[7]),
                            UserQueryId = NullableInt(reader[8]),
                            UserQueryEventType = reader[9] as string,
                            UserQueryName = reader[10] as string,
                            UserQuery = reader[11] as string
                        });
                    }
                }
            }

            return customizations.Values.ToList();
        }

        /// <summary>
        /// Maps DBNull to null and converts anything else with Convert.ToInt32, so a numeric column
        /// of another type still yields an int.
        /// </summary>
        private static int? NullableInt(object value)
        {
            return value is DBNull ? (int?)null : Convert.ToInt32(value);
        }

        /// <summary>
        /// Stores what changed in the customizations of StartUpValues: new ones are added, changed
        /// ones updated, deleted ones (and deleted items) removed, from the database and from the
        /// list. Afterwards every customization and item is unchanged.
        /// </summary>
        public static void SaveCustomizationsToDatabase(TordeniaDbConnection conn)
        {
            // Works on a snapshot, because deleted entries are removed from
            // StartUpValues.Customizations inside this loop.
            foreach (Customization customization in StartUpValues.Customizations.ToList())
            {
                if (customization.State == CustomizationState.Deleted)
                {
                    // A customization that was deleted before it was ever stored has no key. It is
                    // only dropped from the list.
                    if (customization.InternalKey.HasValue)
                    {
                        // Items are deleted before their customization, so no item row is left
                        // pointing at a removed key.
                        ProviderCommands.Execute(conn, "DELETE FROM \"TORDENIA_CUSI\" WHERE \"CustomizationKey\" = @p0", customization.InternalKey.Value);
                        ProviderCommands.Execute(conn, "DELETE FROM \"TORDENIA_CUST\" WHERE \"InternalKey\" = @p0", customization.InternalKey.Value);
                    }

                    StartUpValues.Customizations.Remove(customization);
                    continue;
                }

                // A missing key also counts as new. For example, a customization marked Change
                // that was never stored is inserted rather than updated.
                if (customization.State == CustomizationState.New || !customization.InternalKey.HasValue)
                {
                    ProviderCommands.Execute(conn, "INSERT INTO \"TORDENIA_CUST\" (\"WorkflowId\", \"WorkflowName\", \"ScreenId\", \"ControlId\") VALUES (@p0, @p1, @p2, @p3)",
                        customization.WorkflowId, customization.WorkflowName, customization.ScreenId, customization.ControlId);
                    // The key read here is the one that SaveItems writes into every item's
                    // CustomizationKey.
                    customization.InternalKey = Convert.ToInt32(ProviderCommands.Scalar(conn, "SELECT LAST_INSERT_ID()"));
                }
                else if (customization.State == CustomizationState.Change)
                {
                    ProviderCommands.Execute(conn, "UPDATE \"TORDENIA_CUST\" SET \"WorkflowId\" = @p0, \"WorkflowName\" = @p1, \"ScreenId\" = @p2, \"ControlId\" = @p3 WHERE \"InternalKey\" = @p4",
                        customization.WorkflowId, customization.WorkflowName, customization.ScreenId, customization.ControlId, customization.InternalKey.Value);
                }

                // Items are written only when their customization is not Unchanged. An item edit
                // under an Unchanged customization is not stored by this pass.
                if (customization.State != CustomizationState.Unchanged)
                {
                    SaveItems(conn, customization);
                }

                customization.SetState(CustomizationState.Unchanged);
            }
        }

        /// <summary>
        /// Every item that is not Deleted is written. Items with a key are updated and items
        /// without one are inserted, whatever their own state.
        /// </summary>
        private static void SaveItems(TordeniaDbConnection conn, Customization customization)
        {
            // Snapshot, because deleted items are removed from CustomizationItems inside the loop.
            foreach (CustomizationItem item in customization.CustomizationItems.ToList())
            {
                if (item.State == CustomizationState.Deleted)
                {
                    if (item.InternalKey.HasValue)
                    {
                        ProviderCommands.Execute(conn, "DELETE FROM \"TORDENIA_CUSI\" WHERE \"InternalKey\" = @p0", item.InternalKey.Value);
                    }

                    customization.CustomizationItems.Remove(item);
                    continue;
                }

                // One array serves both statements. The INSERT uses @p0 to @p8, and the trailing
                // item key (@p9) is read only by the UPDATE's WHERE. customization.InternalKey is
                // already set, because SaveCustomizationsToDatabase inserts the customization
                // first.
                object[] values =
                {
                    customization.InternalKey.Value, item.Active ? "Y" : "N", item.Visible ? "Y" : "N", item.DefaultButtonId, item.Timeout,
                    item.UserGroupId, item.UserId, item.UserQueryId, item.UserQueryEventType, item.InternalKey
                };
                if (item.InternalKey.HasValue)
                {
                    ProviderCommands.Execute(conn, "UPDATE \"TORDENIA_CUSI\" SET \"CustomizationKey\" = @p0, \"Active\" = @p1, \"Visible\" = @p2, \"DefaultButtonId\" = @p3, \"Timeout\" = @p4,"
                        + " \"UserGroupId\" = @p5, \"UserId\" = @p6, \"UserQueryId\" = @p7, \"UserQueryEventType\" = @p8 WHERE \"InternalKey\" = @p9", values);
                }
                else
                {
                    ProviderCommands.Execute(conn, "INSERT INTO \"TORDENIA_CUSI\" (\"CustomizationKey\", \"Active\", \"Visible\", \"DefaultButtonId\", \"Timeout\", \"UserGroupId\", \"UserId\", \"UserQueryId\", \"UserQueryEventType\")"
                        + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", values);
                    // The new key marks the item as stored, so a later save updates it instead of
                    // inserting it again.
                    item.InternalKey = Convert.ToInt32(ProviderCommands.Scalar(conn, "SELECT LAST_INSERT_ID()"));
                }

                item.State = CustomizationState.Unchanged;
            }
        }
    }
}
