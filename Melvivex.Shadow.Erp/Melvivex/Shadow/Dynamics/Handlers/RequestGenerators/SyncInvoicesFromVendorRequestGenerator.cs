/*
 * Builds an export request for vendor invoices and places that single request into the outgoing
 * envelope. GenerateRequest creates the request and copies in the stored checkpoint token only
 * when it is positive. It attaches no GP entries. AppendToRequest expects the TypeRequest that
 * GenerateRequest produced.
 */
using System.Collections.Generic;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Logging;
using Melvivex.Shadow.Dynamics.Logging.MessageBodies;
using Melvivex.Shadow.Dynamics.Mapper;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Utilities;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    public class SyncInvoicesFromVendorRequestGenerator : SyncFromMelvivexRequestGeneratorBase<ErpInvoiceFromVendor>
    {
        public SyncInvoicesFromVendorRequestGenerator(ISyncAgentContext syncAgentContext, ISqlGPRepository sqlGpRepository, IGPConnectionContextData gpConnectionContextData, GPSettingsContext gpSettingsContext)
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, gpSettingsContext) { }

        public override bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount)
        {
            request.RequireNotNull("request");
            // The as cast yields null for any other object type, which leaves invoicesFromVendors
            // null instead of throwing.
            request.export.invoicesFromVendors = gpSyncTypeRequest as requestExportInvoicesFromVendors;
            // The whole export request counts as one copied item, and true is returned as the
            // last-batch flag, so offset and chunkSize play no part.
            copiedCount = 1;
            return true;
        }

        protected override GPSyncTypeRequest GenerateRequest(IEnumerable<GPSyncTypeRequest> existingRequests, int syncRequestId, string userId, string melvivexUserId)
        {
            var gpRequest = SerializationHelper.Create<requestExportInvoicesFromVendors>();
            var checkpoint = GetCheckpoint();

            // A checkpoint of zero or less leaves the token unset, so the export is sent without a
            // checkpoint.
            if (checkpoint > 0)
            {
                gpRequest.checkpointToken = checkpoint;
            }

            return new GPSyncTypeRequest
            {
                TypeRequest = gpRequest
            };
        }
    }
}
