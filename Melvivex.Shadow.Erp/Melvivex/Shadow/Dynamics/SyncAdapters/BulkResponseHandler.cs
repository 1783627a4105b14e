/*
 * Moves finished results from the service into local data and status records. It takes the chunks
 * that the request finder reports at the GetResults stage, downloads each payload through the bulk
 * gateway and feeds it to the parser. It then collects succeeded and failed chunks into lists that
 * go to the status updater as two batches after the loop. Any error sets HasErrors on the shared
 * sync agent context. A final check across the GetStatus and GetResults stages decides whether the
 * current request is done; if not, it marks the context pending and throws
 * SyncNotFinishedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using log4net;
using Melvivex.Shadow.ApiGateway;
using Melvivex.Shadow.Core.Shadow;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Handlers;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    /// <summary>
    /// Fetches the results of every chunk whose status is ready, hands each payload to the parser
    /// and records the chunk as complete. A chunk of the current request still in flight afterwards
    /// means the sync did not finish.
    /// </summary>
    public class BulkResponseHandler : IBulkResponseHandler
    {
        private readonly ISyncRequestFinder _syncRequestFinder;
        private readonly IBulkApiGateway _bulkApiGateway;
        private readonly IBulkResponseParser _bulkResponseParser;
        private readonly ISyncRequestStatusUpdater _syncRequestStatusUpdater;
        private readonly ISyncAgentContext _syncAgentContext;
        private readonly ILog _log;

        public BulkResponseHandler(ISyncRequestFinder syncRequestFinder, IBulkApiGateway bulkApiGateway, IBulkResponseParser bulkResponseParser,
            ISyncRequestStatusUpdater syncRequestStatusUpdater, ISyncAgentContext syncAgentContext)
        {
            syncRequestFinder.RequireNotNull("syncRequestFinder");
            bulkApiGateway.RequireNotNull("bulkApiGateway");
            bulkResponseParser.RequireNotNull("bulkResponseParser");
            syncRequestStatusUpdater.RequireNotNull("syncRequestStatusUpdater");

            _syncRequestFinder = syncRequestFinder;
            _bulkApiGateway = bulkApiGateway;
            _bulkResponseParser = bulkResponseParser;
            _syncRequestStatusUpdater = syncRequestStatusUpdater;
            _syncAgentContext = syncAgentContext;
            _log = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// An expired or refused payload fails its chunk; a payload not yet served leaves it to be
        /// fetched on the next sync.
        /// </summary>
        public void ProcessBulkSyncResponse(GPBulkSyncRequestContext syncRequestContext)
        {
            syncRequestContext.RequireNotNull("syncRequestContext");

            var succeeded = new List<SyncRequestInfo>();
            var failed = new List<SyncRequestInfo>();

            // ToList fixes the set of chunks before the loop begins. Every active chunk is
            // processed, including chunks of requests other than the one in syncRequestContext.
            foreach (var info in _syncRequestFinder.FindActiveSyncRequests(RestApiCode.GetResults).ToList())
            {
                try
                {
                    // new Uri throws for a null, relative or malformed URL. That exception is not
                    // caught here and ends the whole call before any batched update.
                    var response = _bulkApiGateway.GetPayload(new Uri(info.Url));
                    if (response.Success)
                    {
                        // A null response string is parsed as empty text rather than skipped. The
                        // parser receives the same payload twice, as a UTF-8 stream and as a
                        // string, together with the request id.
                        var payload = response.ResponseString ?? string.Empty;
                        using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(payload)))
                        {
                            _bulkResponseParser.ParsePayload(stream, payload, info.SyncRequestId);
                        }

                        // The gateway's message becomes the chunk's status, which is written later
                        // in the success batch.
                        info.Status = response.Message;
                        succeeded.Add(info);
                    }
                    else if (response.Expired || response.Malformed)
                    {
                        _log.ErrorFormat("Payload of sync request {0} chunk {1} could not be had: {2}", info.SyncRequestId, info.SyncRequestDetailChunkId, response.Message);
                        // The error is recorded but nothing is thrown, so the remaining chunks are
                        // still fetched.
                        _syncAgentContext.HasErrors = true;
                        failed.Add(info);
                    }
                }
                catch (WebException ex)
                {
                    _syncAgentContext.HasErrors = true;
                    // ProtocolError means the server answered with an error status. Only that case
                    // is handled here: the chunk fails at once and the loop moves on. Any other
                    // web failure, such as a timeout, is rethrown after HasErrors is set, which
                    // skips the remaining chunks and both batched updates.
                    if (ex.Status != WebExceptionStatus.ProtocolError)
                    {
                        throw;
                    }

                    // This chunk is marked failed immediately, with the exception attached, apart
                    // from the batched failed list.
                    _syncRequestStatusUpdater.UpdateFailedSyncRequests(new List<SyncRequestInfo> { info }, ex);
                }
            }

            // Empty lists are never sent to the updater.
            if (succeeded.Any())
            {
                _syncRequestStatusUpdater.UpdateSuccessfulSyncRequests(succeeded);
            }

            if (failed.Any())
            {
                _syncRequestStatusUpdater.UpdateFailedSyncRequests(failed);
            }

            // The query runs after the updates, so it sees the statuses just written. Only chunks
            // of the current request at either stage count; active chunks of other requests never
            // keep this one open.
            var unfinished = _syncRequestFinder.FindActiveSyncRequests(RestApiCode.GetStatus)
                .Concat(_syncRequestFinder.FindActiveSyncRequests(RestApiCode.GetResults))
                .Any(x => x.SyncRequestId == syncRequestContext.SyncRequestId);
            if (unfinished)
            {
                // The pending flag is set before the throw, so it is already in place when
                // SyncNotFinishedException reaches the caller.
                _syncAgentContext.IsSyncPendingCompletion = true;
                throw new SyncNotFinishedException(string.Format("Sync request {0} is still being processed by Melvivex.", syncRequestContext.SyncRequestId));
            }
        }
    }
}
