/*
 * Contract for sending one serialized telemetry message and returning the reply text.
 */
namespace RalveVio.Telemetry.Services
{
    public interface ITelemetrySender
    {
        string AddTelemetryMessage(string serializedMessage);
    }
}
