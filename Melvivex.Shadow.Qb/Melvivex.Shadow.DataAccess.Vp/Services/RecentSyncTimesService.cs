/*
 * Tracks the most recent sync time for each SyncType, stored in UTC. Reads prefer the timestamp
 * settings and fall back to the "RecentSyncTimes" storage entry only when the settings hold null.
 * Writes go only to the settings. Lookups by type convert the stored UTC time to local time.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class RecentSyncTimesService : IRecentSyncTimesService
    {
        readonly IGenericStorageService _genericStorageService;
        readonly ISyncTimestampSettings _syncTimestampSettings;

        public RecentSyncTimesService(IGenericStorageService genericStorageService, ISyncTimestampSettings syncTimestampSettings)
        {
            _genericStorageService = genericStorageService;
            _syncTimestampSettings = syncTimestampSettings;
        }

        public System.DateTime? GetLastLocalSyncTimeForType(SyncType syncType)
        {
            var syncTimes = GetRecentSyncTimes();
            if (syncTimes == null)
            {
                return null;
            }

            // If no entry exists for the type, the result is null; otherwise the first matching
            // entry is used.
            var syncTimeForType = syncTimes.FirstOrDefault(x => x.SyncType == syncType);
            return syncTimeForType != null ? syncTimeForType.UtcSyncTime.ToLocalTime() : (System.DateTime?)null;
        }

        public List<SyncWorkflowTimestamp> GetRecentSyncTimes()
        {
            // The settings list wins even when it is empty; only null triggers the storage
            // fallback.
            var recentSyncTimes = _syncTimestampSettings.SyncTimestamps;

            if (recentSyncTimes == null)
            {
                var recentSyncTimesCollection = _genericStorageService.Get<SyncWorkflowTimestamp[]>("RecentSyncTimes");
                recentSyncTimes = recentSyncTimesCollection == null ? null : recentSyncTimesCollection.ToList();                
            }

            // When both sources give null, an empty list is returned.
            return recentSyncTimes ?? new List<SyncWorkflowTimestamp>();
        }

        /// <summary>
        /// Merges by SyncType. An existing entry gets the new UTC time; otherwise the timestamp is
        /// appended. Either way, the full list is then saved to the settings, so entries that were
        /// read from the storage fallback end up in the settings too.
        /// </summary>
        public void UpdateSyncTime(SyncWorkflowTimestamp timestamp)
        {
            var recentSyncTimes = GetRecentSyncTimes().ToList();

            if (recentSyncTimes.Any(x => x.SyncType == timestamp.SyncType))
            {
                recentSyncTimes.First(x => x.SyncType == timestamp.SyncType).UtcSyncTime = timestamp.UtcSyncTime;
            }
            else
            {
                recentSyncTimes.Add(timestamp);
            }

            _syncTimestampSettings.SaveSyncTimestamps(recentSyncTimes);
        }
    }
}
