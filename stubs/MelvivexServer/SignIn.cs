// Stands in for the Melvivex payments web service: the seeded users, their sessions and the sign-in routes that
// RalveVio.Core's VpUserAuthenticator calls (POST /sessions, PATCH/DELETE /sessions/current, PATCH /sessions/current/refresh,
// PATCH /terms/current), plus the user profile, permissions (and missing bulk permissions) and context routes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace MelvivexServer
{
    public sealed partial class StubServer
    {
        private const string LoggedIn = "LoggedIn";
        private const string KickRequired = "LoggedInFromAnotherSession";
        private const string ChallengeRequired = "SecurityChallengeRequired";
        private const string CodeRequired = "TwoFactorAuthenticationRequired";
        private const string TermsRequired = "TermsAndConditionsAcceptanceRequired";

        private static readonly string[] AllPermissions =
            { "ApproveBills", "ModifyBills", "ManageContacts", "CreateCheck", "ModifyInvoices", "VoidInvoices", "UnvoidInvoices" };

        private readonly List<JObject> _users = new List<JObject>();
        private readonly List<JObject> _companies = new List<JObject>();
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        private JObject _package;

        /// <summary>A session and the steps of sign-in still to be passed; every token it was given stays valid until it is deleted.</summary>
        private sealed class Session
        {
            public string Id = NewId();
            public readonly List<string> Tokens = new List<string>();
            public string RefreshToken;
            public JObject User;
            public string CompanyId;
            public string DeviceToken;
            public readonly List<string> Pending = new List<string>();

            public string Token => Tokens.Last();

            public string Status => Pending.FirstOrDefault() ?? LoggedIn;
        }

        /// <summary>
        /// Seed: { users: [ { id?, userName, password, firstName?, lastName?, companies: [companyId, ...] (the first is the
        /// default), permissions?: [...] (default: all), bulkElements?: ["import:vendors", ...] (default: all), securityQuestions?: [ {question, answer} ] (asked at sign-in),
        /// newTerms?: true, twoFactorCode?: "...", singleSession?: true (a second sign-in must kick the first),
        /// signInError?: "Locked" | "Disabled" | "UserVerificationRequired" | ... } ],
        /// companies: [ { id, name, vendors, customers, paymentAccounts, payables, receivables, payments, receipts: [records
        /// with the wire property names], storage: { key: value } } ], package?: { Version, file (path beside the seed) } }.
        /// </summary>
        private void LoadSeed(JObject seed)
        {
            foreach (var company in (G(seed, "companies") as JArray ?? new JArray()).OfType<JObject>())
            {
                if (IsEmptyId(S(company, "id"))) Put(company, "id", NewId());
                _companies.Add(company);
            }
            foreach (var user in (G(seed, "users") as JArray ?? new JArray()).OfType<JObject>())
            {
                if (IsEmptyId(S(user, "id"))) Put(user, "id", NewId());
                _users.Add(user);
            }
            _package = G(seed, "package") as JObject;
        }

        private void MapSignInRoutes()
        {
            Map("POST", "/sessions", (r, m) => CreateSession(r), Auth.None);
            Map("PATCH", "/sessions/current", (r, m) => PatchSession(r), Auth.Session);
            Map("DELETE", "/sessions/current", (r, m) => DeleteSession(r), Auth.Session);
            Map("PATCH", "/sessions/current/refresh", (r, m) => RefreshSession(r), Auth.Session);
            Map("PATCH", "/terms/current", (r, m) => AcceptTerms(r), Auth.Session);
            Map("GET", "/user-profiles/account/(?<id>[^/]+)", AccountProfile);
            Map("GET", "/permissions", (r, m) => new JArray(Permissions(r.Session.User)));
            Map("POST", "/WebAuth/GetMissingBulkPermissions", (r, m) => new JArray(MissingBulkElements(r.Session.User, r.Body)));
            Map("POST", "/context", (r, m) => new JObject
            {
                ["UserId"] = S(r.Session.User, "id"),
                ["UserName"] = S(r.Session.User, "userName"),
                ["CompanyId"] = S(r.Company, "id"),
                ["Company"] = S(r.Company, "name")
            });
        }

        private object CreateSession(Req r)
        {
            var credentials = XAuthParameters(r);
            credentials.TryGetValue("x_auth_username", out var userName);
            credentials.TryGetValue("x_auth_password", out var password);
            var user = _users.FirstOrDefault(u => string.Equals(S(u, "userName"), userName, StringComparison.OrdinalIgnoreCase));
            if (user == null || S(user, "password") != password)
                throw new ApiException(401, "InvalidCredentials", "The user name or password is not correct.");
            var refusal = S(user, "signInError");
            if (!string.IsNullOrEmpty(refusal)) throw new ApiException(403, refusal, $"Sign-in refused: {refusal}.");

            credentials.TryGetValue("x_auth_companyid", out var companyId);
            var session = new Session { User = user, RefreshToken = NewId() };
            session.CompanyId = IsEmptyId(companyId) ? CompanyIds(user).FirstOrDefault() : CheckCompany(user, companyId);
            session.Tokens.Add(NewId());

            if (B(user, "singleSession") && _sessions.Values.Any(s => s.User == user && s.Status == LoggedIn)) session.Pending.Add(KickRequired);
            if (SecurityQuestions(user).Any()) session.Pending.Add(ChallengeRequired);
            var remembered = G(user, "rememberedDevices") as JArray;
            var deviceToken = S(r.Body, "DeviceToken");
            if (!string.IsNullOrEmpty(S(user, "twoFactorCode")) && (deviceToken == null || remembered == null || !remembered.Any(t => (string)t == deviceToken)))
                session.Pending.Add(CodeRequired);
            if (B(user, "newTerms")) session.Pending.Add(TermsRequired);

            _sessions[session.Token] = session;
            return SessionResource(session, r.Body);
        }

        private object PatchSession(Req r)
        {
            var s = r.Session;
            var body = r.Body;
            if (B(body, "KickExistingSession") && s.Pending.Remove(KickRequired))
            {
                foreach (var other in _sessions.Values.Where(o => o.User == s.User && o != s).Distinct().ToList()) Remove(other);
            }
            if (G(body, "SecurityQuestions") is JArray answers && s.Pending.Contains(ChallengeRequired))
            {
                var questions = SecurityQuestions(s.User).ToList();
                var allRight = questions.Select((q, i) => answers.OfType<JObject>().FirstOrDefault(a =>
                        S(a, "Id") == (i + 1).ToString() || string.Equals(S(a, "Question"), S(q, "question"), StringComparison.OrdinalIgnoreCase)))
                    .Select((a, i) => string.Equals(S(a, "Answer")?.Trim(), S(questions[i], "answer")?.Trim(), StringComparison.OrdinalIgnoreCase))
                    .All(ok => ok);
                if (!allRight) throw new ApiException(401, "InvalidSecurityAnswer", "The answer to the security question is not correct.");
                s.Pending.Remove(ChallengeRequired);
            }
            var code = S(body, "TwoFactorAuthenticationCode");
            if (code != null && s.Pending.Contains(CodeRequired))
            {
                if (code != S(s.User, "twoFactorCode"))
                    throw new ApiException(401, "InvalidTwoFactorAuthenticationCode", "The authentication code is not correct.");
                s.Pending.Remove(CodeRequired);
                if (B(body, "RememberDeviceForTwoFactorAuthentication"))
                {
                    s.DeviceToken = NewId();
                    if (!(G(s.User, "rememberedDevices") is JArray devices)) Put(s.User, "rememberedDevices", devices = new JArray());
                    devices.Add(s.DeviceToken);
                }
            }
            var companyId = S(body, "CurrentCompanyProfileId");
            if (!IsEmptyId(companyId)) s.CompanyId = CheckCompany(s.User, companyId);
            return SessionResource(s, body);
        }

        private object DeleteSession(Req r)
        {
            Remove(r.Session);
            return new JObject { ["Id"] = r.Session.Id };
        }

        /// <summary>Gives the session (or, when the body names another live session of the same user, that one) a new token pair.</summary>
        private object RefreshSession(Req r)
        {
            var target = r.Session;
            var named = S(r.Body, "SessionToken");
            if (named != null && _sessions.TryGetValue(named, out var other) && other != target && other.User == target.User) target = other;
            else if (S(r.Body, "RefreshToken") is string refresh && refresh != r.Session.RefreshToken)
                throw new ApiException(401, "SessionExpired", "The refresh token is not valid.");
            target.Tokens.Add(NewId());
            target.RefreshToken = NewId();
            _sessions[target.Token] = target;
            return SessionResource(target, r.Body);
        }

        private object AcceptTerms(Req r)
        {
            if (!B(r.Body, "Accepted")) throw new ApiException(400, "TermsNotAccepted", "The terms and conditions were not accepted.");
            Put(r.Session.User, "newTerms", false);
            r.Session.Pending.Remove(TermsRequired);
            return new JObject { ["Id"] = "current", ["Accepted"] = true };
        }

        private object AccountProfile(Req r, Match m)
        {
            var user = r.Session.User;
            if (!SameId(m.Groups["id"].Value, S(user, "id")) && m.Groups["id"].Value != "current")
                throw new ApiException(404, "NotFound", $"User profile {m.Groups["id"].Value} was not found.");
            var ids = CompanyIds(user).ToList();
            return new JObject
            {
                ["Id"] = S(user, "id"),
                ["UserName"] = S(user, "userName"),
                ["FirstName"] = S(user, "firstName"),
                ["LastName"] = S(user, "lastName"),
                ["AssociatedCompanies"] = new JArray(ids.Select(id => new JObject
                {
                    ["CompanyId"] = id,
                    ["CompanyName"] = S(_companies.FirstOrDefault(c => SameId(S(c, "id"), id)), "name"),
                    ["IsActiveUser"] = true,
                    ["IsOwner"] = false,
                    ["IsDefault"] = id == ids.First()
                }))
            };
        }

        private JObject SessionResource(Session s, JToken request)
        {
            var resource = new JObject
            {
                ["Id"] = s.Id,
                ["Status"] = s.Status,
                ["SessionToken"] = s.Token,
                ["UserToken"] = s.Token,
                ["CurrentUserProfileId"] = S(s.User, "id"),
                ["CurrentCompanyProfileId"] = s.CompanyId
            };
            if (B(request, "IncludeRefreshToken")) resource["RefreshToken"] = s.RefreshToken;
            if (s.DeviceToken != null) resource["DeviceToken"] = s.DeviceToken;
            if (s.Status == ChallengeRequired)
                resource["SecurityQuestions"] = new JArray(SecurityQuestions(s.User).Select((q, i) => new JObject { ["Id"] = (i + 1).ToString(), ["Question"] = S(q, "question") }));
            return resource;
        }

        /// <summary>Finds the request's session from any token it carries (Authorization header or its OAuth parameters, a *token* header, a cookie, the query).</summary>
        private void Authenticate(Req r, bool signedIn)
        {
            var candidates = new List<string>();
            var authorization = r.Headers["Authorization"];
            if (!string.IsNullOrEmpty(authorization))
            {
                candidates.AddRange(AuthorizationParameters(authorization).Values);
                candidates.Add(authorization.Trim());
                candidates.Add(authorization.Trim().Split(' ').Last());
            }
            foreach (var name in r.Headers.AllKeys.Where(k => k.IndexOf("token", StringComparison.OrdinalIgnoreCase) >= 0)) candidates.Add(r.Headers[name]);
            foreach (Cookie cookie in r.Cookies) candidates.Add(cookie.Value);
            candidates.Add(r.Query["token"]);
            candidates.Add(r.Query["sessionToken"]);

            var session = candidates.Where(c => c != null).Select(c => _sessions.TryGetValue(c, out var s) ? s : null).FirstOrDefault(s => s != null)
                          ?? throw new ApiException(401, "SessionExpired", "The session is not valid or has ended.");
            if (signedIn && session.Status != LoggedIn) throw new ApiException(401, session.Status, $"Sign-in is not complete: {session.Status}.");
            r.Session = session;
            r.Company = _companies.FirstOrDefault(c => SameId(S(c, "id"), session.CompanyId));
            if (signedIn && r.Company == null) throw new ApiException(403, "CompanyAccessDenied", "The session has no company.");
        }

        private void Remove(Session s)
        {
            foreach (var token in s.Tokens) _sessions.Remove(token);
        }

        private string CheckCompany(JObject user, string companyId) =>
            CompanyIds(user).FirstOrDefault(id => SameId(id, companyId))
            ?? throw new ApiException(403, "CompanyAccessDenied", $"The user has no access to company {companyId}.");

        private static IEnumerable<string> CompanyIds(JObject user) => (G(user, "companies") as JArray ?? new JArray()).Select(t => (string)t);

        private static IEnumerable<JObject> SecurityQuestions(JObject user) => (G(user, "securityQuestions") as JArray ?? new JArray()).OfType<JObject>();

        private static IEnumerable<string> Permissions(JObject user) =>
            G(user, "permissions") is JArray granted ? granted.Select(t => (string)t) : AllPermissions;

        /// <summary>The requested import and export elements the user may not sync ("import:vendors"); bulkElements?: [...] in the
        /// user's seed grants them, all by default.</summary>
        private static IEnumerable<string> MissingBulkElements(JObject user, JToken request) =>
            !(G(user, "bulkElements") is JArray granted) ? Enumerable.Empty<string>()
                : new[] { "Import", "Export" }.SelectMany(d => (G(request, d + "Elements") as JArray ?? new JArray()).Select(e => d.ToLowerInvariant() + ":" + e))
                    .Where(e => !granted.Any(g => (string)g == e));

        /// <summary>The xAuth parameters (x_auth_username, x_auth_password, x_auth_companyId), read from the Authorization
        /// header, a Basic header, the form or JSON body or the query; keys are lower-cased.</summary>
        private static Dictionary<string, string> XAuthParameters(Req r)
        {
            var result = new Dictionary<string, string>();
            void Add(string key, string value)
            {
                key = key.ToLowerInvariant();
                if (key == "username" || key == "password" || key == "companyid") key = "x_auth_" + key;
                if (value != null && !result.ContainsKey(key)) result[key] = value;
            }

            var authorization = r.Headers["Authorization"];
            if (!string.IsNullOrEmpty(authorization))
            {
                foreach (var p in AuthorizationParameters(authorization)) Add(p.Key, p.Value);
                if (authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                {
                    var pair = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim())).Split(new[] { ':' }, 2);
                    Add("x_auth_username", pair[0]);
                    Add("x_auth_password", pair.Length > 1 ? pair[1] : string.Empty);
                }
            }
            foreach (var p in (r.Body as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                if (p.Value.Type == JTokenType.String) Add(p.Name, (string)p.Value);
            foreach (var key in r.Query.AllKeys.Where(k => k != null)) Add(key, r.Query[key]);
            foreach (var key in r.Headers.AllKeys.Where(k => k.StartsWith("x_auth_", StringComparison.OrdinalIgnoreCase) || k.StartsWith("x-auth-", StringComparison.OrdinalIgnoreCase)))
                Add(key.Replace('-', '_'), r.Headers[key]);
            return result;
        }

        /// <summary>Parameters of an "OAuth k="v", ..." style header, percent-decoded.</summary>
        private static Dictionary<string, string> AuthorizationParameters(string header)
        {
            var result = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(header, "([A-Za-z0-9_\\-]+)\\s*=\\s*(\"([^\"]*)\"|[^,\\s]*)"))
            {
                var value = m.Groups[3].Success ? m.Groups[3].Value : m.Groups[2].Value;
                result[m.Groups[1].Value] = Uri.UnescapeDataString(value);
            }
            return result;
        }
    }
}
