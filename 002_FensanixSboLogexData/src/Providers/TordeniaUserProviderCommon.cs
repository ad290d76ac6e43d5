/*
 * Caches the warehouse code-to-name list visible to one user, identified by both user name and
 * user sign. A lock on the static logger serializes every call. A call for a different user
 * rereads the list and replaces the single cached entry. Callers get the shared SortedList
 * instance, not a copy.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Reflection;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Shared;

namespace Fensanix.Sbo.Logex.Data.Providers
{
  /// <summary>
  /// Caches the warehouses visible to the user that last asked for them.
  /// </summary>
  public static class TordeniaUserProviderCommon
  {
    private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// A single-entry cache: the list plus the name and sign it was loaded for; a null sign is
    /// compared as its own value.
    /// </summary>
    private static SortedList<string, string> m_visibleSboWarehouses;
    private static string m_visibleSboWarehousesUserName;
    private static int? m_visibleSboWarehousesUserSign;

    public static SortedList<string, string> GetVisibleSboWarehouses(string userName, int? userSign, TordeniaDbConnection dbConn)
    {
      // The database is queried again whenever the requested user differs from the cached one.
      lock (s_log)
      {
        // A null list forces the first load; changing either the name or the sign alone also
        // forces a reload.
        if (m_visibleSboWarehouses == null || m_visibleSboWarehousesUserName != userName || m_visibleSboWarehousesUserSign != userSign)
        {
          SortedList<string, string> visibleWarehouses = new SortedList<string, string>();
          using (DbDataReader rs = dbConn.CreateCommand(SboCommands.GetUserWarehouses(userName, userSign)).ExecuteReader())
          {
            while (rs.Read())
            {
              // SortedList.Add throws on a repeated warehouse code, and the cache then keeps its
              // previous contents.
              visibleWarehouses.Add(Convert.ToString(rs["WhsCode"]), Convert.ToString(rs["WhsName"]));
            }
          }

          // The fields are replaced only after the reader is fully read, so a failed query leaves
          // the earlier cache intact.
          m_visibleSboWarehouses = visibleWarehouses;
          m_visibleSboWarehousesUserName = userName;
          m_visibleSboWarehousesUserSign = userSign;
        }

        return m_visibleSboWarehouses;
      }
    }
  }
}
