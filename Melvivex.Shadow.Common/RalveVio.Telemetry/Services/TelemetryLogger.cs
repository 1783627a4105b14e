/*
 * Writes telemetry messages to a log4net logger as JSON. Each message is mapped with AutoMapper
 * into a TelemetryMessage and wrapped in an envelope naming its level. The envelope is then
 * serialized with Json.NET and passed to Info or Error.
 */
using AutoMapper;
using log4net;
using Newtonsoft.Json;
using RalveVio.Telemetry.Messages;

namespace RalveVio.Telemetry.Services
{
    public class TelemetryLogger : ITelemetryLogger
    {
        private readonly ILog _telemetryLogger;

        public TelemetryLogger(ILog telemetryLogger)
        {
            // The mapping setup must be done before any Mapper.Map call below, and it runs again
            // on every construction.
            AutoMapperConfiguration.Configure();
            _telemetryLogger = telemetryLogger;
        }

        public void LogInfo<T>(T message) where T : BaseTelemetryMessage
        {
            _telemetryLogger.Info(
                JsonConvert.SerializeObject(
                    new TelemetryEnvelope {LogLevel = "Info", Body = Mapper.Map<TelemetryMessage>(message)}));
        }

        public void LogError<T>(T message) where T : BaseTelemetryMessage
        {
            _telemetryLogger.Error(
                JsonConvert.SerializeObject(
                    new TelemetryEnvelope {LogLevel = "Error", Body = Mapper.Map<TelemetryMessage>(message)}));
        }
    }
}
