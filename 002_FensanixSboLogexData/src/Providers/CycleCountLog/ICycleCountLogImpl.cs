/*
 * Contract for the cycle count log behind the provider. Locations get log entries. Those entries
 * then take status changes, lines from counted inventory items, updates after a count has been
 * processed and a full pallet count, or they are discarded. Every method addresses locations by
 * their code.
 */
namespace Fensanix.Sbo.Logex.Data.Providers.CycleCountLog
{
    using System.Collections.Generic;
    using BusinessObjects;
    using BusinessObjects.Definitions;
    using DataObjects;

    /// <summary>
    /// Keeps the cycle count log of locations; TordeniaCycleCountLogProvider hands the calls on to it.
    /// </summary>
    public interface ICycleCountLogImpl
    {
        bool GetJobNameFieldVisibility();

        string GetJobName(string userName, string jobName);

        bool AddLogForLocationsIfNeeded(ICollection<string> locations, bool withTask, string jobName);

        bool UpdateLogsStatus(ICollection<string> locations, TordeniaCycleCountLogStatusCodes status);

        bool AddLogLinesIfNeeded(string location, ICollection<CycleCountInventoryItemInfo> cycleCountInventoryItemInfos, int cycleCountKey, string deviceID);

        bool UpdateLogsAfterProcessingCycleCount(ICollection<CycleCountInventoryItemInfo> cycleCountInventoryItemInfos);

        /// <summary>
        /// The flag and the status collection are passed straight on, so whether lines are loaded
        /// and which statuses count is up to the implementation.
        /// </summary>
        List<TordeniaCycleCountLog> GetLogsForLocations(ICollection<string> locations, bool addLines, ICollection<TordeniaCycleCountLogStatusCodes> statuses);

        bool DiscardLogForLocation(string location);

        bool SetFullPalletCountForLogBeforeExecutingCount(string location, int? fullPalletCount);
    }
}
