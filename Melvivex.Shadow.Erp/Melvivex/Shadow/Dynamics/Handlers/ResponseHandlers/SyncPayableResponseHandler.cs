using Melvivex.ContextData;
using Melvivex.Logging;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers
{
    /// <summary>
    /// Records the service's results for the open payables sent up from the OutQueueOpenPayable queue.
    /// </summary>
    public class SyncPayableResponseHandler : SyncToMelvivexResponseHandlerBase<GPPayable, OutQueueOpenPayable>
    {
        public SyncPayableResponseHandler(ISyncAgentContext syncAgentContext, ISqlGPRepository sqlGpRepository, ICsvExport csvExport, ITimeProvider timeProvider, IGPConnectionContextData gpConnectionContextData, GpTelemetryPublisher telemetryPublisher, GPSettingsContext gpSettingsContext, IGPSessionFactory gpSessionFactory)
            : base(syncAgentContext, sqlGpRepository, csvExport, timeProvider, gpConnectionContextData, telemetryPublisher, gpSettingsContext, gpSessionFactory)
        {
        }

        /// <summary>
        /// A payable goes up with its document type in front of its voucher number (PayableSource's VoucherRefId);
        /// its queue row holds the voucher number alone.
        /// </summary>
        protected override void PreprocessResponseRecord(responseRecordsRecord record)
        {
            record.refId = record.refId?.Substring(1);
        }
    }
}
