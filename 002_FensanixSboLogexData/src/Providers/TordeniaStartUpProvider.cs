using System;
using System.Data.Common;

using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Feedback.Control;
using Fensanix.Foundation.Feedback.Model;

namespace Fensanix.Sbo.Logex.Data.Providers
{
  /// <summary>
  /// Start-up provider: loads the values every session of the add-on works with (users, user
  /// groups, workflow customizations) and runs the start-up tasks of <see cref="TordeniaStartUpProviderBase"/>.
  /// </summary>
  public class TordeniaStartUpProvider : TordeniaStartUpProviderBase
  {
    public TordeniaStartUpProvider(TordeniaDbConnection conn)
      : base(conn)
    {
    }

    public void PerformStartupTasks()
    {
      SetUsersAndUserGroups();
      SetWorkflowCustomizations();
      CacheDisallowedLocationsForPicking();
    }

    private void SetUsersAndUserGroups()
    {
      TordeniaDictionary<int, SboUser> users = new TordeniaDictionary<int, SboUser>();
      using (DbDataReader reader = ProviderCommands.Create(Connection, "SELECT \"INTERNAL_K\", \"USER_CODE\" FROM \"OUSR\" ORDER BY \"USER_CODE\"").ExecuteReader())
      {
        while (reader.Read())
        {
          int key = Convert.ToInt32(reader[0]);
          users.Add(key, new SboUser { InternalKey = key, UserCode = Convert.ToString(reader[1]) });
        }
      }

      // Key 0, which no stored group has, is the empty first entry that means "any group".
      TordeniaDictionary<int, string> userGroups = new TordeniaDictionary<int, string> { { 0, string.Empty } };
      using (DbDataReader reader = ProviderCommands.Create(Connection, "SELECT \"InternalKey\", \"Name\" FROM \"TORDENIA_USGR\" ORDER BY \"Name\"").ExecuteReader())
      {
        while (reader.Read())
        {
          userGroups.Add(Convert.ToInt32(reader[0]), Convert.ToString(reader[1]));
        }
      }

      StartUpValues.Users = users;
      StartUpValues.UserGroups = userGroups;
    }

    /// <summary>
    /// Reloads the workflow customizations with their items from the database.
    /// </summary>
    public void SetWorkflowCustomizations()
    {
      StartUpValues.Customizations = TordeniaCustomizationProvider.LoadCustomizations(Connection);
    }

    /// <summary>
    /// Adds the company's general usage figures (warehouses, storage locations, users) to the
    /// feedback collected in memory, once per company: the entries count up, so adding them again
    /// would double them.
    /// </summary>
    public void SaveGeneralFeedbackDataIntoMemory(string companyDb)
    {
      FeedbackModule module = Controller.AddFeedbackModule("WMS_GENERAL", "WMS - General Data", companyDb);
      if (module.Entries.Count > 0)
      {
        return;
      }

      module.AddEntry(new ModuleEntry("Warehouses", Count("TORDENIA_OSWH"), Operation.Count));
      module.AddEntry(new ModuleEntry("StorageLocations", Count("TORDENIA_OSSL"), Operation.Count));
      module.AddEntry(new ModuleEntry("Users", Count("OUSR"), Operation.Count));
    }

    private int Count(string tableName)
    {
      return Convert.ToInt32(ProviderCommands.Scalar(Connection, "SELECT COUNT(*) FROM \"" + tableName + "\""));
    }
  }
}
