/*
 * Builds a TimestampTelemetryMessage from a work type description and a work name.
 */
using RalveVio.Telemetry.Messages;

namespace Melvivex.Shadow.Core.Shadow.Logging.Factories
{
    public interface ITimestampTelemetryFactory
    {
        TimestampTelemetryMessage Make(string workTypeDescription, string workName);
    }
}
