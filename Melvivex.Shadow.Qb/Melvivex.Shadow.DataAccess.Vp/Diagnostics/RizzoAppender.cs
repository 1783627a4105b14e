/*
 * A log4net appender that sends each logging event's rendered message as the body of an HTTP POST
 * to a telemetry endpoint. The constructor builds that endpoint once from two settings. Append
 * then opens a new request for every event, writes the message and closes the response. Web
 * failures are dropped after any error response is closed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Text;
using log4net.Appender;
using Melvivex.Shadow.DataAccess.Vp.Properties;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Diagnostics
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Appender")]
    public class RizzoAppender :AppenderSkeleton
    {
        private readonly Uri _telemetryUri;

        public RizzoAppender()
        {
            // UriBuilder keeps the scheme, host and port of BulkServer and replaces its path with
            // the RizzoTelemetryUri setting.
            var telemetryUriBuilder = new UriBuilder(Properties.Settings.Default.BulkServer)
                                      {
                                          Path = Properties.Settings.Default.RizzoTelemetryUri
                                      };
            _telemetryUri = telemetryUriBuilder.Uri;
        }

        protected override void Append(log4net.Core.LoggingEvent loggingEvent)
        {
            loggingEvent.RequireNotNull("loggingEvent");
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(_telemetryUri);
                request.Method = "POST";
                request.Headers.Add("X-VP-Source", "SyncAgent");
                request.ContentType = "application/json";
                request.Accept = "application/json;text/plain";
                // ASCII encoding turns any non-ASCII character into '?'.
                byte[] data = Encoding.ASCII.GetBytes(loggingEvent.RenderedMessage);
                // ContentLength is set before GetRequestStream so the declared length equals the
                // bytes written.
                request.ContentLength = data.Length;
                using (Stream syncedData = request.GetRequestStream())
                {
                    syncedData.Write(data, 0, data.Length);
                }
                // Closing the response releases the connection; only WebException is swallowed, so
                // other exceptions reach log4net.
                request.GetResponse().Close();
            }
            catch (WebException ex)
            {
                // An HTTP error status carries a Response that must be closed to free the
                // connection, while a failure such as a timeout has none.
                if (ex.Response != null)
                {
                    ex.Response.Close();
                }
            }
        }
    }
}
