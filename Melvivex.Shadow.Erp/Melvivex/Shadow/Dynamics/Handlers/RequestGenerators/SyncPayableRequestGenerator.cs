/*
 * Sends payable invoices in the ToMelvivex direction, using the base out-queue query and mapper
 * with GPPayable mapped to requestImportPayableInvoice. It overrides the base's always-on
 * IsEnabled with the SyncAP filter setting. AppendToRequest places one chunk of mapped invoices on
 * the outgoing request.
 */
using System.Linq;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Mapper;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    public class SyncPayableRequestGenerator : SyncToMelvivexRequestGeneratorBase<GPPayable, requestImportPayableInvoice>
    {
        public SyncPayableRequestGenerator(IMapper<GPPayable, requestImportPayableInvoice> mapper,
                                           ISyncAgentContext syncAgentContext,
                                           ISqlGPRepository sqlGpRepository,
                                           IGPConnectionContextData gpConnectionContextData,
                                           GPSettingsContext gpSettingsContext)
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, mapper, gpSettingsContext)
        {
        }

        #region ISyncRequestGenerator Member

        /// <summary>
        /// Gated by the SyncAP filter setting, shared with vendor sync. First throws if the row is
        /// absent.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                // The filter settings are queried again on each read of IsEnabled, so a changed
                // setting takes effect on the next check.
                var feature = SqlGpRepository.QuerySyncFilterSetting().First(x => x.SettingType == FilterSettingType.SyncAP);
                return feature.SettingValue;
            }
        }

        #endregion

        /// <summary>
        /// Expects gpSyncTypeRequest to be a sequence of requestImportPayableInvoice. Any other
        /// type yields an empty chunk and true.
        /// </summary>
        public override bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount)
        {
            request.RequireNotNull("request");

            requestImportPayableInvoice[] requestEntries;
            bool fullyAppended = AppendCollection(gpSyncTypeRequest, out requestEntries, offset, chunkSize);

            // Assigns rather than adds, so each call leaves only the current chunk on
            // request.import.payableInvoices. For example, with 250 entries, offset 200 and chunk
            // size 100, the array holds 50 items and the method returns true.
            request.import.payableInvoices = requestEntries;
            // Callers can advance their offset by this count to fetch the next chunk.
            copiedCount = requestEntries.Length;

            return fullyAppended;
        }
    }
}
