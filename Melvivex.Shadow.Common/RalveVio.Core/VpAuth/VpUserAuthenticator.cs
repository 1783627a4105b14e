/*
 * Drives a step-by-step sign-in against a session server over HttpClient and keeps the session and
 * refresh tokens it returns. ObtainSessionToken posts credentials to create a session. The
 * follow-up steps (security questions, two-factor code, kicking another session, terms acceptance,
 * refresh, sign-out) all send the stored session token, so they only work after an earlier
 * successful response has set it. Every session response passes through HandleResponseCore, which
 * builds a UserAuthenticationResult from the status and body and, on success, overwrites each
 * stored token only when the response carries a non-null value. Because the tokens are mutable
 * instance state, calls on one instance build on each other in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using log4net;
using Newtonsoft.Json;
using Melvivex.Api;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace RalveVio.Core.VpAuth
{
    public class VpUserAuthenticator : IVpUserAuthenticator
    {
        private readonly Uri _acceptTermsAndConditionsUrl;
        private readonly IClientIdentifyingInfo _clientIdentifyingInfo;
        /// <summary>
        /// All four endpoint URIs are built once in the constructor. Each relative path starts with
        /// a slash, so it replaces any path already on serverUri: a base whose path is /api/ still
        /// gives /sessions, not /api/sessions.
        /// </summary>
        private readonly Uri _createSessionUrl;
        private readonly List<IUserAuthResponseHandler> _handlers;
        private readonly Uri _patchSessionUrl;
        private readonly Uri _refreshSessionUrl;
        private readonly IRequestSigningStrategy _requestSigningStrategy;

        private readonly ILogManager _logManager;


        private readonly string _consumerKey;
        private readonly string _deviceId;
        private readonly IDeviceInfoStore _deviceTokenStore;
        
        private readonly ILog _log;
        /// <summary>
        /// Null until a successful response carries a token. Most follow-up steps throw while it is
        /// null, and TerminateSession treats null as already signed out.
        /// </summary>
        private string _authToken;
        /// <summary>
        /// Set only from successful responses. Sent in refresh and change bodies and to the terms
        /// client, but passed as null to the other session calls.
        /// </summary>
        private string _refreshToken;

        /// <summary>
        /// deviceInfoStore is checked before DeviceId is read from it. The device id is copied once
        /// here, while the device token is read from the store again on each request that sends it.
        /// </summary>
        public VpUserAuthenticator(IClientIdentifyingInfo clientIdentifyingInfo, IRequestSigningStrategy requestSigningStrategy, ILogManager logManager, Uri serverUri, string consumerKey, IDeviceInfoStore deviceInfoStore)
        {
            deviceInfoStore.RequireNotNull("deviceInfoStore");

            _createSessionUrl = new Uri(serverUri, new Uri("/sessions", UriKind.Relative));
            _patchSessionUrl = new Uri(serverUri, new Uri("/sessions/current", UriKind.Relative));
            _refreshSessionUrl = new Uri(serverUri, new Uri("/sessions/current/refresh", UriKind.Relative));
            _acceptTermsAndConditionsUrl = new Uri(serverUri, new Uri("/terms/current", UriKind.Relative));

            _clientIdentifyingInfo = clientIdentifyingInfo;
            _requestSigningStrategy = requestSigningStrategy;
            _logManager = logManager;
            _consumerKey = consumerKey;
            _deviceId = deviceInfoStore.DeviceId;
            _deviceTokenStore = deviceInfoStore;
            _handlers = new List<IUserAuthResponseHandler>();
            logManager.RequireNotNull("logManager");
            _log = logManager.GetLogger(GetType());
        }

        #region IVpUserAuthenticator Members
        /// <summary>
        /// The consumerKey and deviceId arguments are used for this request instead of the values
        /// held by the instance. The outermost handler in the chain runs first and wraps the
        /// client-identifying handler, which wraps the socket handler.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public UserAuthenticationResult ObtainSessionToken(string user, string password, string consumerKey, string deviceId, Guid? companyId)
        {
            user.RequireNotNull("user");
            password.RequireNotNull("password");

            _log.Debug("Sign in - obtaining user grant");
            HttpResponseMessage message = null;
            using (var httpClient = new HttpClient(
                new XAuthTokenRequestMessageHandler(
                    new ClientIdentifyingMessageHandler(new HttpClientHandler(), _clientIdentifyingInfo, consumerKey, deviceId, _logManager),
                    _requestSigningStrategy,
                    user,
                    password,
                    companyId)))
            {
                // The body requests a refresh token and sends the stored device token. The content
                // is disposed as soon as the post completes, and .Result blocks until the response
                // arrives.
                using (var content = new ResourceContent(new SessionResource { IncludeRefreshToken = true, DeviceToken = _deviceTokenStore.DeviceToken }))
                    message = httpClient.PostAsync(_createSessionUrl, content).Result;
                // A 500 response throws. Every other status, including other failures, is turned
                // into a result by HandleResponseCore.
                if (message.StatusCode == HttpStatusCode.InternalServerError)
                    throw new InvalidOperationException("Server Error");
            }
            UserAuthenticationResult result = HandleResponseCore(message);
            _log.Debug("Sign in - obtaining user grant complete");
            return result;
        }

        /// <summary>
        /// Throws if no session token is stored. The questions are copied with ToList, so the
        /// sequence is enumerated only once, at this point.
        /// </summary>
        public UserAuthenticationResult AnswerSecurityQuestions(IEnumerable<SecurityQuestionResource> securityQuestions)
        {
            securityQuestions.RequireNotNull("securityQuestions");
            if (_authToken == null) throw new InvalidOperationException("A session token is required.");
            _log.Debug("Sign in - answering security questions");
            var sessionResource = new SessionResource { SecurityQuestions = securityQuestions.ToList() };
            UserAuthenticationResult result = PatchSessionCore(_authToken, sessionResource);
            _log.Debug("Sign in - answering security questions complete");
            return result;
        }

        /// <summary>
        /// Rejects a null or empty code before the token check. The request asks the server to
        /// remember this device and sends the stored device token along with the code.
        /// </summary>
        public UserAuthenticationResult SubmitAuthenticationCode(string authenticationCode)
        {
            authenticationCode.RequireNotNullOrEmpty("authenticationCode");

            if (_authToken == null) throw new InvalidOperationException("A session token is required.");
            _log.Debug("Sign in - submitting authentication code");
            var sessionResource = new SessionResource
                                        {
                                            TwoFactorAuthenticationCode = authenticationCode,
                                            RememberDeviceForTwoFactorAuthentication = true,
                                            DeviceToken = _deviceTokenStore.DeviceToken
                                        };
            UserAuthenticationResult result = PatchSessionCore(_authToken, sessionResource);
            _log.Debug("Sign in - submitting authentication code complete");
            return result;
        }

        /// <summary>
        /// Patches the current session with only the kick flag set. PatchSessionCore adds the
        /// refresh-token request.
        /// </summary>
        public UserAuthenticationResult KickExistingSession()
        {
            if (_authToken == null) throw new InvalidOperationException("A session token is required.");
            _log.Debug("Sign in - kicking existing session");
            var sessionResource = new SessionResource { KickExistingSession = true };
            UserAuthenticationResult result = PatchSessionCore(_authToken, sessionResource);
            _log.Debug("Sign in - kicking existing session complete");
            return result;
        }

        /// <summary>
        /// With no stored token, this returns success without any network call. Otherwise it sends
        /// a DELETE with an empty session body. The stored tokens stay as they are unless the
        /// response body carries new ones.
        /// </summary>
        public UserAuthenticationResult TerminateSession()
        {
            if (_authToken == null)
                return UserAuthenticationResult.Success();
            _log.Debug("Sign out - terminate session");
            var sessionResource = new SessionResource {
                }; 
            UserAuthenticationResult result = DeleteSessionCore(_authToken, sessionResource);
            _log.Debug("Sign out - terminate session complete");

            return result;
        }

        /// <summary>
        /// Unlike the session calls, this client is given the stored refresh token. The body is a
        /// terms resource, not a session resource.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public UserAuthenticationResult AcceptTermsAndConditions()
        {
            if (_authToken == null) throw new InvalidOperationException("A session token is required.");

            _log.Debug("Accept terms and conditions");
            HttpResponseMessage responseMessage = null;
            using (var client = CreateVpAuthClient(_authToken, _refreshToken, _consumerKey, _deviceId))
            using (var content = new ResourceContent(new TermsResource {Accepted = true}))
            {
                var message = new HttpRequestMessage(new HttpMethod("PATCH"), _acceptTermsAndConditionsUrl)
                                  {
                                      Content = content
                                  };
                responseMessage = client.SendAsync(message).Result;
                if (responseMessage.StatusCode == HttpStatusCode.InternalServerError)
                    throw new InvalidOperationException("Server Error");
            }
            // A success returns a plain result without reading the body, so the stored tokens are
            // not changed. Only failures go through HandleResponseCore, which maps them to an
            // error result.
            if (!responseMessage.IsSuccessStatusCode)
                return HandleResponseCore(responseMessage);

            return UserAuthenticationResult.Success();
        }

        /// <summary>
        /// Sends both stored tokens to the refresh endpoint. It calls PerformSessionActionCore
        /// directly, so IncludeRefreshToken is set here rather than by PatchSessionCore.
        /// </summary>
        public UserAuthenticationResult RefreshSession()
        {
            if (_authToken == null) throw new InvalidOperationException("A session token is required.");

            _log.Debug("Refresh session");

            var sessionResource = new SessionResource
                                      {
                                          IncludeRefreshToken = true,
                                          SessionToken = _authToken,
                                          RefreshToken = _refreshToken
                                      };
            UserAuthenticationResult result = PerformSessionActionCore(new HttpMethod("PATCH"), _refreshSessionUrl, _authToken, sessionResource);
            _log.Debug("Refresh session - complete");
            return result;
        }

        /// <summary>
        /// Has no null-token guard. The request is authenticated with the current _authToken while
        /// the body carries the new sessionToken, and a successful response then replaces the
        /// stored tokens.
        /// </summary>
        public UserAuthenticationResult ChangeSessionToken(string sessionToken)
        {
            _log.Info("Changing session token.");
            var sessionResource = new SessionResource
                                      {
                                          IncludeRefreshToken = true,
                                          SessionToken = sessionToken,
                                          RefreshToken = _refreshToken
                                      };

            UserAuthenticationResult result = PerformSessionActionCore(new HttpMethod("PATCH"), _refreshSessionUrl, _authToken, sessionResource);
            _log.Debug("Change session token - complete");
            return result;
        }


        /// <summary>
        /// Appends without any null or duplicate check, so the same handler can be registered more
        /// than once.
        /// </summary>
        public void RegisterHandler(IUserAuthResponseHandler handler)
        {
            _handlers.Add(handler);
        }

        #endregion

        /// <summary>
        /// Sets IncludeRefreshToken on the caller's resource object itself before sending it, so
        /// every patch of the current session asks for a refresh token.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private UserAuthenticationResult PatchSessionCore(string token, SessionResource sessionResource)
        {
            sessionResource.IncludeRefreshToken = true;
            return PerformSessionActionCore(new HttpMethod("PATCH"), _patchSessionUrl, token, sessionResource);
        }


        /// <summary>
        /// Uses the same current-session URL as patching; only the HTTP method differs.
        /// </summary>
        private UserAuthenticationResult DeleteSessionCore(string token, SessionResource sessionResource)
        {
            return PerformSessionActionCore(HttpMethod.Delete, _patchSessionUrl, token, sessionResource);
        }

        /// <summary>
        /// Shared send path for patch, delete, refresh and change. The refresh token is passed to
        /// the client as null. A 500 throws; any other status goes to HandleResponseCore.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private UserAuthenticationResult PerformSessionActionCore(HttpMethod httpMethod, Uri url, string token, SessionResource sessionResource)
        {
            HttpResponseMessage message = null;
            using (var client = CreateVpAuthClient(token, null, _consumerKey, _deviceId))
            using (var content = new ResourceContent(sessionResource))
            {
                var msg = new HttpRequestMessage(httpMethod, url)
                {
                    Content = content
                };
                message = client.SendAsync(msg).Result;
                if (message.StatusCode == HttpStatusCode.InternalServerError)
                    throw new InvalidOperationException("Server Error");
            }
            return HandleResponseCore(message);
        }
        /// <summary>
        /// The true argument makes the client own its handler chain, so disposing the client also
        /// disposes both wrapping handlers and the inner HttpClientHandler.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private HttpClient CreateVpAuthClient(string token, string refreshToken, string consumerKey, string deviceId)
        {
             return new HttpClient(
                        new VpAuthMessageHandler(
                            new ClientIdentifyingMessageHandler(new HttpClientHandler(), _clientIdentifyingInfo, consumerKey, deviceId, _logManager), 
                            token, refreshToken, consumerKey, deviceId),
                             true
                        );
        }

        /// <summary>
        /// Starts from a default result based on the status code. A success replaces it with one
        /// parsed from the body. A non-success is refined by the branches below in order: a 429 is
        /// checked first, then any error body.
        /// </summary>
        private UserAuthenticationResult HandleResponseCore(HttpResponseMessage message)
        {
            UserAuthenticationResult result = message.IsSuccessStatusCode ? UserAuthenticationResult.Success() : UserAuthenticationResult.Failure("Unknown error");

            if (message.IsSuccessStatusCode)
            {
                string @string = message.Content.ReadAsStringAsync().Result;

                try
                {
                    // Tokens are merged rather than replaced: a null Token or RefreshToken in the
                    // response keeps the stored value, so a reply that carries only a session
                    // token keeps the earlier refresh token.
                    result = UserAuthenticationResult.Success(JsonConvert.DeserializeObject<SessionResource>(@string));
                    _authToken = result.Token ?? _authToken;
                    _refreshToken = result.RefreshToken ?? _refreshToken;
                }
                catch (JsonSerializationException caught)
                {
                    // Only JsonSerializationException is wrapped as a server error; other
                    // exceptions from reading or parsing propagate unchanged.
                    throw new InvalidOperationException("Server Error", caught);
                }
            }
            else if (message.StatusCode == (HttpStatusCode)429) // Too many attempts
            {
                // Returns a fixed key without reading the body.
                result = UserAuthenticationResult.Failure("RateLimitExceeded");
            }
            else if (message.Content != null)
            {
                string content = message.Content.ReadAsStringAsync().Result;
                // An empty body leaves the default "Unknown error" result. A parsed error response
                // with no messages also ends as "Unknown error".
                if (!string.IsNullOrEmpty(content))
                {
                    try
                    {
                        var response = 
                            JsonConvert.DeserializeObject<ErrorResponse>(content);
                        if (response != null && response.Messages != null && response.Messages.Any())
                        {
                            ErrorMessage message1 = response.Messages.First();
                            // Only the first message is used, preferring its Key over its Message.
                            // For example, a 401 whose error body lists two messages gives a
                            // failure carrying the first message's Key, or its Message text when
                            // that Key is null.
                            result = UserAuthenticationResult.Failure(message1.Key ?? message1.Message);
                        }
                        else
                            result = UserAuthenticationResult.Failure("Unknown error");

                    }
                    catch (JsonSerializationException caught)
                    {
                        throw new InvalidOperationException("Server Error", caught);
                    }
                }
            }

            return result;
        }
    }
}
