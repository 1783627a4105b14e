/*
 * Builds payable-invoice import requests for the payment commands found in previously generated
 * requests. GenerateRequest gathers every GPPaymentCommand from the existing requests' GP entries
 * and queries the payables for them under the sync request id. It then maps that list into one
 * request object and keeps both the payables and the mapped result. AppendToRequest copies one
 * chunk of the mapped collection into the envelope's import section and reports the number copied
 * and whether that chunk was the last.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.ContextData;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Logging.MessageBodies;
using Melvivex.Shadow.Dynamics.Logging;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Mapper;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    public class SyncPaymentCommandPayablesRequestGenerator : SyncToMelvivexRequestGeneratorBase<GPPayable, requestImportPayableInvoice>
    {
        /// <summary>
        /// The mapper is stored here as well as handed to the base, because GenerateRequest calls
        /// it directly on the queried payables.
        /// </summary>
        private readonly IMapper<GPPayable, requestImportPayableInvoice> _mapper;
        private readonly IQueryPayablesByBatchService _payableRepository;

        public SyncPaymentCommandPayablesRequestGenerator(IMapper<GPPayable, requestImportPayableInvoice> mapper,
                                                          ISyncAgentContext syncAgentContext,
                                                          ISqlGPRepository sqlGpRepository,
                                                          IQueryPayablesByBatchService payableRepository,
                                                          IGPConnectionContextData gpConnectionContextData,
                                                          GPSettingsContext gpSettingsContext)
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, mapper, gpSettingsContext)
        {
            _mapper = mapper;
            _payableRepository = payableRepository;
        }

        public override bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount)
        {
            request.RequireNotNull("request");
            requestImportPayableInvoice[] payables;
            // AppendCollection fills payables from the mapped request for the given offset and
            // chunk size, and its result is passed back to the caller as the last-batch flag.
            var lastBatch = AppendCollection(gpSyncTypeRequest, out payables, offset, chunkSize);
            request.import.payableInvoices = payables;

            // The caller can use the copied count to advance the offset for the next chunk.
            copiedCount = payables.Length;
            return lastBatch;
        }

        protected override GPSyncTypeRequest GenerateRequest(IEnumerable<GPSyncTypeRequest> existingRequests, int syncRequestId, string userId, string melvivexUserId)
        {
            // Each existing request must have non-null GPEntries. Entries of any other type are
            // dropped, and no payment commands at all gives an empty array.
            var entries = existingRequests.SelectMany(x => x.GPEntries.Where(y => y is GPPaymentCommand)).ToArray();
            // The type filter above means every entry is a GPPaymentCommand, so this as cast never
            // produces null.
            var gpEntries = _payableRepository
                                .QueryGpPayablesByPaymentCommands(entries.Select(x => x as GPPaymentCommand), syncRequestId)
                                .ToList();

            // The payables go into GPEntries and the mapped form into TypeRequest, so later
            // generators can read the domain entries while AppendToRequest reads the mapped one.
            var vpRequest = _mapper.MapFrom(gpEntries);
            return new GPSyncTypeRequest
            {
                GPEntries = gpEntries,
                TypeRequest = vpRequest
            };
        }
    }
}
