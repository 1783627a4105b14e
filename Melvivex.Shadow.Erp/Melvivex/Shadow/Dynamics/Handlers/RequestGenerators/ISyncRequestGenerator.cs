using System.Collections.Generic;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Enums;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    public interface ISyncRequestGenerator
    {
        /// <summary>
        ///     Indicates whether the the generator logic should be considered when generating sync requests
        /// </summary>
        bool IsEnabled { get; }

        SyncDirection SyncDirection { get; }
        /// <summary>
        /// Copies up to chunkSize records starting at offset into the request. copiedCount reports
        /// how many were added, so the caller can advance offset by that amount.
        /// </summary>
        bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount);
        /// <summary>
        /// The existing requests let the generator see what has already been queued for this sync
        /// request.
        /// </summary>
        GPSyncTypeRequest GenerateSyncRequest(IEnumerable<GPSyncTypeRequest> existingRequests, int syncRequestId);
    }
}
