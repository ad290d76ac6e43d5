using System.Collections.Generic;
using System.Reflection;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Foundation.Data.Sbo.Jobs;
using Fensanix.Foundation.Data.Sbo.Providers;
using System.Linq;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors;

namespace Fensanix.Sbo.Logex.Data.Providers.CycleCountLog
{
    /// <summary>
    /// Do not call methods in this clas directly. Use <seealso cref="TordeniaCycleCountLogProvider"/>.
    /// </summary>
    internal class CycleCountLogImplEmpty : SboProvider, ICycleCountLogImpl
    {
		private static readonly ILog s_log = Fensanix.Foundation.Diagnostics.LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The provider argument is accepted only to match GetInstance and is not stored; the
        /// instance keeps only the connection.
        /// </summary>
        private CycleCountLogImplEmpty(TordeniaDbConnection conn, TordeniaCycleCountLogProvider tordeniaCycleCountLogProvider)
        {
            Connection = conn;
        }

        /// <summary>
        /// Gets the Cycle count log implementation.
        /// </summary>
        /// <param name="conn">The connection.</param>
        /// <param name="tordeniaCycleCountLogProvider">The <see cref="TordeniaCycleCountLogProvider"/>.</param>
        /// <returns>Instance of <see cref="ICycleCountLogImpl"/>.</returns>
        public static ICycleCountLogImpl GetInstance(TordeniaDbConnection conn, TordeniaCycleCountLogProvider tordeniaCycleCountLogProvider)
        {
            // Each call returns a fresh instance; nothing here is cached or shared.
            return new CycleCountLogImplEmpty(conn, tordeniaCycleCountLogProvider);
        }

        /// <summary>
        /// Gets the visibility of <see cref="TordeniaCycleCountLog.JobName"/> setting.
        /// </summary>
        /// <returns>Whether to show a column in picking grid containing <see cref="TordeniaCycleCountLog.JobName"/>..</returns>
        public bool GetJobNameFieldVisibility()
        {
            // Always false, so no job name column is shown while this implementation is active.
            return false;
        }

        /// <summary>
        /// Gets the job name for the user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="jobName">Name of the job from which to start the cycle count.</param>
        /// <returns>Job name or <c>null</c>, if <see cref="TordeniaCycleCountLog.JobName"/> setting is disabled.</returns>
        public string GetJobName(string userName, string jobName)
        {
            // Always null, whatever the user or job name, which matches the documented result for
            // a disabled job name setting.
            return null;
        }

        /// <summary>
        /// Adds the log for location if needed.
        /// </summary>
        /// <param name="locations">Collection of locations even of different Warehouses.</param>
        /// <param name="withTask">Whether the log is added with a task.</param>
        /// <param name="jobName">Job name.</param>
        /// <returns>
        /// <c>true</c> if operation succeeded; otherwise <c>false</c>.
        /// </returns>
        public bool AddLogForLocationsIfNeeded(ICollection<string> locations, bool withTask, string jobName)
        {
            // Nothing is written; false is returned even for an empty location collection.
            return false;
        }

        /// <summary>
        /// Updates the logs' status.
        /// </summary>
        /// <param name="locations">Collection of locations even of different Warehouses.</param>
        /// <param name="status">The new status.</param>
        /// <returns>
        /// <c>true</c> if operation succeeded; otherwise <c>false</c>.
        /// </returns>
        public bool UpdateLogsStatus(ICollection<string> locations, TordeniaCycleCountLogStatusCodes status)
        {
            // No status is changed for any location, so callers always see false.
            return false;
        }

        /// <summary>
        /// Adds the log lines if needed for the location.
        /// </summary>
        /// <param name="location">Storage location code.</param>
        /// <param name="cycleCountInventoryItemInfos">List of Cycle Count items.</param>
        /// <param name="cycleCountKey">Key (primary key from SBO) of the Cycle Count.</param>
        /// <param name="deviceID">Device ID from which the logs are added.</param>
        /// <returns>
        /// <c>true</c> if operation succeeded; otherwise <c>false</c>.
        /// </returns>
        public bool AddLogLinesIfNeeded(string location, ICollection<CycleCountInventoryItemInfo> cycleCountInventoryItemInfos, int cycleCountKey, string deviceID)
        {
            // No log lines are added, whatever the location, items, key or device.
            return false;
        }

        /// <summary>
        /// Updates the logs after processing cycle count.
        /// </summary>
        /// <param name="cycleCountInventoryItemInfos">The cycle count inventory item infos.</param>
        /// <returns>
        /// <c>true</c> if operation succeeded; otherwise <c>false</c>.
        /// </returns>
        public bool UpdateLogsAfterProcessingCycleCount(ICollection<CycleCountInventoryItemInfo> cycleCountInventoryItemInfos)
        {
            // Always false; the item infos are not read.
            return false;
        }

        /// <summary>
        /// Gets the logs for locations.
        /// </summary>
        /// <param name="locations">The collection of locations.</param>
        /// <param name="addLines">if set to <c>true</c> adds the log lines; otherwise don't.</param>
        /// <param name="statuses">The collection of cycle count log statuses to filter on.</param>
        /// <returns>List of <see cref="TordeniaCycleCountLog"/></returns>
        public List<TordeniaCycleCountLog> GetLogsForLocations(ICollection<string> locations, bool addLines, ICollection<TordeniaCycleCountLogStatusCodes> statuses)
        {
            // A new empty list rather than null, so callers can enumerate the result without a
            // null check.
            return new List<TordeniaCycleCountLog>();
        }

        /// <summary>
        /// Discards the log for location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>
        /// <c>true</c> if operation succeeded; otherwise <c>false</c>.
        /// </returns>
        public bool DiscardLogForLocation(string location)
        {
            // Nothing is discarded; the result is always false.
            return false;
        }

        /// <summary>
        /// Sets the full pallet count for log before executing count.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="fullPalletCount">The full pallet count.</param>
        /// <returns>
        /// <c>true</c> if operation succeeded; otherwise <c>false</c>.
        /// </returns>
        public bool SetFullPalletCountForLogBeforeExecutingCount(string location, int? fullPalletCount)
        {
            // The pallet count, including null, is ignored and false is returned.
            return false;
        }
	}
}
