using Melvivex.ContextData;
using Melvivex.Logging;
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
    }
}
