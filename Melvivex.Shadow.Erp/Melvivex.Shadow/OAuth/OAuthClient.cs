/*
 * Runs a three-legged OAuth sign-in against the configured sync server, then makes signed requests
 * with the resulting token. AuthenticateClientAsync fetches a request token in the background.
 * ObtainUserGrant waits for that task, posts the credentials to the logon endpoint and visits the
 * authorize endpoint to capture a verifier. ObtainAccessToken trades the request token and
 * verifier for an access token and stores it in MelvivexContext. These steps share _authToken,
 * _verifier, _cookies and _hasSession, so they must run in that order on one instance; Get, Post
 * and PostJson sign with whatever _authToken holds, and every request passes through Execute's
 * single retry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.VpAuth;
using TypeNameHandling = Newtonsoft.Json.TypeNameHandling;
namespace Melvivex.Shadow.OAuth
{
    /// <summary>
    /// Implements OAuth process for 3-legged approach to connectivity.
    /// </summary>
    public class OAuthClient : IOAuthClient
    {
        /// <summary>
        /// Shape of the JSON returned by the context endpoint; the ids arrive as strings and are
        /// parsed as Guids in ObtainContext.
        /// </summary>
        private class ContextResponse
        {
            public string UserId { get; set; }

            public string Username { get; set; }

            public string CompanyId { get; set; }

            public string Company { get; set; }
        }

        /// <summary>
        /// Each endpoint is resolved once in the constructor against the configured sync server.
        /// </summary>
        private readonly Uri _initiateUrl;
        private readonly Uri _callbackUrl;
        private readonly Uri _logonDataUrl;
        private readonly Uri _authorizeUrl;
        private readonly Uri _tokenUrl;
        private readonly Uri _contextUrl;

        private readonly IRequestSigningStrategy _signingStrategy;

        /// <summary>
        /// Holds the request token after AuthenticateClient and is replaced by the access token in
        /// ObtainAccessToken; the signed requests use whichever one is current.
        /// </summary>
        private OAuthCredential _authToken;
        /// <summary>
        /// Set by EstablishLoginSession from the authorize redirect; null or empty afterwards means
        /// the logon produced no verifier, which ObtainUserGrant reports as a failure.
        /// </summary>
        private string _verifier;
        /// <summary>
        /// Shared by the logon, authorize, token and context requests so the server-side logon
        /// session carries across them; replaced with an empty container once the access token is
        /// obtained.
        /// </summary>
        private CookieContainer _cookies = new CookieContainer();
        /// <summary>
        /// True once the request-token task has been waited on; cleared after the access token is
        /// obtained and on a 401 during logon, so the next logon waits on _clientAuth again.
        /// </summary>
        private bool _hasSession;
        /// <summary>
        /// The request-token task started by AuthenticateClientAsync; ObtainUserGrant blocks on it.
        /// </summary>
        private Task _clientAuth;

        /// <summary>
        /// Initializes a new instance of the OAuthClient class.
        /// </summary>
        /// <param name="signingStrategy">The <see cref="IRequestSigningStrategy"/> strategy to use for signing requests.</param>
        public OAuthClient(IRequestSigningStrategy signingStrategy)
        {
            Shadow.Core.Settings settings = Shadow.Core.Settings.Default;

            var baseUrl = settings.SyncServer;

            _signingStrategy = signingStrategy;
            _initiateUrl = new Uri(baseUrl, new Uri(settings.RequestTokenUri, UriKind.Relative));
            _callbackUrl = new Uri(baseUrl, new Uri(settings.OAuthAuthorizationCodeUri, UriKind.Relative));
            _logonDataUrl = new Uri(baseUrl, new Uri("/ajax/logon", UriKind.Relative));
            _authorizeUrl = new Uri(baseUrl, new Uri(settings.OAuthAuthorizeUri, UriKind.Relative));
            _tokenUrl = new Uri(baseUrl, new Uri(settings.OAuthAccessTokenUri, UriKind.Relative));
            _contextUrl = new Uri(baseUrl, new Uri(settings.ContextUri, UriKind.Relative));
        }

        /// <summary>
        /// Authenticates the client.
        /// </summary>
        public Task AuthenticateClientAsync()
        {
            // TaskScheduler.Default is passed explicitly because Task.Factory.StartNew otherwise
            // uses TaskScheduler.Current, which could be the caller's scheduler; the task is kept
            // so ObtainUserGrant can wait for it.
            _clientAuth = Task.Factory.StartNew(AuthenticateClient, System.Threading.CancellationToken.None,
                TaskCreationOptions.None, TaskScheduler.Default);
            return _clientAuth;
        }

        /// <summary>
        /// Authenticates the client.
        /// </summary>
        public void AuthenticateClient()
        {
            SyncLogger.Debug("OAuth - authenticating client");
            // Execute takes a builder rather than a request because a retry needs a fresh
            // HttpWebRequest; one that has already been sent cannot be sent again.
            using (var response = Execute(() =>
            {
                var request = (HttpWebRequest) WebRequest.Create(_initiateUrl);

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Accept = "application/json;text/plain";

                // Signing sets the OAuth headers, including the callback; the body stays empty,
                // hence the zero length.
                _signingStrategy.SignClientAuthRequest(request, _callbackUrl);
                request.ContentLength = 0;

                return request;
            }))
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                // The body is form-encoded, e.g. "oauth_token=a&oauth_token_secret=b"; a missing
                // key reads as null, so the credential can hold nulls.
                var queryParams = HttpUtility.ParseQueryString(reader.ReadToEnd());

                _authToken = new OAuthCredential(queryParams["oauth_token"], queryParams["oauth_token_secret"]);
            }
            SyncLogger.Debug("OAuth - authenticating client complete");
        }

        /// <summary>
        /// Obtains the user grant asynchronously with the specified credentials.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        /// <returns><see cref="Task&lt;UserAuthenticationResult&gt;" />.</returns>
        public Task<UserAuthenticationResult> ObtainUserGrantAsync(string user, string password)
        {
            return Task<UserAuthenticationResult>.Factory.StartNew(() => ObtainUserGrant(user, password),
                System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Obtains the context of the signed-in user and company.
        /// </summary>
        public void ObtainContext()
        {
            SyncLogger.Debug("OAuth - obtaining user context");

            // Signed the same way as the token request, with the current token and verifier, and
            // sent with the logon cookies.
            using (var response = Execute(() =>
            {
                var request = (HttpWebRequest) WebRequest.Create(_contextUrl);

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Accept = "application/json;text/plain";
                request.CookieContainer = _cookies;
                request.AllowAutoRedirect = true;
                _signingStrategy.SignAccessTokenRequest(request, _authToken, _verifier);
                request.ContentLength = 0;
                return request;
            }))
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                ContextResponse parsedResponse = JsonConvert.DeserializeObject<ContextResponse>(reader.ReadToEnd());

                // Guid.Parse throws if an id is missing or not a Guid, so a malformed context
                // reply aborts this call before anything is stored.
                MelvivexContext.Instance.SetSignedInContext(Guid.Parse(parsedResponse.UserId), parsedResponse.Username,
                    Guid.Parse(parsedResponse.CompanyId), parsedResponse.Company);
            }

            SyncLogger.Debug("OAuth - obtaining user context complete");
        }

        /// <summary>
        /// Obtains the user grant with the specified credentials.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        /// <returns><see cref="UserAuthenticationResult"/>.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// user
        /// or
        /// password
        /// </exception>
        public UserAuthenticationResult ObtainUserGrant(string user, string password)
        {
            user.RequireNotNull(() => user);
            password.RequireNotNull(() => password);

            SyncLogger.Debug("OAuth - obtaining user grant");

            // The first logon waits for the request token, because EstablishLoginSession needs
            // _authToken.Key; a failed task is rethrown here wrapped in an AggregateException.
            if (!_hasSession)
            {
                Task.WaitAll(_clientAuth);
                _hasSession = true;
            }

            // The builder writes the body each time it runs, so a retry in Execute sends the
            // credentials again.
            Func<HttpWebRequest> requestBuilder = () =>
            {
                var request = (HttpWebRequest) WebRequest.Create(_logonDataUrl);

                request.Method = "POST";
                request.AllowAutoRedirect = true;
                request.Accept = "application/json;text/plain";
                request.CookieContainer = _cookies;
                request.ContentType = "application/x-www-form-urlencoded";

                var parameters = new Dictionary<string, string> {{"userName", user}, {"password", password}, {"origin", "oauth"}};

                WritePostData(request, parameters);

                return request;
            };
            // Starts as success and is replaced only when no verifier is captured.
            var successfulLogon = UserAuthenticationResult.Success();

            try
            {
                // The logon reply only sets cookies; success is judged by whether the following
                // authorize call yields a verifier.
                using (var response = Execute(requestBuilder))
                {
                    // Responses with 2xx are in some cases also failures... Ugh.
                    // force login on the "OAuth" flow to establish the proper
                    // session information for things to work.
                    EstablishLoginSession(_authToken.Key);

                    if (string.IsNullOrEmpty(_verifier))
                    {
                        // The failure reason is read from the query of the final redirected logon
                        // URI, not from the body.
                        var queryParams = HttpUtility.ParseQueryString(response.ResponseUri.Query);
                        SyncLogger.Debug("OAuth - obtaining user grant failed");

                        var logonResult = queryParams["AuthenticateResponseCode"];
                        // Example:
                        // "?AuthenticateResponseCode=UserVerificationRequired&userVerification=t1"
                        // gives Failure("UserVerificationRequired", "t1"); "UserLockedOutGeneric"
                        // is reported as "UserLockedOut"; any other code, or null when the
                        // parameter is absent, is passed through unchanged.
                        switch (logonResult)
                        {
                            case "UserLockedOutGeneric":
                                logonResult = "UserLockedOut";
                                break;
                            case "UserVerificationRequired":
                                var token = queryParams["userVerification"];
                                successfulLogon = UserAuthenticationResult.Failure(logonResult, token);
                                break;
                        }

                        // Still true here unless the verification case already set a failure
                        // carrying its token.
                        if (successfulLogon.IsSuccess)
                        {
                            successfulLogon = UserAuthenticationResult.Failure(logonResult);
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // check for status unauthorized when attempting to log in
                if ((ex.Status == WebExceptionStatus.ProtocolError)
                    && (((HttpWebResponse) ex.Response).StatusCode == HttpStatusCode.Unauthorized))
                {
                    // A 401 means the request token's session is gone: the state is reset and a
                    // new request token is fetched in the background, so the caller's next attempt
                    // waits on it. Other web errors, including those from EstablishLoginSession,
                    // propagate.
                    _clientAuth = null;
                    _hasSession = false;
                    AuthenticateClientAsync();
                    return UserAuthenticationResult.Failure("SessionExpired");
                }
                throw;
            }

            SyncLogger.Debug("OAuth - obtaining user grant complete");

            return successfulLogon;
        }

        /// <summary>
        /// Obtains the access token.
        /// </summary>
        public void ObtainAccessToken()
        {
            SyncLogger.Debug("OAuth - obtaining access token");

            using (var response = Execute(() =>
            {
                var request = (HttpWebRequest) WebRequest.Create(_tokenUrl);

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Accept = "application/json;text/plain";
                request.CookieContainer = _cookies;
                request.AllowAutoRedirect = true;

                // Signed with the request token and the verifier captured during logon.
                _signingStrategy.SignAccessTokenRequest(request, _authToken, _verifier);
                request.ContentLength = 0;

                return request;
            }))
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                var queryParams = HttpUtility.ParseQueryString(reader.ReadToEnd());

                // The request token is replaced by the access token, which every later Get, Post
                // and PostJson call signs with.
                _authToken = new OAuthCredential(queryParams["oauth_token"], queryParams["oauth_token_secret"]);

                MelvivexContext.Instance.SetOAuthAccessToken(_authToken.Key, _authToken.Secret);
            }

            // Drops the logon cookies, and clearing _hasSession makes a later logon wait on the
            // request-token task again.
            _cookies = new CookieContainer();
            _hasSession = false;

            SyncLogger.Debug("OAuth - obtain access token complete");
        }

        /// <summary>
        /// Obtains the access token asynchronously.
        /// </summary>
        public Task ObtainAccessTokenAsync()
        {
            // Same explicit default scheduler as AuthenticateClientAsync.
            return Task.Factory.StartNew(ObtainAccessToken, System.Threading.CancellationToken.None,
                TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Performs a GET request against Melvivex for the specified URI.
        /// </summary>
        /// <param name="uri">The URI.s</param>
        /// <returns>The content result of the request.</returns>
        public string Get(Uri uri)
        {
            using (var response = Execute(() =>
            {
                var request = (HttpWebRequest) WebRequest.Create(uri);

                request.Method = "GET";
                request.Accept = "application/json;text/plain";

                // Signed with the current _authToken, normally the access token once sign-in is
                // complete.
                _signingStrategy.SignRequest(request, _authToken);

                return request;
            }))
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Performs a POST request against Melvivex for the specified URI.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <returns>The content result of the request.</returns>
        public string Post(Uri uri)
        {
            using (var response = Execute(() =>
            {
                var request = (HttpWebRequest) WebRequest.Create(uri);

                request.Method = "POST";
                request.Accept = "application/json;text/plain";
                request.ContentType = "application/x-www-form-urlencoded";
                // The length is set before signing, and the body stays empty.
                request.ContentLength = 0;
                _signingStrategy.SignRequest(request, _authToken);

                return request;
            }))
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Performs a POST request against Melvivex for the specified URI, with an optional object payload.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="payload">Optional payload that will be JSON.</param>
        /// <returns>The content result of the request.</returns>
        public string PostJson(Uri uri, object payload)
        {
            using (var response = Execute(() =>
            {
                var request = (HttpWebRequest) WebRequest.Create(uri);

                request.Method = "POST";
                request.Accept = "application/json;text/plain";
                request.ContentType = "application/x-www-form-urlencoded";
                var parameters = new Dictionary<string, string> {};
                var postData = string.Empty;
                // With a payload, the JSON carries "$type" names for each object
                // (TypeNameHandling.Objects) and is sent as the single form field "Payload";
                // without one, the body is empty.
                if (payload != null)
                {
                    postData =
                        HttpUtility.UrlEncode(JsonConvert.SerializeObject(payload, Formatting.None,
                            new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.Objects}));
                    parameters = new Dictionary<string, string> {{"Payload", postData}};
                }

                // The form parameters are given to the signer so the signature can cover them, and
                // the headers are set before WritePostData opens the request stream, after which
                // they can no longer be changed.
                _signingStrategy.SignRequest(request, _authToken, parameters);

                WritePostData(request, parameters);

                return request;
            }))
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        private void EstablishLoginSession(string requestToken)
        {
            var queryParams = string.Format("origin=oauth&oauth_token={0}", requestToken);

            // AllowAutoRedirect lets the request follow the server's redirects, so ResponseUri is
            // the final address, whose query carries oauth_verifier.
            var request = (HttpWebRequest) WebRequest.Create(string.Format("{0}?{1}", _authorizeUrl, queryParams));

            request.AllowAutoRedirect = true;
            request.Method = "GET";
            request.Accept = "text/html";
            request.CookieContainer = _cookies;

            var response = request.GetResponse();

            var oauthParameters = HttpUtility.ParseQueryString(response.ResponseUri.Query);

            // Closing the response releases the connection; its final URI has already been
            // read.
            response.Close();

            // Null when the final URI has no oauth_verifier, which ObtainUserGrant treats as a
            // failed logon.
            _verifier = oauthParameters["oauth_verifier"];
        }

        // ------------------------------------
        // Generic
        // ------------------------------------
        private static HttpWebResponse Execute(Func<HttpWebRequest> requestBuilder)
        {
            // Tries once; on an IOException, an HttpException or a WebException other than a
            // protocol error, it builds a new request and tries exactly once more, letting a
            // second failure propagate to the caller.
            try
            {
                var response = requestBuilder();
                return (HttpWebResponse)response.GetResponse();
            }
            catch (IOException)
            {
                var response = requestBuilder();
                return (HttpWebResponse)response.GetResponse();
            }
            catch (WebException webExceptionFailure)
            {
                if (webExceptionFailure.Status == WebExceptionStatus.ProtocolError)
                {
                    // pass HTTP status errors through so they can be interrogated by callers.
                    throw;
                }
                var response = requestBuilder();
                return (HttpWebResponse)response.GetResponse();
            }
            catch (HttpException)
            {
                var response = requestBuilder();
                return (HttpWebResponse)response.GetResponse();
            }
        }

        /// <summary>
        /// Writes the post data to the request
        /// </summary>
        /// <param name="request">HttpWebRequest </param>
        /// <param name="formArgs">Dictionary of key/values for posting.</param>
        private static void WritePostData(HttpWebRequest request, IEnumerable<KeyValuePair<string, string>> formArgs)
        {
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            // Keys are written as-is and values URL-encoded, e.g. {"a":"x y","b":"1"} becomes
            // "a=x+y&b=1"; the result is plain ASCII, so ASCII encoding loses nothing.
            var postData = string.Join("&", formArgs.Select(kvp => kvp.Key + "=" + HttpUtility.UrlEncode(kvp.Value)));

            var data = System.Text.Encoding.ASCII.GetBytes(postData);

            // ContentLength must be set before the stream is opened, and it is required when
            // buffering is off.
            request.ContentLength = data.Length;
            // Bodies of 1 MiB (1048576 bytes) or more are streamed to the connection instead of
            // being buffered in memory first.
            if (request.ContentLength >= 1048576)
            {
                request.AllowWriteStreamBuffering = false;
            }
            // Disposing the stream completes the body before the caller calls GetResponse.
            using (var streamWriter = request.GetRequestStream())
            {
                streamWriter.Write(data, 0, data.Length);
            }
        }
    }
}
