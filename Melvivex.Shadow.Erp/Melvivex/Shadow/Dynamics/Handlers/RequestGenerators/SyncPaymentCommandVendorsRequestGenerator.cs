/*
 * Builds vendor import requests for the payment commands collected from requests generated
 * earlier. GenerateRequest takes the GPPaymentCommand entries from those requests, loads the
 * matching vendors through the vendor batch service for the sync request id, and maps them into a
 * single request object. AppendToRequest then moves one chunk of the mapped vendors into the
 * envelope's import section, giving back the number copied and the last-chunk flag.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.ContextData;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Logging;
using Melvivex.Shadow.Dynamics.Logging.MessageBodies;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Mapper;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    public class SyncPaymentCommandVendorsRequestGenerator : SyncToMelvivexRequestGeneratorBase<GPVendor, requestImportVendor>
    {
        /// <summary>
        /// The mapper is also given to the base, and it is held here so GenerateRequest can map the
        /// loaded vendors itself.
        /// </summary>
        private readonly IMapper<GPVendor, requestImportVendor> _mapper;
        private readonly IQueryVendorsByBatchService _vendorRepository;

        public SyncPaymentCommandVendorsRequestGenerator(IMapper<GPVendor, requestImportVendor> mapper,
                                                         ISyncAgentContext syncAgentContext,
                                                         ISqlGPRepository sqlGpRepository,
                                                         IQueryVendorsByBatchService vendorRepository,
                                                         IGPConnectionContextData gpConnectionContextData,
                                                         GPSettingsContext gpSettingsContext)
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, mapper, gpSettingsContext)
        {
            _mapper = mapper;
            _vendorRepository = vendorRepository;
        }

        public override bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount)
        {
            request.RequireNotNull("request");

            requestImportVendor[] vendors;
            // The chunk for this offset and size fills vendors, and the returned flag tells the
            // caller whether any chunks remain.
            var lastBatch = AppendCollection(gpSyncTypeRequest, out vendors, offset, chunkSize);
            request.import.vendors = vendors;

            // The caller can add this count to the offset when it asks for the next chunk.
            copiedCount = vendors.Length;
            return lastBatch;
        }

        protected override GPSyncTypeRequest GenerateRequest(IEnumerable<GPSyncTypeRequest> existingRequests, int syncRequestId, string userId, string melvivexUserId)
        {
            // Only payment commands pass the filter, so other entries in earlier requests are
            // ignored. Every earlier request must have non-null GPEntries.
            var entries = existingRequests.SelectMany(x => x.GPEntries.Where(y => y is GPPaymentCommand)).ToArray();
            // The filter guarantees the cast succeeds. An empty set of commands is still passed to
            // the query as an empty sequence.
            var gpEntries = _vendorRepository
                                .QueryGpVendorsByPaymentCommands(entries.Select(x => x as GPPaymentCommand), syncRequestId)
                                .ToList();

            // Both the loaded vendors and their mapped form are returned, so the domain entries
            // stay available to other generators.
            var vpRequest = _mapper.MapFrom(gpEntries);
            return new GPSyncTypeRequest
            {
                GPEntries = gpEntries,
                TypeRequest = vpRequest
            };
        }
    }
}
