using Melvivex.Shadow.Dynamics.Handlers;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    /// <summary>
    /// Decides whether an upload or download must be retried.
    /// </summary>
    public interface ISyncAgentRetryChecker
    {
        /// <summary>
        ///     Queries the synchronize progress table to see if SyncAgent needs to retry Upload or Download
        /// </summary>
        /// <returns></returns>
        bool SyncAgentNeedsToRetry(GPBulkSyncRequestContext syncRequestContext);
    }
}
