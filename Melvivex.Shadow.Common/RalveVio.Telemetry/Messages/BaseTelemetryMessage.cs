/*
 * Base shape shared by telemetry messages: session, optional context id, name, and an App record
 * created in the constructor.
 */
using System;

namespace RalveVio.Telemetry.Messages
{
    [Serializable]
    public class BaseTelemetryMessage
    {
        public BaseTelemetryMessage()
        {
            App = new TelemetryApp();
        }

        public TelemetrySession Session { get; set; }

        public Guid? ContextId { get; set; }

        public string Name { get; set; }

        public TelemetryApp App { get; set; }
    }
}
