/*
 * Error and info telemetry keyed by sender: the generic overloads name the sender as TSender, and
 * one info overload takes a Type instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Melvivex.Shadow.Logging
{
    public interface ISyncLogger
    {
        void TelemetryError<TSender>(Exception exception);
        void TelemetryError<TSender>(string message);

        /// <summary>
        /// Optional arguments default to an empty payload, the feature Tick and null data; C#
        /// compiles these defaults into each call site.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "sync logger is only used internally")]
        void TelemetryInfo<TSender>(string eventName, string payload = "", string feature = "Tick",
            Dictionary<string, object> data = null);

        void TelemetryInfo(Type senderType, string eventName, string payload = "", string feature = "Tick",
            Dictionary<string, object> data = null);
    }
}
