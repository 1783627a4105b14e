/*
 * Declares reading and updating sync timestamps; the per-type lookup returns a nullable DateTime,
 * so callers must handle null.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IRecentSyncTimesService
    {
        List<SyncWorkflowTimestamp> GetRecentSyncTimes();
        void  UpdateSyncTime(SyncWorkflowTimestamp timestamp);
        DateTime? GetLastLocalSyncTimeForType(SyncType syncType);
    }
}
