/*
 * Times a block from construction to disposal and hands the elapsed milliseconds to a callback,
 * suited to a using statement.
 */
using System;
using System.Diagnostics;

namespace Melvivex.Shadow.Core.Shadow.Logging
{
    public sealed class TelemetryEventTimer : IDisposable
    {
        private readonly Action<long> _publishTelemetry;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        private bool _disposed = false;

        public TelemetryEventTimer(Action<long> publishTelemetry)
        {
            _publishTelemetry = publishTelemetry;
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            var elapsedMs = _stopwatch.ElapsedMilliseconds;

            // A block that takes under one millisecond publishes nothing, and a second Dispose
            // publishes nothing.
            if(elapsedMs > 0)
                _publishTelemetry(elapsedMs);

            _disposed = true;
        }
    }
}
