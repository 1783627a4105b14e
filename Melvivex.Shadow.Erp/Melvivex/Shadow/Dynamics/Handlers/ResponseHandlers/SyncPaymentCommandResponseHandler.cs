/*
 * Binds the shared response handling of SyncToMelvivexResponseHandlerBase to the GPPaymentCommand
 * entity and the OutQueuePaymentCommand queue. All of the behaviour comes from the base class.
 */
using Melvivex.ContextData;
using Melvivex.Logging;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers
{
    /// <summary>
    /// Records the service's results for the payment commands sent up from the OutQueuePaymentCommand queue.
    /// </summary>
    public class SyncPaymentCommandResponseHandler : SyncToMelvivexResponseHandlerBase<GPPaymentCommand, OutQueuePaymentCommand>
    {
        /// <summary>
        /// Hands every dependency straight to the base class and adds no state or checks of its
        /// own.
        /// </summary>
        public SyncPaymentCommandResponseHandler(ISyncAgentContext syncAgentContext, ISqlGPRepository sqlGpRepository, ICsvExport csvExport, ITimeProvider timeProvider, IGPConnectionContextData gpConnectionContextData, GpTelemetryPublisher telemetryPublisher, GPSettingsContext gpSettingsContext, IGPSessionFactory gpSessionFactory)
            : base(syncAgentContext, sqlGpRepository, csvExport, timeProvider, gpConnectionContextData, telemetryPublisher, gpSettingsContext, gpSessionFactory)
        {
        }
    }
}
