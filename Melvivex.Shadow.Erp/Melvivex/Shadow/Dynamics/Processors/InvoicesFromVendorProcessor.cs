/*
 * Plugs vendor invoices into the PayloadProcessor pipeline for ErpInvoiceFromVendor and hands its
 * dependencies to the base class. Both overrides return fixed values: retrieval yields no entries,
 * and processing reports success without touching GP.
 */
using System.Collections.Generic;
using RalveVio.Core.Utility.Csv;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Dynamics.Processors
{
    /// <summary>
    /// Process incoming Invoices from vendors sent to GP.
    /// </summary>
    public class InvoicesFromVendorProcessor : PayloadProcessor<ErpInvoiceFromVendor>
    {
        /// <summary>
        /// The base constructor takes csvExport before syncAgentContext, which is the reverse of
        /// this parameter list, so keep that order in mind when editing the call.
        /// </summary>
        public InvoicesFromVendorProcessor(ISqlGPRepository sqlGpRepository, IGPSessionFactory gpSessionFactory, IDynamicsGPRepository dynamicsGpRepository, ISyncAgentContext syncAgentContext, ICsvExport csvExport, ITimeProvider timeProvider, ContextData.IGPConnectionContextData gpConnectionContextData, GPSettingsContext gpSettingsContext)
            : base(sqlGpRepository, gpSessionFactory, csvExport, syncAgentContext, timeProvider, gpConnectionContextData, gpSettingsContext)
        {
            // Fails construction at once when the repository is null.
            dynamicsGpRepository.RequireNotNull("dynamicsGpRepository");
        }
        /// <summary>
        /// Processes the records for an Invoice From Vendor.
        /// </summary>
        /// <param name="syncRequestId">The sync request id.</param>
        /// <param name="isSyncToGp">if set to <c>true</c> [is synchronize to gp].</param>
        protected override ProcessFromMelvivexResult ProcessValidatedRecords(int syncRequestId, bool isSyncToGp)
        {
            // Both success flags are true and Results is null whatever syncRequestId and
            // isSyncToGp are, so callers must cope with a null Results.
            return new ProcessFromMelvivexResult()
                   {
                       IsSuccess = true,
                       IsProcessSuccess = true,
                       SyncRequestId = syncRequestId,
                       Results = null
                   };
        }

        /// <summary>
        /// Returns a new empty list on each call, so nothing is ever taken from the queue for this
        /// payload type.
        /// </summary>
        protected override IEnumerable<ErpInvoiceFromVendor> RetrieveNewEntryFromQueue(int syncRequestId)
        {
            return new List<ErpInvoiceFromVendor>();
        }
    }
}
