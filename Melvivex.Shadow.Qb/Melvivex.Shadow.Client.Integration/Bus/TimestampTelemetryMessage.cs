/*
 * A plain property bag for one timed unit of work: its name, message and kind (as an enum and as
 * text), a sequence number, the moment recorded and its length in whole milliseconds.
 */
using System;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Integration.Bus
{
    /// <summary>
    /// Sends a timed unit of work to telemetry.
    /// </summary>
    public class TimestampTelemetryMessage : TelemetryMessage
    {
        public string WorkName { get; set; }
        public string Message { get; set; }
        public int SequenceId { get; set; }
        public string WorkTypeDescription { get; set; }
        public WorkTypeEnum WorkType { get; set; }
        public DateTime Timestamp { get; set; }
        public long DurationMilliseconds { get; set; }
    }
}
