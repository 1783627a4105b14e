using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using DORSANO.Sync.Contracts.Telemetry;
using Newtonsoft.Json;
using Melvivex.Shadow.Core;

namespace Melvivex.Shadow.Logging.TelemetrySending
{
    public class TelemetryService : ITelemetryService
    {
        /// <summary>
        /// Adds telemetry message asynchronously.
        /// </summary>
        /// <param name="context"> The context. </param>
        /// <returns> A Task. </returns>
        /// <exception cref="AggregateException">Thrown when an Aggregate error condition occurs.</exception>
        public Task AddTelemetryMessagesAsync(TransportTelemetryContext context)
        {
            // Runs on a thread-pool task, so any network or serialization exception surfaces only
            // through the returned task, not at the call site.
            return Task.Factory.StartNew(() => { AddMessageWorker(GetTelemetryUri(), context); });
        }

        /// <summary> Adds a message worker. </summary>
        /// <param name="telemetryUri">     URI of the telemetry. </param>
        /// <param name="telemetryContext"> Context for the telemetry. </param>
        /// <returns> The message worker. </returns>
        private static string AddMessageWorker(Uri telemetryUri, TransportTelemetryContext telemetryContext)
        {
            // The body is JSON even though the content type says form-urlencoded; the receiving
            // endpoint must accept that pairing.
            var request = (HttpWebRequest)WebRequest.Create(telemetryUri);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Accept = "application/json;text/plain";

            var postData = JsonConvert.SerializeObject(telemetryContext);

            // ASCII encoding replaces any non-ASCII character in the serialized context with '?',
            // so such text is altered before sending.
            var bytes = Encoding.ASCII.GetBytes(postData);
            // Must be set before GetRequestStream, since the length cannot change once the stream
            // is opened.
            request.ContentLength = bytes.Length;

            using (var stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }

            // A non-success status code throws WebException here rather than returning a response.
            var httpWebResponse = (HttpWebResponse)request.GetResponse();

            var cmdResult = string.Empty;

            using (var streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
            {
                cmdResult = streamReader.ReadToEnd();
            }
            return cmdResult;
        }

        /// <summary> Gets the telemetry URI. </summary>
        /// <returns> The telemetry URI. </returns>
        private static Uri GetTelemetryUri()
        {
            // SyncServer must parse as a URI or host for UriBuilder; the path setting replaces any
            // path it holds.
            var syncServerDns = Settings.Default.SyncServer;
            var uriBuilder = new UriBuilder(syncServerDns)
            {
                Path = Settings.Default.LegacyTelemetryUri
            };

            return uriBuilder.Uri;
        }
    }
}
