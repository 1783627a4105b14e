using RalveVio.Core.Telemetry;

namespace Melvivex.Shadow.Core.Diagnostics
{
    /// <summary>
    /// Provides access to a telemetry log.
    /// </summary>
    public class TelemetryLogger : ITelemetryLogger
    {
        #region ITelemetryLogger members

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Info(string message)
        {
            // Goes through the Info string overload, so it is dropped when Info is disabled.
            SyncLogger.Info(message);
        }
        #endregion
    }
}
