/*
 * A log4net appender that forwards each logging event to the telemetry service. The event's
 * rendered message must be JSON for a TransportTelemetryContext, which is deserialized and handed
 * to the service.
 */
using log4net.Appender;
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

using log4net.Core;

using Melvivex.Shadow.Core.Diagnostics;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Diagnostics
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Appender",
         Justification = "The spelling is correct")]
    public class TelemetryAppender : AppenderSkeleton
    {
        private readonly ITelemetryService _telemetryService;

        public TelemetryAppender()
        {
            _telemetryService = TelemetryService.Instance;
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            loggingEvent.RequireNotNull("loggingEvent");
            var telemetryContext = JsonConvert.DeserializeObject<DORSANO.Sync.Contracts.Telemetry.TransportTelemetryContext>(loggingEvent.RenderedMessage);
            // The returned task is not awaited, so Append returns without waiting for the send to
            // finish.
            _telemetryService.AddTelemetryMessagesAsync(telemetryContext);
        }
    }
}
