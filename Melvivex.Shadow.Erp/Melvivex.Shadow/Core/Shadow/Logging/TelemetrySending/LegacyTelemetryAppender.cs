namespace Melvivex.Shadow.Core.Shadow.Logging.TelemetrySending
{
    using System.Threading.Tasks;

    using log4net.Appender;
    using log4net.Core;

    using RalveVio.Core.CodeContracts;
    using RalveVio.Telemetry.Services;

    /// <summary>
    /// This is the appender to post JSON telemetry messages to Sync server
    /// </summary>
    public class LegacyTelemetryAppender : AppenderSkeleton
    {
        /// <summary>
        /// Telemetry sender
        /// </summary>
        private readonly RalveVio.Telemetry.Services.ITelemetrySender _telemetrySender;

        /// <summary>
        /// Parameterless for log4net reflection; uses the legacy endpoint and its own content type
        /// setting.
        /// </summary>
        public LegacyTelemetryAppender()
        {
            _telemetrySender = new RalveVio.Telemetry.Services.TelemetrySender(TelemetryUriFactory.MakeLegacyUri(), Settings.Default.LegacyTelemetryContentType);
        }

        /// <summary>This method is called by the <see cref="M:log4net.Appender.AppenderSkeleton.DoAppend(log4net.Core.LoggingEvent)" /> method.
        /// </summary>
        /// <param name="loggingEvent">The event to log. Cannot be <see langword="null" />.</param>
        /// <remarks>
        /// This was copied from ElasticSearchAppender (and removed bulks because our messages for now are posted as they are occuring.
        /// </remarks>
        protected override void Append(LoggingEvent loggingEvent)
        {
            // Checked before the task starts so a null event fails on the caller's thread.
            loggingEvent.RequireNotNull("loggingEvent");
           
            // Fire-and-forget like TelemetryAppender: the post is not awaited and its failures do
            // not reach the logger.
            Task.Factory.StartNew(() =>
              {
                  _telemetrySender.AddTelemetryMessage(loggingEvent.RenderedMessage);
              });
        }
    }
}
