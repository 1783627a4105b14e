/*
 * Telemetry message for timed units of work. It adds a work name, type, sequence number, and a
 * client-side timestamp and duration. These are separate from the inherited Timestamp, which is
 * set at construction.
 */
using System;

namespace RalveVio.Telemetry.Messages
{
    public class TimestampTelemetryMessage : TelemetryMessage
    {
        public TimestampTelemetryMessage()
        {
        }

        public string WorkName { get; set; }

        public string Message { get; set; }

        public int SequenceId { get; set; }

        public string WorkTypeDescription { get; set; }

        public string WorkType { get; set; }

        //Client side Timestamp
        public DateTime TimestampTime { get; set; }
        //Client side Time Duration
        public long DurationMilliseconds { get; set; }
    }
}
