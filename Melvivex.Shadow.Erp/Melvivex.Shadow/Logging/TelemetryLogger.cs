/*
 * Adapts the sync logger to the telemetry logger interface. The manager creates a fresh
 * TelemetryLogger on each GetLogger call, binding the requested source type to the one ISyncLogger
 * it was given.
 */
namespace Melvivex.Shadow.Logging
{
    using System;
    using System.Collections.Generic;
    using RalveVio.Core.Telemetry;

    public class TelemetryLogManager : ITelemetryLogManager
    {
        private readonly ISyncLogger _syncLogger;

        public TelemetryLogManager(ISyncLogger syncLogger)
        {
            this._syncLogger = syncLogger;
        }

        public ITelemetryLogger GetLogger(Type telemetrySourceType)
        {
            return new TelemetryLogger(telemetrySourceType, this._syncLogger);
        }
    }

    public class TelemetryLogger : ITelemetryLogger
    {
        private readonly Type _telemetrySourceType;
        private readonly ISyncLogger _syncLogger;

        public TelemetryLogger(Type telemetrySourceType, ISyncLogger syncLogger)
        {
            this._telemetrySourceType = telemetrySourceType;
            this._syncLogger = syncLogger;
        }

        public void Info(string message)
        {
            // Forwards the message as telemetry info with an empty second text, the fixed "Tick"
            // label and no property dictionary; the null is cast so it binds as a Dictionary
            // argument.
            this._syncLogger.TelemetryInfo(this._telemetrySourceType, message, string.Empty, "Tick", (Dictionary<string, object>)null);
        }
    }
}
