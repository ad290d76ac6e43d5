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
  /// Caches the warehouses visible to a user, loaded once per process.
  /// </summary>
  public static class TordeniaUserProviderCommon
  {
    private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    private static SortedList<string, string> m_visibleSboWarehouses;

    public static SortedList<string, string> GetVisibleSboWarehouses(string userName, int? userSign, TordeniaDbConnection dbConn)
    {
      // Double-checked lock: only the first caller queries the database. Every later call gets
      // that first result, whatever user it passes.
      if (m_visibleSboWarehouses == null)
      {
        lock (s_log)
        {
          if (m_visibleSboWarehouses == null)
          {
            SortedList<string, string> visibleWarehouses = new SortedList<string, string>();
            using (DbDataReader rs = dbConn.CreateCommand(SboCommands.GetUserWarehouses(userName, userSign)).ExecuteReader())
            {
              while (rs.Read())
              {
                // Add throws on a duplicate WhsCode, so the query must return each code once.
                visibleWarehouses.Add(Convert.ToString(rs["WhsCode"]), Convert.ToString(rs["WhsName"]));
              }
            }

            m_visibleSboWarehouses = visibleWarehouses;
          }
        }
      }

      return m_visibleSboWarehouses;
    }
  }
}
