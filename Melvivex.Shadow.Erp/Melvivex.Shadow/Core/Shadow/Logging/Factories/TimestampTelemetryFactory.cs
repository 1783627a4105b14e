/*
 * Makes numbered timestamp telemetry messages. A per-instance counter gives sequence ids 0, 1, 2
 * and so on. A stopwatch, started at construction and restarted after each Make, gives the time
 * since the previous message.
 */
using System.Diagnostics;
using RalveVio.Telemetry.Messages;
using System;

namespace Melvivex.Shadow.Core.Shadow.Logging.Factories
{
    public class TimestampTelemetryFactory : ITimestampTelemetryFactory
    {
        private int _timestampSequence;

        private Stopwatch _stopwatch;

        public TimestampTelemetryFactory()
        {
            _timestampSequence = 0;

            RestartStopWatch();
        }

        public TimestampTelemetryMessage Make(string workTypeDescription, string workName)
        {
            var message = new TimestampTelemetryMessage
            {
                TimestampTime = DateTime.Now,
                WorkName = workName,
                WorkTypeDescription = workTypeDescription
            };

            // Post-increment makes the first message 0. If Make is called 150 ms after
            // construction and again 40 ms later, the messages are numbered 0 and 1, with
            // durations of 150 and 40 ms.
            message.SequenceId = _timestampSequence++;
            message.DurationMilliseconds = _stopwatch.ElapsedMilliseconds;
            message.Name = "Timestamp";
            RestartStopWatch();
            return message;
        }

        private void RestartStopWatch() => _stopwatch = Stopwatch.StartNew();
    }
}
