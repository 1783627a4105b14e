/*
 * Sends receivable invoices in the ToMelvivex direction, mapping GPReceivable to
 * requestImportReceivableInvoice with the inherited out-queue query and mapper. It replaces the
 * base's always-on IsEnabled with the SyncAR filter setting, which is read on each access.
 * AppendToRequest writes one chunk to the request and reports how many entries went in and whether
 * the end was reached.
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
    public class SyncReceivableRequestGenerator : SyncToMelvivexRequestGeneratorBase<GPReceivable, requestImportReceivableInvoice>
    {
        public SyncReceivableRequestGenerator(IMapper<GPReceivable, requestImportReceivableInvoice> mapper,
                                              ISyncAgentContext syncAgentContext,
                                              ISqlGPRepository sqlGpRepository,
                                              IGPConnectionContextData gpConnectionContextData,
                                              GPSettingsContext gpSettingsContext)
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, mapper, gpSettingsContext)
        {
        }

        #region ISyncRequestGenerator Member

        /// <summary>
        /// Gated by the SyncAR filter setting, the same one customers use. First throws if no
        /// such setting row exists.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                var feature = SqlGpRepository.QuerySyncFilterSetting().First(x => x.SettingType == FilterSettingType.SyncAR);
                return feature.SettingValue;
            }
        }

        #endregion

        /// <summary>
        /// The caller loops, feeding back offset plus copiedCount, until this returns true.
        /// </summary>
        public override bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount)
        {
            request.RequireNotNull("request");

            requestImportReceivableInvoice[] requestEntries;
            // For example, with 10 entries, offset 0 and chunk size 4, four entries are copied and
            // the result is false. With offset 8, two are copied and the result is true.
            bool fullyAppended = AppendCollection(gpSyncTypeRequest, out requestEntries, offset, chunkSize);

            // Overwrites receivableInvoices with the current chunk, so earlier chunks are not kept
            // on this request.
            request.import.receivableInvoices = requestEntries;
            copiedCount = requestEntries.Length;

            return fullyAppended;
        }
    }
}
