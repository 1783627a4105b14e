/*
 * Telemetry message carrying an exception of type T. The constructor sets only Exception; the
 * caller fills in the name, log steps, direction, code and text.
 */
using System;
using System.Collections.Generic;

namespace RalveVio.Telemetry.Messages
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

        public string ErrorName { get; set; }

        public IEnumerable<string> LogSteps { get; set; }

        public string Direction { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
    }
}
