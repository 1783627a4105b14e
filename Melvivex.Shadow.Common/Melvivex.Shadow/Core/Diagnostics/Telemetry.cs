using System;
using System.Diagnostics.CodeAnalysis;
using RalveVio.Core.CodeContracts;

// ReSharper disable CheckNamespace
namespace Melvivex.Shadow.Core.Diagnostics
    // ReSharper restore CheckNamespace
{
    /// <summary>
    /// Sends telemetry messages for analytics.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public static class Telemetry
    {
        #region Logging methods
        /// <summary>
        /// Logs an event.
        /// </summary>
        /// <param name="eventName">The event name.</param>
        public static void Info(string eventName)
        {
            // An empty payload is left out of both the log line and the telemetry payload.
            Info(eventName, string.Empty);
        }

        /// <summary>
        /// Logs an event.
        /// </summary>
        /// <param name="eventName">The event name.</param>
        /// <param name="payload">The payload.</param>
        public static void Info(string eventName, string payload)
        {
            // Events without a feature are recorded under the feature "Tick".
            Info(eventName, payload, "Tick");
        }

        /// <summary>
        /// Logs an event.
        /// </summary>
        /// <param name="eventName">The event name.</param>
        /// <param name="payload">The payload.</param>
        /// <param name="feature">The feature.</param>
        public static void Info(string eventName, string payload, string feature)
        {
            eventName.RequireNotNull("eventName");
            // Nothing is recorded unless the underlying log's Info level is enabled.
            SyncLogger.TelemetryInfo(eventName, payload, feature);
        }

        /// <summary>
        /// Logs an error.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public static void Error(Exception exception)
        {
            exception.RequireNotNull("exception");
            // ToString keeps the stack trace and inner exceptions in the message.
            Error(exception.ToString());
        }

        /// <summary>
        /// Logs an error.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void Error(string message)
        {
            SyncLogger.TelemetryError(message);
        }
        #endregion
    }
}
