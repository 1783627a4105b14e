/*
 * A telemetry message that carries a caught exception of type T, fixed at construction, plus
 * optional context set afterwards: the log steps leading up to it, a sync direction that may stay
 * null, and an error code and message.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Integration.Bus
{
    /// <summary>
    /// Sends exception and other info to telemetry.
    /// </summary>
    /// <typeparam name="T">Exception Type</typeparam>
    public class ErrorTelemetryMessage<T> : TelemetryMessage where T : Exception
    {
        public ErrorTelemetryMessage(T exception)
        {
            Exception = exception;
        }

        public T Exception { get; set; }

        public IEnumerable<string> LogSteps { get; set; }

        public TelemetrySyncDirection? Direction { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
    }
}
