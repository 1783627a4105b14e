/*
 * Wrapper that pairs a log level string with the message body to be serialized.
 */
namespace RalveVio.Telemetry.Messages
{
    public class TelemetryEnvelope
    {
        public object Body { get; set; }
        public string LogLevel { get; set; }
    }
}
