/*
 * Carries one telemetry event: session, app description, routing fields, named timings and a
 * dynamic Data payload.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace Melvivex.Shadow.Service.Telemetry {
    [Serializable]
    public class TelemetryMessage {
        /// <summary>
        /// Each instance gets a new EventId and its UTC creation time, and both can be set only
        /// inside the class.
        /// </summary>
        public TelemetryMessage() {
            Session = new TelemetrySession();
            App = new TelemetryApp();
            EventId = Guid.NewGuid();
            Timestamp = DateTime.UtcNow;
        }

        public TelemetrySession Session { get; set; }

        public Guid? ContextId { get; set; }

        public string Pipeline { get; set; }

        public string Stream { get; set; }

        public Guid EventId { get; private set; }

        public TelemetryApp App { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        public Dictionary<string, long> Timings { get; set; }

        public ExpandoObject Data { get; set; }

        public DateTime Timestamp { get; private set; }
    }
}
