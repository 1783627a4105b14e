/*
 * Adds an OAuth Authorization header to every request passing through the handler chain. The
 * header carries the consumer key, the device id, the session token and, when one is given, the
 * refresh token. CreateOAuthHeader builds the header text, and other code can call it too.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Melvivex.OAuth;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// Authenticates a request with the session token, in an OAuth authorization header.
    /// </summary>
    public class VpAuthMessageHandler : DelegatingHandler
    {
        /// <summary>
        /// Parameter name under which the refresh token travels in the header.
        /// </summary>
        public const string RefreshTokenName = "oauth_refresh_token";

        private readonly string _token;
        private readonly string _refreshToken;
        private readonly string _consumerKey;
        private readonly string _deviceId;

        public VpAuthMessageHandler(HttpMessageHandler innerHandler, string token, string refreshToken, string consumerKey, string deviceId)
            : base(innerHandler)
        {
            _token = token;
            _refreshToken = refreshToken;
            _consumerKey = consumerKey;
            _deviceId = deviceId;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Values may be null; CreateOAuthHeader leaves those out instead of writing empty
            // pairs.
            var parameters = new Dictionary<string, string>
            {
                { "oauth_consumer_key", _consumerKey },
                { "oauth_device_id", _deviceId },
                { "oauth_token", _token }
            };
            if (_refreshToken != null)
                parameters.Add(RefreshTokenName, _refreshToken);
            // Assigning replaces any Authorization header the request already had.
            request.Headers.Authorization = CreateOAuthHeader(parameters);
            return base.SendAsync(request, cancellationToken);
        }

        /// <summary>
        /// Writes the parameters as an OAuth header: name="value" pairs, percent-encoded and
        /// joined by commas; parameters without a value are left out.
        /// </summary>
        public static AuthenticationHeaderValue CreateOAuthHeader(IEnumerable<KeyValuePair<string, string>> parameters)
        {
            // Pairs appear in the order the sequence yields them. Keys oauth_consumer_key = "ck"
            // and oauth_token = "t1" give OAuth oauth_consumer_key="ck", oauth_token="t1". An
            // empty or all-null sequence gives an empty parameter string.
            return new AuthenticationHeaderValue("OAuth", string.Join(", ",
                parameters.Where(p => p.Value != null)
                    .Select(p => OAuthUtility.UrlEncode(p.Key) + "=\"" + OAuthUtility.UrlEncode(p.Value) + "\"")));
        }
    }
}
