using System;

namespace RalveVio.Core.Telemetry
{
    /// <summary>
    /// Hands out telemetry loggers for a source type.
    /// </summary>
    public interface ITelemetryLogManager
    {
        ITelemetryLogger GetLogger(Type telemetrySourceType);
    }
}
