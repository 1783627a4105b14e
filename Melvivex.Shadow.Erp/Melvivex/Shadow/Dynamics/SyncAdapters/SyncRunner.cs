/*
 * RunSync is the only entry point, and its order matters. The request row is inserted first so its
 * id exists before any chunk is recorded. The shared GPBulkSyncRequestContext is then reset for
 * this request, and only after that are chunks built, since the provider receives the context.
 * Each chunk is serialized and posted in order, and an accepted chunk is both written through the
 * status updater and added to the context's ChunkIds.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using log4net;
using Melvivex.Shadow.ApiGateway;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Handlers;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    /// <summary>
    /// Sends one company's sync request: records the request, builds its chunks and posts each to
    /// the bulk API; every accepted chunk is recorded at the GetStatus stage with the URL to poll.
    /// </summary>
    public class SyncRunner : ISyncRunner
    {
        private readonly ISyncRequestProvider _syncRequestProvider;
        private readonly IBulkApiGateway _bulkApiGateway;
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly ISyncRequestStatusUpdater _syncRequestStatusUpdater;
        private readonly ISyncAgentContext _syncAgentContext;
        private readonly ITimeProvider _timeProvider;
        private readonly GPSettingsContext _gpSettingsContext;
        private readonly ILog _log;

        public SyncRunner(ISyncRequestProvider syncRequestProvider, IBulkApiGateway bulkApiGateway, ISqlGPRepository sqlGpRepository,
            ISyncRequestStatusUpdater syncRequestStatusUpdater, ISyncAgentContext syncAgentContext, ITimeProvider timeProvider, GPSettingsContext gpSettingsContext)
        {
            syncRequestProvider.RequireNotNull("syncRequestProvider");
            bulkApiGateway.RequireNotNull("bulkApiGateway");
            sqlGpRepository.RequireNotNull("sqlGpRepository");
            syncRequestStatusUpdater.RequireNotNull("syncRequestStatusUpdater");

            _syncRequestProvider = syncRequestProvider;
            _bulkApiGateway = bulkApiGateway;
            _sqlGpRepository = sqlGpRepository;
            _syncRequestStatusUpdater = syncRequestStatusUpdater;
            _syncAgentContext = syncAgentContext;
            _timeProvider = timeProvider;
            _gpSettingsContext = gpSettingsContext;
            _log = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// A chunk the service refuses, or a network failure, closes the request as unsent: the
        /// chunks already accepted stay to be polled.
        /// </summary>
        public void RunSync(SyncOption selectedOption, GPBulkSyncRequestContext syncRequestContext)
        {
            selectedOption.RequireNotNull("selectedOption");
            syncRequestContext.RequireNotNull("syncRequestContext");

            // The entry is written before any chunks exist, so a request with zero chunks still
            // gets a row, though the loop below then sends nothing.
            var syncRequest = _sqlGpRepository.InsertSyncRequestEntry(_gpSettingsContext.CurrentUser, selectedOption);
            syncRequestContext.SyncRequestId = syncRequest.Id;
            syncRequestContext.CurrentOption = selectedOption.CurrentOption;
            syncRequestContext.SyncBeginTime = _timeProvider.UtcNow;
            // Clearing matters when the context object is reused; without it, the chunk ids of an
            // earlier request would stay in ChunkIds.
            syncRequestContext.ChunkIds.Clear();

            var chunks = _syncRequestProvider.GetRequestChunks(selectedOption, syncRequestContext);
            _log.InfoFormat("Sync request {0} goes up in {1} chunk(s).", syncRequest.Id, chunks.Count);

            // One serializer for the request type is built and reused for every chunk.
            var serializer = new XmlSerializer(typeof(request));
            // Chunk ids start at 1 and index the list at chunkId - 1, so three chunks are sent as
            // ids 1, 2 and 3 from positions 0, 1 and 2.
            for (var chunkId = 1; chunkId <= chunks.Count; chunkId++)
            {
                byte[] payload;
                using (var stream = new MemoryStream())
                {
                    serializer.Serialize(stream, chunks[chunkId - 1]);
                    // ToArray copies the serialized bytes out before the stream is disposed.
                    payload = stream.ToArray();
                }

                IApiResponse response;
                try
                {
                    // Only WebException is caught; any other exception from the gateway leaves
                    // RunSync without closing the request.
                    response = _bulkApiGateway.SendPayload(payload);
                }
                catch (WebException ex)
                {
                    _log.Error(string.Format("Sending chunk {0} of sync request {1} failed.", chunkId, syncRequest.Id), ex);
                    _syncAgentContext.HasErrors = true;
                    // Returning here also ends the loop, so later chunks are never serialized or
                    // sent.
                    _sqlGpRepository.CloseUnsentSyncRequest(syncRequest.Id);
                    return;
                }

                // An empty NextUrl counts as a refusal, because new Uri below would throw on it
                // and the chunk could not be polled.
                if (!response.Success || string.IsNullOrEmpty(response.NextUrl))
                {
                    _log.ErrorFormat("Chunk {0} of sync request {1} was not accepted: {2}", chunkId, syncRequest.Id, response.Message);
                    _syncAgentContext.HasErrors = true;
                    _sqlGpRepository.CloseUnsentSyncRequest(syncRequest.Id);
                    return;
                }

                _syncRequestStatusUpdater.UpdateSyncRequestStatus(syncRequest.Id, chunkId, RestApiCode.GetStatus, new Uri(response.NextUrl), response.Message, null);
                // The id is added only after its status is written, so ChunkIds lists just the
                // chunks recorded at GetStatus. With three chunks and chunk 2 refused, ChunkIds
                // ends as {1}.
                syncRequestContext.ChunkIds.Add(chunkId);
            }
        }
    }
}
