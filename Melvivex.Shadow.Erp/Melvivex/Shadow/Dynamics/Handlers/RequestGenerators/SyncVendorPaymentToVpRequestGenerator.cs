/*
 * Supplies vendor payment records to outgoing requests in chunks. The inherited GenerateRequest
 * reads the vendor payment out queue and maps it to requestImportVendorPayment entries.
 * AppendToRequest then places one slice per call on the request, chosen by offset and chunk size.
 * Unlike the other generators here, this one is never switched off by a setting.
 */
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Mapper;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    /// <summary>
    /// Sends queued vendor payments.
    /// </summary>
    public class SyncVendorPaymentToVpRequestGenerator : SyncToMelvivexRequestGeneratorBase<GPVendorPayment, requestImportVendorPayment>
    {
        public SyncVendorPaymentToVpRequestGenerator(IMapper<GPVendorPayment, requestImportVendorPayment> mapper,
                                                     ISyncAgentContext syncAgentContext,
                                                     ISqlGPRepository sqlGpRepository,
                                                     IGPConnectionContextData gpConnectionContextData,
                                                     GPSettingsContext gpSettingsContext)
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, mapper, gpSettingsContext)
        {
        }

        /// <summary>
        /// Always enabled; no filter setting is consulted for vendor payments.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Overwrites the vendor payment slot on the request with this chunk; copiedCount may be
        /// zero.
        /// </summary>
        public override bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount)
        {
            request.RequireNotNull("request");

            requestImportVendorPayment[] requestEntries;
            // With offset 0 and chunk size 4, a source of 4 entries gives all 4 and true. A source
            // of 6 entries gives 4 and false, and entries remain from offset 4.
            bool fullyAppended = AppendCollection(gpSyncTypeRequest, out requestEntries, offset, chunkSize);

            // Only request itself is null-checked, so request.import is used as is.
            request.import.vendorPayments = requestEntries;
            copiedCount = requestEntries.Length;

            return fullyAppended;
        }
    }
}
