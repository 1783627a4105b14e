/*
 * Binds the shared response handling of SyncToMelvivexResponseHandlerBase to the GPCustomer entity
 * and the OutQueueCustomer queue. All of the behaviour comes from the base class.
 */
using Melvivex.ContextData;
using Melvivex.Logging;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers
{
    /// <summary>
    /// Records the service's results for the customers sent up from the OutQueueCustomer queue.
    /// </summary>
    public class SyncCustomerResponseHandler : SyncToMelvivexResponseHandlerBase<GPCustomer, OutQueueCustomer>
    {
        /// <summary>
        /// Hands every dependency straight to the base class and adds no state or checks of its
        /// own.
        /// </summary>
        public SyncCustomerResponseHandler(ISyncAgentContext syncAgentContext, ISqlGPRepository sqlGpRepository, ICsvExport csvExport, ITimeProvider timeProvider, IGPConnectionContextData gpConnectionContextData, GpTelemetryPublisher telemetryPublisher, GPSettingsContext gpSettingsContext, IGPSessionFactory gpSessionFactory)
            : base(syncAgentContext, sqlGpRepository, csvExport, timeProvider, gpConnectionContextData, telemetryPublisher, gpSettingsContext, gpSessionFactory)
        {
        }
    }
}
