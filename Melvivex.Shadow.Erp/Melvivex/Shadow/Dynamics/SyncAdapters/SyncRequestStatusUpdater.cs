/*
 * Every write goes through UpdateSyncRequestStatus, which adds the current SyncSessionId from the
 * settings context and passes the chunk's stage, URL, comment and archive path on to the
 * repository. UpdateSuccessfulSyncRequests moves chunks to Complete with the archive path, and the
 * failure overloads record an error status instead.
 */
using System;
using System.Collections.Generic;
using System.Net;
using log4net;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    /// <summary>
    /// Records the REST stage each chunk of a sync request has reached, in the current sync
    /// session.
    /// </summary>
    public class SyncRequestStatusUpdater : ISyncRequestStatusUpdater
    {
        /// <summary>Status text of a chunk the service answered with an error.</summary>
        private const string ErrorStatus = "Error";

        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly IGPSettingsContext _gpSettingsContext;
        private readonly ILog _log;

        public SyncRequestStatusUpdater(ISqlGPRepository sqlGpRepository, IGPSettingsContext gpSettingsContext)
        {
            sqlGpRepository.RequireNotNull("sqlGpRepository");

            _sqlGpRepository = sqlGpRepository;
            _gpSettingsContext = gpSettingsContext;
            _log = LogManager.GetLogger(GetType());
        }

        public void UpdateSyncRequestStatus(int syncRequestId, int chunkId, RestApiCode apiCode, Uri nextUrl, string comment, string archivePath)
        {
            // The session id is read on each call, so writes made after the settings context
            // changes session carry the new id.
            _sqlGpRepository.UpdateSyncRequestStatus(syncRequestId, chunkId, _gpSettingsContext.SyncSessionId, apiCode, nextUrl, comment, archivePath);
        }

        public void UpdateSuccessfulSyncRequests(List<SyncRequestInfo> syncRequestInfo)
        {
            syncRequestInfo.RequireNotNull("syncRequestInfo");

            foreach (var info in syncRequestInfo)
            {
                // The chunk's own Status text becomes the comment, and the configured archive path
                // is stored with it.
                UpdateSyncRequestStatus(info.SyncRequestId, info.SyncRequestDetailChunkId, RestApiCode.Complete, ToUri(info.Url), info.Status, _gpSettingsContext.ArchivePath);
            }
        }

        public void UpdateFailedSyncRequests(List<SyncRequestInfo> syncRequestInfo)
        {
            // With no exception passed, nothing is logged and the chunks are only marked.
            UpdateFailedSyncRequests(syncRequestInfo, null);
        }

        /// <summary>
        /// A failed chunk keeps its stage but carries the error status, which takes it out of the
        /// active requests.
        /// </summary>
        public void UpdateFailedSyncRequests(List<SyncRequestInfo> syncRequestInfo, WebException ex)
        {
            syncRequestInfo.RequireNotNull("syncRequestInfo");

            foreach (var info in syncRequestInfo)
            {
                if (ex != null)
                {
                    // The same exception is logged once for each chunk in the list.
                    _log.Error(string.Format("Sync request {0} chunk {1} failed.", info.SyncRequestId, info.SyncRequestDetailChunkId), ex);
                }

                // No archive path is passed for a failed chunk.
                UpdateSyncRequestStatus(info.SyncRequestId, info.SyncRequestDetailChunkId, info.RestApiCode, ToUri(info.Url), ErrorStatus, null);
            }
        }

        private static Uri ToUri(string url)
        {
            // A null or empty URL stores no URI. Anything else must be an absolute URI, because
            // new Uri throws UriFormatException on a relative or malformed string: "" gives null,
            // while a relative path such as "status/5" throws.
            return string.IsNullOrEmpty(url) ? null : new Uri(url);
        }
    }
}
