/*
 * Builds the two telemetry endpoint URIs by combining a server address from the application
 * settings with a path from the settings.
 */
namespace Melvivex.Shadow.Core.Shadow.Logging.TelemetrySending
{
    using System;

    public static class TelemetryUriFactory
    {
        #region Public Methods

        /// <summary>
        ///     Creates telemetry endpoint <see cref="Uri" />.
        /// </summary>
        /// <returns>A new telemetry <see cref="Uri" />.</returns>
        public static Uri MakeUri()
        {
            // UriBuilder keeps the scheme, host and port of the server setting and replaces any
            // path it has with the telemetry path.
            return new UriBuilder(Settings.Default.WebApiServer)
                       {
                           Path = Settings.Default.TelemetryUri
                       }.Uri;
        }

        public static Uri MakeLegacyUri()
        {
            // This uses the separate SyncServer and legacy path settings.
            return new UriBuilder(Settings.Default.SyncServer)
                       {
                           Path = Settings.Default.LegacyTelemetryUri
                       }.Uri;
        }
        #endregion
    }
}
