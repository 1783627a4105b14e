/*
 * Static holder for the current telemetry context id and session. WorkflowManager sets both on
 * each workflow start and reads them when building telemetry messages. Being static, one pair is
 * shared across the whole process, with no locking of its own.
 */
using System;
using Melvivex.Shadow.Client.Integration.Telemetry;

namespace Melvivex.Shadow.Client.Integration.Workflow
{
    /// <summary>
    /// Provides access to the telemetry context id and session
    /// </summary>
    public static class TelemetryContextProvider
    {
        static TelemetrySession _telemetrySession;
        static Guid _contextId;

        public static Guid ContextId {
            get
            {
                return _contextId;
            }
            set
            {
                _contextId = value;
            }
        }

        public static TelemetrySession TelemetrySession
        {
            get { return _telemetrySession; }
            set { _telemetrySession = value; }
        }
    }
}
