/*
 * Posts a telemetry context as JSON to an endpoint on the sync server, on a thread-pool worker.
 * The endpoint URI is built once per instance from the SyncServer setting, with its path replaced
 * by the configured telemetry path. The static Instance holds a shared service that can be
 * swapped.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

using DORSANO.Sync.Contracts.Telemetry;

using Newtonsoft.Json;

using Melvivex.Shadow.Core.Diagnostics;
using Melvivex.Shadow.DataAccess.Vp.Properties;

using CommonSettings = Melvivex.Shadow.Domain.Vp.Properties.CommonSettings;

namespace Melvivex.Shadow.DataAccess.Vp.Diagnostics
{
    public class TelemetryService : ITelemetryService
    {
        /// <summary>
        /// This is created during type initialization, so a setting that cannot form a URI fails on
        /// first use of the class.
        /// </summary>
        private static readonly ITelemetryService _default = new TelemetryService();
        /// <summary>
        /// Instance can be replaced, for example in tests; assigning null restores the default
        /// service.
        /// </summary>
        private static ITelemetryService _current = _default;
        private readonly Uri _telemetryUri;

        public TelemetryService()
        {
            // UriBuilder keeps the server's scheme, host and port and swaps in the configured
            // path.
            var telemetryUriBuilder = new UriBuilder(CommonSettings.Default.SyncServer)
            {
                Path = Properties.Settings.Default.TelemetryUri
            };
            _telemetryUri = telemetryUriBuilder.Uri;
        }

        public static ITelemetryService Instance
        {
            get { return _current; }

            set { _current = value ?? _default; }
        }

        public Task AddTelemetryMessagesAsync(TransportTelemetryContext context)
        {
            // Runs on the thread pool; WebException is swallowed inside the worker, so the task
            // faults only on other errors.
            return Task.Factory.StartNew(() => { AddMessageWorker(context); });
        }

        private void AddMessageWorker(TransportTelemetryContext telemetryContext)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(_telemetryUri);
                request.Method = "POST";
                // The body is JSON even though the declared content type is form-urlencoded.
                request.ContentType = "application/x-www-form-urlencoded";
                request.Accept = "application/json;text/plain";
                var serializedTelemetryContext = JsonConvert.SerializeObject(telemetryContext);
                // ContentLength comes from the encoded bytes, and ASCII turns any non-ASCII
                // character in the JSON into '?'.
                byte[] data = Encoding.ASCII.GetBytes(serializedTelemetryContext);
                request.ContentLength = data.Length;
                using (Stream syncedData = request.GetRequestStream())
                {
                    syncedData.Write(data, 0, data.Length);
                }
                // Blocks until the server replies; a non-success status arrives as a WebException
                // instead.
                request.GetResponse().Close();
            }
            catch (WebException ex)
            {
                // Response is null when no reply arrived at all, such as on a timeout or a failed
                // connection.
                if (ex.Response != null)
                {
                    ex.Response.Close();
                }
            }
        }
    }
}
