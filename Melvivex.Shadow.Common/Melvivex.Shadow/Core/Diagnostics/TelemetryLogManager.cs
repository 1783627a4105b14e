using System;
using RalveVio.Core;
using RalveVio.Core.Telemetry;

namespace Melvivex.Shadow.Core.Diagnostics
{
    /// <summary>
    /// Provides an implementation of a Telemetry Log Manager.
    /// </summary>
    public class TelemetryLogManager : ITelemetryLogManager
    {
        #region ITelemetryLogManager members

        /// <summary>
        /// Gets a telemetry logger.
        /// </summary>
        /// <param name="telemetrySourceType">Type of the telemetry source.</param>
        /// <returns><see cref="ITelemetryLogger"/></returns>
        public ITelemetryLogger GetLogger(Type telemetrySourceType)
        {
            // The source type is ignored; every caller gets a logger writing to the main log.
            return new TelemetryLogger();
        }
        #endregion
    }
}
