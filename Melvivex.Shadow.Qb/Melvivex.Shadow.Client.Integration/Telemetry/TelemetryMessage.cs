/*
 * Serializable telemetry payload carrying the session, an optional context identifier and the
 * event name.
 */
using System;

namespace Melvivex.Shadow.Client.Integration.Telemetry
{
    [Serializable]
    public class TelemetryMessage
    {
        public TelemetrySession Session { get; set; }
        public Guid? ContextId { get; set; }
        public string Name { get; set; }
    }
}
