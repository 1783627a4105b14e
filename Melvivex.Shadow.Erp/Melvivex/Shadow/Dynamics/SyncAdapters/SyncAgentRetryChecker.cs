using System.Linq;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Handlers;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    /// <summary>
    /// A sync that did not finish is worth retrying while one of its chunks is still waiting for
    /// its status or its results.
    /// </summary>
    public class SyncAgentRetryChecker : ISyncAgentRetryChecker
    {
        private readonly ISyncRequestFinder _syncRequestFinder;

        public SyncAgentRetryChecker(ISyncRequestFinder syncRequestFinder)
        {
            syncRequestFinder.RequireNotNull("syncRequestFinder");
            _syncRequestFinder = syncRequestFinder;
        }

        public bool SyncAgentNeedsToRetry(GPBulkSyncRequestContext syncRequestContext)
        {
            syncRequestContext.RequireNotNull("syncRequestContext");

            return _syncRequestFinder.FindActiveSyncRequests(RestApiCode.GetStatus)
                .Concat(_syncRequestFinder.FindActiveSyncRequests(RestApiCode.GetResults))
                .Any(x => x.SyncRequestId == syncRequestContext.SyncRequestId);
        }
    }
}
