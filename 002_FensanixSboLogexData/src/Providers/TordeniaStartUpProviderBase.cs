/*
 * Holds process-wide startup values for the database and HANA versions. It also rebuilds the
 * cached list of locations that picking may not use. CacheDisallowedLocationsForPicking deletes
 * the cached rows and, unless asked only to delete, refills them with an insert query. Both steps
 * run in one transaction scope, so a failing insert also rolls back the delete. A static flag can
 * turn the refresh into a no-op.
 */
using System;
using System.Reflection;
using System.Transactions;

using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Convertors;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Collections;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Shared;

namespace Fensanix.Sbo.Logex.Data.Providers
{
  public class TordeniaStartUpProviderBase : SboProvider
  {
    private static ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Starts at -1 and is public and writable; nothing in this class assigns it.
    /// </summary>
    public static int SapDbVersion = -1;

    public static string SapHanaVersionString;
           
    public TordeniaStartUpProviderBase()
    { }

    public TordeniaStartUpProviderBase(TordeniaDbConnection conn)
    {
      this.Connection = conn;
    }

    /// <summary>
    /// Returns the third dot-separated field as a number, e.g. "2.00.059" gives 59. Fewer than
    /// three fields, a non-numeric field or an empty string gives -1.
    /// </summary>
    public static int SapHanaMajorVersion
    {
      get
      {
        if (!string.IsNullOrEmpty(SapHanaVersionString))
        {
          var split = SapHanaVersionString.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);
          // 0 - major version
          // 1 - minor version
          // 2 - revision
          int version;
          if (split.Length >= 3 && int.TryParse(split[2], out version))
            return version;
        }

        return -1;
      }
    }

    /// <summary>
    /// When set, CacheDisallowedLocationsForPicking will have no effect
    /// </summary>
    public static bool BlockUpdateOfDisallowedLocations = false;

    /// <summary>
    /// Full refresh: clears the cached rows and inserts them again.
    /// </summary>
    public void CacheDisallowedLocationsForPicking()
    {
      CacheDisallowedLocationsForPicking(false);
    }

    /// <summary>
    /// onlyDelete true leaves the cache empty after the delete; the flag check comes first, so a
    /// blocked call touches no data.
    /// </summary>
    public void CacheDisallowedLocationsForPicking(bool onlyDelete)
    {
      if (BlockUpdateOfDisallowedLocations)
      {
        return;
      }

      using (TransactionScope transactionScope = TordeniaDbConnection.GetNewTransactionScope())
      {
        string deleteQuery = SboCommands.GetQueryDeleteCachedDisallowedLocationsForPicking(this.Connection.DbTool);
        SboRecordsetHelperCommon.RunQueryNoReturn(s_log, deleteQuery, this.Connection);
        if (!onlyDelete)
        {
          string insertQuery = SboCommands.GetQueryInsertCachedDisallowedLocationsForPicking(this.Connection.DbTool);
          SboRecordsetHelperCommon.RunQueryNoReturn(s_log, insertQuery, this.Connection);
        }

        // Without this call the scope rolls back on dispose, undoing the delete as well as the
        // insert.
        transactionScope.Complete();
      }
    }
  }
}
