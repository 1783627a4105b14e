/*
 * The two steps are used in turn. FindActiveSyncRequests lists the chunks at a given REST stage
 * that are not yet completed. RequestStatus then polls the bulk API for each of them and hands the
 * outcome to the status updater, which moves ready chunks to the GetResults stage along with the
 * URL of their results. Failures are recorded on the shared sync agent context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using log4net;
using Melvivex.Shadow.ApiGateway;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    /// <summary>
    /// Finds the chunks still in flight and asks the bulk API whether their results are ready.
    /// </summary>
    public class SyncRequestFinder : ISyncRequestFinder
    {
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly IBulkApiGateway _bulkApiGateway;
        private readonly ISyncRequestStatusUpdater _syncRequestStatusUpdater;
        private readonly ISyncAgentContext _syncAgentContext;
        private readonly ILog _log;

        public SyncRequestFinder(ISqlGPRepository sqlGpRepository, IBulkApiGateway bulkApiGateway, ISyncRequestStatusUpdater syncRequestStatusUpdater, ISyncAgentContext syncAgentContext)
        {
            sqlGpRepository.RequireNotNull("sqlGpRepository");
            bulkApiGateway.RequireNotNull("bulkApiGateway");

            _sqlGpRepository = sqlGpRepository;
            _bulkApiGateway = bulkApiGateway;
            _syncRequestStatusUpdater = syncRequestStatusUpdater;
            _syncAgentContext = syncAgentContext;
            _log = LogManager.GetLogger(GetType());
        }

        public IEnumerable<SyncRequestInfo> FindActiveSyncRequests(RestApiCode code)
        {
            // Completed chunks are dropped, and the list is built here so the repository query
            // runs once, whatever the caller does with the result.
            return _sqlGpRepository.FindSyncRequests(code).Where(x => !x.IsCompleted).ToList();
        }

        /// <summary>
        /// A chunk whose status is not ready stays at GetStatus to be asked again. A protocol error
        /// fails the chunk; any other network failure stops the sync.
        /// </summary>
        public void RequestStatus(IEnumerable<SyncRequestInfo> syncRequestInfo)
        {
            syncRequestInfo.RequireNotNull("syncRequestInfo");

            // A copy of the input is walked, so a lazy sequence is enumerated only once.
            foreach (var info in syncRequestInfo.ToList())
            {
                try
                {
                    // Only WebException is caught below. An exception from building the Uri or
                    // from the updater leaves the method, and the remaining chunks are not asked.
                    var response = _bulkApiGateway.RequestStatus(new Uri(info.Url));
                    if (response.Success)
                    {
                        // A ready chunk moves to GetResults. The NextUrl the service returned
                        // becomes its URL and the service message becomes its comment, with no
                        // archive path yet.
                        _syncRequestStatusUpdater.UpdateSyncRequestStatus(info.SyncRequestId, info.SyncRequestDetailChunkId, RestApiCode.GetResults,
                            new Uri(response.NextUrl), response.Message, null);
                    }
                    else
                    {
                        _log.InfoFormat("Sync request {0} chunk {1} is still being processed.", info.SyncRequestId, info.SyncRequestDetailChunkId);
                    }
                }
                catch (WebException ex)
                {
                    // The run is flagged in both branches, so even a chunk failure that lets the
                    // loop continue marks the sync as having errors.
                    _syncAgentContext.HasErrors = true;
                    // ProtocolError is the status for an HTTP error answer. Timeouts, refused
                    // connections and name failures carry other statuses and are rethrown, and
                    // throw; keeps the original stack.
                    if (ex.Status != WebExceptionStatus.ProtocolError)
                    {
                        throw;
                    }

                    _syncRequestStatusUpdater.UpdateFailedSyncRequests(new List<SyncRequestInfo> { info }, ex);
                }
            }
        }
    }
}
