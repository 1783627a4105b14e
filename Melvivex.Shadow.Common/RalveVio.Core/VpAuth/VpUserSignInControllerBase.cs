using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using log4net;
using Melvivex.Api;
using Newtonsoft.Json;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using RalveVio.Core.Telemetry;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// The session with the web service. Signs in through <see cref="VpUserAuthenticator"/>, asking
    /// the user through the abstract prompts (credentials, security questions or authentication code,
    /// kicking another session, new terms, e-mail verification, the company), sends the
    /// authenticated requests, refreshes the session when the server refuses its token, and signs
    /// out. The prompts block until the user answers, so sign-in and requests must not run on the
    /// UI thread.
    /// </summary>
    public abstract class VpUserSignInControllerBase : IVpSession
    {
        private const string UserProfileUriTemplate = "/user-profiles/account/{0}";
        private const string PermissionsUri = "/permissions";
        private const string ResendEmailVerificationUri = "/sync/ResendEmailVerification";

        private static readonly Dictionary<string, string> LogOnMessages = new Dictionary<string, string>
        {
            { LogonResponseCode.InvalidCredentials, "The user name or password is incorrect." },
            { LogonResponseCode.InvalidUserName, "The user name or password is incorrect." },
            { LogonResponseCode.InvalidPassword, "The user name or password is incorrect." },
            { LogonResponseCode.SessionExpired, "Your session has expired. Please sign in again." },
            { LogonResponseCode.InvalidSecurityAnswer, "One or more answers are incorrect." },
            { LogonResponseCode.InvalidTwoFactorAuthenticationCode, "The authentication code is incorrect." },
            { LogonResponseCode.LockedTemporarily, "You are temporarily locked out." },
            { LogonResponseCode.RateLimitExceeded, "Too many sign-in attempts. Please wait a few minutes and try again." },
            { LogonResponseCode.Locked, "Your user account is locked." },
            { LogonResponseCode.CompanyLocked, "Your company is locked." },
            { LogonResponseCode.UserDisabled, "Your user account is disabled." },
            { LogonResponseCode.UserVerificationRequired, "Your e-mail address must be verified before you can sign in." }
        };

        private const string PasswordResetRequiredMessage = "Your password must be changed. Please sign in on the web site to change it.";

        private readonly Uri _syncServer;
        private readonly Uri _webApiServer;
        private readonly IDeviceInfoStore _deviceInfoStore;
        private readonly string _consumerKey;
        private readonly IRequestSigningStrategy _requestSigningStrategy;
        private readonly ILogManager _logManager;
        private readonly ITelemetryLogger _telemetryLogger;
        private readonly IClientIdentifyingInfo _clientIdentifyingInfo;
        private readonly IRecentUserNamesStore _recentUserNamesStore;
        private readonly IRetryBufferSetter _retryBufferSetter;
        private readonly object _sync = new object();
        private readonly object _renewSync = new object();

        private IVpUserAuthenticator _authenticator;
        private SessionResource _session;
        private string _token;
        private string _refreshToken;
        private HttpClient _httpClient;
        private MelvivexCompany[] _companies = new MelvivexCompany[0];
        private bool _isConnected;

        protected VpUserSignInControllerBase(Uri syncServer, Uri webApiServer, IDeviceInfoStore deviceInfoStore, string consumerKey, string consumerSecret,
            ILogManager logManager, ITelemetryLogManager telemetryLogManager, IClientIdentifyingInfo clientIdentifyingInfo,
            IRecentUserNamesStore recentUserNamesStore, IRetryBufferSetter retryBufferSetter)
        {
            webApiServer.RequireNotNull("webApiServer");
            deviceInfoStore.RequireNotNull("deviceInfoStore");
            logManager.RequireNotNull("logManager");
            telemetryLogManager.RequireNotNull("telemetryLogManager");

            _syncServer = syncServer;
            _webApiServer = webApiServer;
            _deviceInfoStore = deviceInfoStore;
            _consumerKey = consumerKey;
            _requestSigningStrategy = new OAuthRequestSigningStrategy(consumerKey, consumerSecret);
            _logManager = logManager;
            _telemetryLogger = telemetryLogManager.GetLogger(GetType());
            _clientIdentifyingInfo = clientIdentifyingInfo;
            _recentUserNamesStore = recentUserNamesStore;
            _retryBufferSetter = retryBufferSetter;
            Log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// Raised when <see cref="IsConnected"/> changes.
        /// </summary>
        public event EventHandler OnConnectedChanged;

        public Guid UserId { get; private set; }

        public string UserName { get; private set; }

        public Guid CompanyId { get; private set; }

        public string CompanyName { get; private set; }

        public bool IsConnected
        {
            get { return _isConnected; }
        }

        public bool IsSwitchCompaniesAvailable
        {
            get { return IsConnected && _companies.Length > 1; }
        }

        protected ILog Log { get; private set; }

        /// <summary>
        /// Runs the sign-in until the user is signed in or gives up at a prompt.
        /// </summary>
        public void SignIn()
        {
            _telemetryLogger.Info("SignIn");
            SignInCore(null, null, null);
        }

        /// <summary>
        /// Lets the user choose another of the companies; signing in for it asks for the password
        /// again.
        /// </summary>
        public void SwitchCompany()
        {
            if (!IsSwitchCompaniesAvailable)
                return;
            var companyId = ChooseCurrentCompany(_companies);
            if (companyId == CompanyId)
                return;
            _telemetryLogger.Info("SwitchCompany");
            var userName = UserName;
            SignOut();
            SignInCore(userName, companyId, null);
        }

        /// <summary>
        /// Ends the session on the server; a failure there is logged, and the session is dropped
        /// here anyway.
        /// </summary>
        public void SignOut()
        {
            IVpUserAuthenticator authenticator;
            lock (_sync)
            {
                authenticator = _authenticator;
                _authenticator = null;
                _session = null;
                _token = null;
                _refreshToken = null;
                _httpClient = null;
            }
            if (authenticator != null)
            {
                _telemetryLogger.Info("SignOut");
                try
                {
                    var result = authenticator.TerminateSession();
                    if (!result.IsSuccess)
                        Log.WarnFormat("Sign out failed: {0}", result.ResponseCode);
                }
                catch (Exception ex)
                {
                    Log.Warn("Sign out failed.", ex);
                }
            }
            UserId = Guid.Empty;
            UserName = null;
            CompanyId = Guid.Empty;
            CompanyName = null;
            _companies = new MelvivexCompany[0];
            SetConnected(false);
        }

        public string[] GetUserPermissions()
        {
            return JsonConvert.DeserializeObject<string[]>(GetString(new Uri(_webApiServer, new Uri(PermissionsUri, UriKind.Relative))));
        }

        public HttpResponseMessage Get(Uri uri)
        {
            return SendAsync(HttpMethod.Get, uri, null).Result;
        }

        public string GetString(Uri uri)
        {
            return GetStringAsync(uri).Result;
        }

        public HttpResponseMessage Post(Uri uri, byte[] content)
        {
            return SendAsync(HttpMethod.Post, uri, () => new ByteArrayContent(content)).Result;
        }

        public HttpResponseMessage PostAsJson(string uri, object value)
        {
            return SendAsync(HttpMethod.Post, new Uri(uri), () => CreateJsonContent(value)).Result;
        }

        /// <summary>
        /// Posts the value as JSON and reads the reply as <typeparamref name="TResult"/>; a failure
        /// throws <see cref="VpApiErrorException"/>.
        /// </summary>
        public TResult PostAsJson<TResult, TRequest>(Uri uri, TRequest value)
        {
            using (var response = PostAsJson(uri.AbsoluteUri, value))
            {
                var content = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, ReadErrorResponse(content));
                return JsonConvert.DeserializeObject<TResult>(content);
            }
        }

        public HttpResponseMessage PutAsJson(string uri, object value)
        {
            return SendAsync(HttpMethod.Put, new Uri(uri), () => CreateJsonContent(value)).Result;
        }

        public HttpResponseMessage Put(Uri uri)
        {
            return SendAsync(HttpMethod.Put, uri, null).Result;
        }

        public HttpResponseMessage Delete(Uri uri)
        {
            return SendAsync(HttpMethod.Delete, uri, null).Result;
        }

        /// <summary>
        /// Asks for a user name and password; false when the user cancels.
        /// </summary>
        protected abstract bool ChallengeUser(string logOnMessage, out UserCredential credentials);

        /// <summary>
        /// Asks for the password of a known user (session expired, company switch); false when the
        /// user cancels.
        /// </summary>
        protected abstract bool ChallengeUser(string logOnMessage, string user, out string password);

        /// <summary>
        /// Lets the user fill in the Answer of each question; a question left without an answer
        /// cancels the sign-in.
        /// </summary>
        protected abstract void PromptForSecurityQuestionAnswers(string logOnMessage, List<SecurityQuestionResource> securityQuestions);

        /// <summary>
        /// Asks for the two-factor code; false or an empty code cancels the sign-in.
        /// </summary>
        protected abstract bool GetTwoFactorAuthenticationCode(string logOnMessage, out string authenticationCode);

        protected abstract Guid ChooseCurrentCompany(MelvivexCompany[] availableMelvivexCompanies);

        protected abstract bool PromptToKickExistingSession();

        protected abstract bool PromptToAcceptNewTermsAndConditions();

        /// <summary>
        /// Tells the user the e-mail address is not verified; true asks for the e-mail to be sent
        /// again.
        /// </summary>
        protected abstract bool PromptToResendEmailVerification();

        /// <summary>
        /// Tells the user why sign-in failed; true when the user tries again.
        /// </summary>
        protected abstract bool NotifyLogOnFailure(string logOnMessage, bool canRetry);

        /// <summary>
        /// Signs in, for the known user and company when given, until signed in or the user gives
        /// up; true when signed in.
        /// </summary>
        private bool SignInCore(string userName, Guid? companyId, string message)
        {
            UserCredential credential = null;
            while (true)
            {
                if (credential == null)
                {
                    if (userName == null)
                    {
                        if (!ChallengeUser(message, out credential))
                            return false;
                    }
                    else
                    {
                        string password;
                        if (!ChallengeUser(message, userName, out password))
                            return false;
                        credential = new UserCredential(userName, password);
                    }
                }

                var authenticator = new VpUserAuthenticator(_clientIdentifyingInfo, _requestSigningStrategy, _logManager, _webApiServer, _consumerKey, _deviceInfoStore);
                lock (_sync)
                {
                    _authenticator = authenticator;
                    _session = null;
                    _token = null;
                    _refreshToken = null;
                    _httpClient = null;
                }
                var result = CompleteSignIn(authenticator,
                    authenticator.ObtainSessionToken(credential.UserName, credential.Password, _consumerKey, _deviceInfoStore.DeviceId, companyId));
                if (result == null)
                    return false;
                if (!result.IsSuccess)
                {
                    Log.InfoFormat("Sign in failed: {0}", result.ResponseCode);
                    credential = null;
                    message = GetLogOnMessage(result.ResponseCode);
                    if (!ContinueAfterFailure(result, message))
                        return false;
                    continue;
                }

                LoadUserContext(credential.UserName);
                if (companyId == null && _companies.Length > 1)
                {
                    var chosen = ChooseCurrentCompany(_companies);
                    if (chosen != CompanyId)
                    {
                        // The company is fixed when the session is created, so the session is
                        // ended and a new one made for the chosen company.
                        authenticator.TerminateSession();
                        companyId = chosen;
                        continue;
                    }
                }

                _recentUserNamesStore.AddRecentUserName(credential.UserName);
                _telemetryLogger.Info("SignedIn");
                SetConnected(true);
                return true;
            }
        }

        /// <summary>
        /// Takes the session through the steps its status asks for. Returns the success that ends
        /// in a signed-in session, the failure that stops it, or null when the user cancels.
        /// </summary>
        private UserAuthenticationResult CompleteSignIn(IVpUserAuthenticator authenticator, UserAuthenticationResult result)
        {
            string message = null;
            while (true)
            {
                if (result.IsSuccess)
                {
                    Remember(result);
                    message = null;
                }
                else if (_session != null && (result.ResponseCode == LogonResponseCode.InvalidSecurityAnswer
                                              || result.ResponseCode == LogonResponseCode.InvalidTwoFactorAuthenticationCode))
                {
                    // A wrong answer or code leaves the session waiting for the same step.
                    message = GetLogOnMessage(result.ResponseCode);
                }
                else
                {
                    return result;
                }

                var session = _session;
                switch (session == null ? SessionResource.SessionStatus.LoggedIn : session.Status ?? SessionResource.SessionStatus.LoggedIn)
                {
                    case SessionResource.SessionStatus.SecurityChallengeRequired:
                        var questions = session.SecurityQuestions ?? new List<SecurityQuestionResource>();
                        PromptForSecurityQuestionAnswers(message, questions);
                        if (questions.Any(x => string.IsNullOrEmpty(x.Answer)))
                            return null;
                        result = authenticator.AnswerSecurityQuestions(questions);
                        break;

                    case SessionResource.SessionStatus.TwoFactorAuthenticationRequired:
                        string authenticationCode;
                        if (!GetTwoFactorAuthenticationCode(message, out authenticationCode) || string.IsNullOrEmpty(authenticationCode))
                            return null;
                        result = authenticator.SubmitAuthenticationCode(authenticationCode);
                        break;

                    case SessionResource.SessionStatus.LoggedInFromAnotherSession:
                        if (!PromptToKickExistingSession())
                            return null;
                        result = authenticator.KickExistingSession();
                        break;

                    case SessionResource.SessionStatus.TermsAndConditionsAcceptanceRequired:
                        if (!PromptToAcceptNewTermsAndConditions())
                            return null;
                        result = authenticator.AcceptTermsAndConditions();
                        // The reply to accepting carries no session; the terms are the last step,
                        // so the session is signed in from here.
                        if (result.IsSuccess)
                            session.Status = SessionResource.SessionStatus.LoggedIn;
                        break;

                    case SessionResource.SessionStatus.EmailVerificationPending:
                        if (PromptToResendEmailVerification())
                            ResendEmailVerification(session.EmailVerificationToken);
                        return null;

                    case SessionResource.SessionStatus.PasswordResetRequired:
                        NotifyLogOnFailure(PasswordResetRequiredMessage, false);
                        return null;

                    default:
                        return result;
                }
            }
        }

        /// <summary>
        /// Shows a failure that ended a sign-in attempt; true when the user is asked to sign in
        /// again.
        /// </summary>
        private bool ContinueAfterFailure(UserAuthenticationResult result, string message)
        {
            switch (result.ResponseCode)
            {
                case LogonResponseCode.SessionExpired:
                    return true;
                case LogonResponseCode.UserVerificationRequired:
                    if (PromptToResendEmailVerification())
                        ResendEmailVerification(result.Token);
                    return false;
                case LogonResponseCode.Locked:
                case LogonResponseCode.CompanyLocked:
                case LogonResponseCode.UserDisabled:
                    NotifyLogOnFailure(message, false);
                    return false;
                default:
                    return NotifyLogOnFailure(message, true);
            }
        }

        private static string GetLogOnMessage(string responseCode)
        {
            string message;
            return responseCode != null && LogOnMessages.TryGetValue(responseCode, out message) ? message : responseCode;
        }

        /// <summary>
        /// Keeps the tokens and session of a successful step; a reply without a token keeps the
        /// previous one.
        /// </summary>
        private void Remember(UserAuthenticationResult result)
        {
            lock (_sync)
            {
                _token = result.Token ?? _token;
                _refreshToken = result.RefreshToken ?? _refreshToken;
                _session = result.Session ?? _session;
                _httpClient = null;
            }
            if (result.Session != null && result.Session.DeviceToken != null)
                _deviceInfoStore.DeviceToken = result.Session.DeviceToken;
        }

        /// <summary>
        /// Reads who is signed in, for which company, and the companies the user may switch to.
        /// </summary>
        private void LoadUserContext(string userName)
        {
            Guid id;
            UserId = Guid.TryParse(_session == null ? null : _session.CurrentUserProfileId, out id) ? id : Guid.Empty;
            CompanyId = Guid.TryParse(_session == null ? null : _session.CurrentCompanyProfileId, out id) ? id : Guid.Empty;

            var profileUri = new Uri(_webApiServer, new Uri(string.Format(UserProfileUriTemplate, UserId), UriKind.Relative));
            using (var response = SendOnceAsync(new HttpRequestMessage(HttpMethod.Get, profileUri), Client).Result)
            {
                var content = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, ReadErrorResponse(content));
                var profile = JsonConvert.DeserializeObject<UserAccountProfileResource>(content);
                UserName = profile.UserName ?? userName;
                _companies = (profile.AssociatedCompanies ?? new List<CompanyUserResource>())
                    .Select(x => new MelvivexCompany { CompanyId = x.CompanyId, CompanyName = x.CompanyName })
                    .ToArray();
            }
            if (CompanyId == Guid.Empty && _companies.Length == 1)
                CompanyId = _companies[0].CompanyId;
            var company = _companies.FirstOrDefault(x => x.CompanyId == CompanyId);
            CompanyName = company == null ? null : company.CompanyName;
        }

        private void ResendEmailVerification(string verificationToken)
        {
            var uri = new Uri(_syncServer, new Uri(ResendEmailVerificationUri + "?encryptedId=" + Uri.EscapeDataString(verificationToken ?? string.Empty), UriKind.Relative));
            using (var client = new HttpClient(new ClientIdentifyingMessageHandler(new HttpClientHandler(), _clientIdentifyingInfo, _consumerKey, _deviceInfoStore.DeviceId, _logManager)))
            using (var response = client.GetAsync(uri).Result)
                Log.DebugFormat("Resend email verification: {0}", response.StatusCode);
        }

        /// <summary>
        /// The client that authenticates with the current session token; made again whenever the
        /// token changes.
        /// </summary>
        private HttpClient Client
        {
            get
            {
                lock (_sync)
                {
                    return _httpClient ?? (_httpClient = new HttpClient(
                        new VpAuthMessageHandler(
                            new ClientIdentifyingMessageHandler(new HttpClientHandler(), _clientIdentifyingInfo, _consumerKey, _deviceInfoStore.DeviceId, _logManager),
                            _token, null, _consumerKey, _deviceInfoStore.DeviceId),
                        true));
                }
            }
        }

        private async Task<string> GetStringAsync(Uri uri)
        {
            using (var response = await SendAsync(HttpMethod.Get, uri, null).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Sends the request; when the server refuses the session token, renews the session and
        /// sends it once more. The content is made anew for the second send.
        /// </summary>
        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, Uri uri, Func<HttpContent> createContent)
        {
            var token = _token;
            var response = await SendOnceAsync(new HttpRequestMessage(method, uri) { Content = createContent == null ? null : createContent() }, Client).ConfigureAwait(false);
            if (response.StatusCode != HttpStatusCode.Unauthorized || !RenewSession(token))
                return response;
            response.Dispose();
            return await SendOnceAsync(new HttpRequestMessage(method, uri) { Content = createContent == null ? null : createContent() }, Client).ConfigureAwait(false);
        }

        private Task<HttpResponseMessage> SendOnceAsync(HttpRequestMessage request, HttpClient client)
        {
            _retryBufferSetter.SetRetryBuffer(request);
            return client.SendAsync(request);
        }

        /// <summary>
        /// Refreshes the session whose token was refused, or, when that fails, asks the user to
        /// sign in again. A renewal made meanwhile by another request counts as done.
        /// </summary>
        private bool RenewSession(string refusedToken)
        {
            // A request sent without a session (never signed in, or the user gave up) has none to renew.
            if (refusedToken == null)
                return false;
            lock (_renewSync)
            {
                IVpUserAuthenticator authenticator;
                lock (_sync)
                {
                    if (_token != refusedToken)
                        return true;
                    authenticator = _authenticator;
                }
                if (authenticator != null && refusedToken != null)
                {
                    Log.Info("The session token was refused; refreshing the session.");
                    var result = authenticator.RefreshSession();
                    if (result.IsSuccess)
                    {
                        Remember(result);
                        return true;
                    }
                    Log.InfoFormat("Refreshing the session failed: {0}", result.ResponseCode);
                }
                var wasConnected = IsConnected;
                SetConnected(false);
                return SignInCore(UserName, wasConnected ? CompanyId : (Guid?)null, GetLogOnMessage(LogonResponseCode.SessionExpired));
            }
        }

        private void SetConnected(bool isConnected)
        {
            if (_isConnected == isConnected)
                return;
            _isConnected = isConnected;
            var handler = OnConnectedChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private static HttpContent CreateJsonContent(object value)
        {
            return new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
        }

        private static ErrorResponse ReadErrorResponse(string content)
        {
            try
            {
                return JsonConvert.DeserializeObject<ErrorResponse>(content) ?? new ErrorResponse();
            }
            catch (JsonException)
            {
                return new ErrorResponse();
            }
        }
    }
}
