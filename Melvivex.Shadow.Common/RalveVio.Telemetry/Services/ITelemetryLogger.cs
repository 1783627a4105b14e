/*
 * Contract for logging any telemetry message at info or error level.
 */
using RalveVio.Telemetry.Messages;

namespace RalveVio.Telemetry.Services
{
    public interface ITelemetryLogger
    {
        void LogError<T>(T message) where T : BaseTelemetryMessage;

        void LogInfo<T>(T message) where T : BaseTelemetryMessage;
    }
}
