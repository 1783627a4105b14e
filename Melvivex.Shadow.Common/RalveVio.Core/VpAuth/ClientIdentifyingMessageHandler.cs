/*
 * Sits in an HttpClient handler chain and adds three headers to each request: a User-Agent built
 * from the client info, the consumer key and the device id. It then logs the method and URI at
 * debug level and passes the request to the inner handler.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using RalveVio.Core.Log;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// Tells the server which program, consumer and device a request comes from, and logs the
    /// request.
    /// </summary>
    public class ClientIdentifyingMessageHandler : DelegatingHandler
    {
        public const string ConsumerKeyHeader = "X-Consumer-Key";
        public const string DeviceIdHeader = "X-Device-Id";

        private readonly IClientIdentifyingInfo _clientIdentifyingInfo;
        private readonly string _consumerKey;
        private readonly string _deviceId;
        private readonly ILog _log;

        public ClientIdentifyingMessageHandler(HttpMessageHandler innerHandler, IClientIdentifyingInfo clientIdentifyingInfo, string consumerKey, string deviceId, ILogManager logManager)
            : base(innerHandler)
        {
            _clientIdentifyingInfo = clientIdentifyingInfo;
            _consumerKey = consumerKey;
            _deviceId = deviceId;
            // The logger is named after the runtime type, so a subclass logs under its own name.
            _log = logManager.GetLogger(GetType());
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // TryAddWithoutValidation skips header-format checks and adds to any existing value
            // instead of replacing it. A Name of "Agent" and a Version of "2.1" give "Agent/2.1".
            request.Headers.TryAddWithoutValidation("User-Agent", _clientIdentifyingInfo.Name + "/" + _clientIdentifyingInfo.Version);
            request.Headers.TryAddWithoutValidation(ConsumerKeyHeader, _consumerKey);
            request.Headers.TryAddWithoutValidation(DeviceIdHeader, _deviceId);
            _log.DebugFormat("{0} {1}", request.Method, request.RequestUri);
            return base.SendAsync(request, cancellationToken);
        }
    }
}
