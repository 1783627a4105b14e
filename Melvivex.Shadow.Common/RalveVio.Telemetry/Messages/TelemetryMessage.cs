/*
 * Defines the main telemetry message, which TelemetryLogger maps every logged message into, plus
 * string constants for the BI and Dev streams.
 */
using System;
using System.Collections.Generic;

namespace RalveVio.Telemetry.Messages
{
    public static class TelemetryStreams
    {
        public const string BI = "BI";
        public const string Dev = "Dev";
    }

    public class TelemetryMessage : BaseTelemetryMessage
    {
        public TelemetryMessage()
        {
            // Each instance gets a new event id and a UTC timestamp at construction, and both are
            // read-only afterwards.
            EventId = Guid.NewGuid();
            Timestamp = DateTime.UtcNow;
        }

        public string Pipeline { get; set; }

        //BI versus Dev
        public string Stream { get; set; }

        public Guid EventId { get; }

        public Dictionary<string, long> Timings { get; set; }

        public object Data { get; set; }

        public DateTime Timestamp { get; }
    }
}
