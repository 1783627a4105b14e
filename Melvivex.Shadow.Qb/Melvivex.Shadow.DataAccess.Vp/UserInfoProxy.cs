/*
 * Calls two user endpoints over a shared HttpClient: one returns the user's permissions and the
 * other the authenticated user context. Both URIs are built from a base server setting plus
 * relative paths when the proxy is constructed. Each call blocks on the request and on reading the
 * body, parses the JSON with Newtonsoft, and wraps the result with the status code and reason
 * phrase.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Melvivex.Api;
using Melvivex.Shadow.Core.Bus;
using Melvivex.Shadow.Domain.Vp.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp;
using Melvivex.Shadow.DataAccess.Vp.Properties;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.DataAccess.Vp
{
    public class UserInfoProxy : IUserInfoService
    {
        private readonly HttpClient _webClient;

        /// <summary>
        /// Standard URI resolution applies, so a relative path that starts with a slash replaces
        /// any path already on the base server.
        /// </summary>
        private readonly Uri _getPermissionsUri = new Uri(Settings.Default.BulkServer,
            new Uri(Settings.Default.PermissionsUri, UriKind.Relative));

        private readonly Uri _userInfoUri = new Uri(Settings.Default.BulkServer,
            new Uri(Settings.Default.ContextUri, UriKind.Relative));

        public UserInfoProxy(HttpClient webClient)
        {
            _webClient = webClient;
        }

        public VpResponse<string[]> GetPermissions()
        {
            var httpResponse = _webClient.GetAsync(_getPermissionsUri).Result;

            var content = httpResponse.Content.ReadAsStringAsync().Result;
            var info = new VpResponseInfo
            {
                StatusCode = httpResponse.StatusCode.ToString(),
                StatusDescription = httpResponse.ReasonPhrase
            };

            // A failed status turns the body into an ErrorResponse and throws it along with the
            // status, so a VpResponse is returned only on success.
            if (!httpResponse.IsSuccessStatusCode)
            {
                var errorDetails = JsonConvert.DeserializeObject<ErrorResponse>(content);

                throw new VpApiErrorException(httpResponse.StatusCode,
                    httpResponse.ReasonPhrase,
                    errorDetails);
            }

            var result = JsonConvert.DeserializeObject<string[]>(content);
            return new VpResponse<string[]>(info, result);
        }

        /// <summary>
        /// Sends a POST with no body. The status is not checked here, so the body is parsed
        /// whatever the status, and the status code and reason phrase reach the caller only through
        /// the response info.
        /// </summary>
        public VpResponse<UserAuthenticatedMessage> GetUserInfo()
        {
            var httpResponse = _webClient.PostAsync(_userInfoUri, null).Result;
            var result = JsonConvert.DeserializeObject<UserAuthenticatedMessage>(httpResponse.Content.ReadAsStringAsync().Result);
            return new VpResponse<UserAuthenticatedMessage>(new VpResponseInfo() { StatusCode = httpResponse.StatusCode.ToString(), StatusDescription = httpResponse.ReasonPhrase }, result);
        }
    }
}
