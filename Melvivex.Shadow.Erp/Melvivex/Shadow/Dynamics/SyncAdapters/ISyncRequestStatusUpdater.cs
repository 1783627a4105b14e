/*
 * Writes sync request progress: one request's stage per chunk with next URL, comment and archive
 * path, or lists of requests marked successful or failed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Melvivex.Shadow.Dynamics.Domain;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    public interface ISyncRequestStatusUpdater
    {
        void UpdateSyncRequestStatus(int syncRequestId, int chunkId, RestApiCode apiCode, Uri nextUrl, string comment,
            string archivePath);

        void UpdateSuccessfulSyncRequests(List<SyncRequestInfo> syncRequestInfo);

        void UpdateFailedSyncRequests(List<SyncRequestInfo> syncRequestInfo);

        /// <summary>
        /// This overload also receives the WebException behind the failure.
        /// </summary>
        void UpdateFailedSyncRequests(List<SyncRequestInfo> syncRequestInfo, WebException ex);
    }
}
