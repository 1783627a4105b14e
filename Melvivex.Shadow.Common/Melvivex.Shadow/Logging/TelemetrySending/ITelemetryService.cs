/*
 * Declares one awaitable method taking a TransportTelemetryContext; unlike ITelemetrySender's
 * methods, it returns a Task.
 */
using System.Threading.Tasks;
using DORSANO.Sync.Contracts.Telemetry;
using RalveVio.Telemetry.Messages;

namespace Melvivex.Shadow.Logging.TelemetrySending
{
    public interface ITelemetryService
    {
        Task AddTelemetryMessagesAsync(TransportTelemetryContext context);
    }
}
