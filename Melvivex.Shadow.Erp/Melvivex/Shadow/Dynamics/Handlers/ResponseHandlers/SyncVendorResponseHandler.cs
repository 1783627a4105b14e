/*
 * Binds the shared response handling of SyncToMelvivexResponseHandlerBase to the GPVendor entity
 * and the OutQueueVendor queue. All of the behaviour comes from the base class.
 */
using Melvivex.ContextData;
using Melvivex.Logging;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers
{
    /// <summary>
    /// Records the service's results for the vendors sent up from the OutQueueVendor queue.
    /// </summary>
    public class SyncVendorResponseHandler : SyncToMelvivexResponseHandlerBase<GPVendor, OutQueueVendor>
    {
        /// <summary>
        /// Hands every dependency straight to the base class and adds no state or checks of its
        /// own.
        /// </summary>
        public SyncVendorResponseHandler(ISyncAgentContext syncAgentContext, ISqlGPRepository sqlGpRepository, ICsvExport csvExport, ITimeProvider timeProvider, IGPConnectionContextData gpConnectionContextData, GpTelemetryPublisher telemetryPublisher, GPSettingsContext gpSettingsContext, IGPSessionFactory gpSessionFactory)
            : base(syncAgentContext, sqlGpRepository, csvExport, timeProvider, gpConnectionContextData, telemetryPublisher, gpSettingsContext, gpSessionFactory)
        {
        }
    }
}
