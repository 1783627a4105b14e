using System.Collections.Generic;
using Melvivex.Shadow.Dynamics.Domain;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    /// <summary>
    ///     Contract to find outstanding sync requests
    /// </summary>
    public interface ISyncRequestFinder
    {
        /// <summary>
        /// Returns only active requests at the given REST stage.
        /// </summary>
        IEnumerable<SyncRequestInfo> FindActiveSyncRequests(RestApiCode code);

        /// <summary>
        ///     This method request the status on the synchronization process of ERP specified by syncRequestId. information +
        ///     LastStatusCheckTimeGmtOnServer returned in ChunkStatus object has to be saved to localdatabase
        /// </summary>
        /// <param name="syncRequestInfo">
        ///     API callers must pass the value they receive from their Melvivex.POST call in this
        ///     parameter
        /// </param>
        void RequestStatus(IEnumerable<SyncRequestInfo> syncRequestInfo);
    }
}
