/*
 * Pairs a telemetry payload of any type with a log level.
 */
namespace Melvivex.Shadow.Service.Telemetry {
    public class TelemetryEnvelope {
        public object Body { get; set; }

        public string LogLevel { get; set; }
    }
}
