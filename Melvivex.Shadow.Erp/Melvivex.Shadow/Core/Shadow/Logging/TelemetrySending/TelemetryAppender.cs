namespace Melvivex.Shadow.Core.Shadow.Logging.TelemetrySending
{
    using System.Threading.Tasks;

    using log4net.Appender;
    using log4net.Core;

    using RalveVio.Core.CodeContracts;
    using RalveVio.Telemetry.Services;

    /// <summary>
    /// This is the appender to post JSON telemetry messages to
    /// </summary>
    public class TelemetryAppender : AppenderSkeleton
    {

        /// <summary>
        /// Telemetry sender
        /// </summary>
        private readonly RalveVio.Telemetry.Services.ITelemetrySender _telemetrySender;

        /// <summary>
        /// log4net builds appenders through reflection and needs this parameterless constructor, so
        /// the endpoint and content type come from settings, not from injection.
        /// </summary>
        public TelemetryAppender()
        {
            //needed for log4net reflection
            _telemetrySender = new RalveVio.Telemetry.Services.TelemetrySender(
                TelemetryUriFactory.MakeUri(),
                Settings.Default.TelemetryContentType);
        }

        /// <summary>This method is called by the <see cref="M:log4net.Appender.AppenderSkeleton.DoAppend(log4net.Core.LoggingEvent)" /> method.
        /// </summary>
        /// <param name="loggingEvent">The event to log. Cannot be <see langword="null" />.</param>
        /// <remarks>
        /// This was copied from ElasticSearchAppender (and removed bulks because our messages for now are posted as they are occuring.
        /// </remarks>
        protected override void Append(LoggingEvent loggingEvent)
        {
            // The null check runs on the logging thread, so a null event throws there instead of
            // inside the background task.
            loggingEvent.RequireNotNull("loggingEvent");
             // Posting runs on a background task so logging never waits on the network; the task
             // is not awaited, so send failures do not reach the caller.
             Task.Factory.StartNew(() =>
              {
                  _telemetrySender.AddTelemetryMessage(loggingEvent.RenderedMessage);
              });
        }
    }
}
