/*
 * Logs info or error messages of any BaseTelemetryMessage subtype; both methods return void, so
 * callers get no Task to await.
 */
using RalveVio.Telemetry.Messages;

namespace Melvivex.Shadow.Core.Shadow.Logging.TelemetrySending
{
    public interface ITelemetrySender
    {
        void LogInfoAsync<T>(T message) where T : BaseTelemetryMessage;

        void LogErrorAsync<T>(T message) where T : BaseTelemetryMessage;
    }
}
