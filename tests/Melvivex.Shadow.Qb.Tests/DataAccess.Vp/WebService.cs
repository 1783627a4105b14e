/*
 * Starts one seeded web server for the whole test run and keeps a session signed in to it, shared
 * by the web-side tests. Before that session is built, Maps is initialized and the program's
 * internal settings are repointed at the server. The nested session class answers only the
 * credential prompt, with a fixed password. Every other prompt throws, so an unexpected sign-in
 * step fails a test instead of waiting.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Melvivex.Api;
using Melvivex.Shadow.Core.Diagnostics;
using Melvivex.Shadow.DataAccess.Vp;
using MelvivexServer;
using Newtonsoft.Json.Linq;
using RalveVio.Core;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.Qb.Tests.DataAccess.Vp
{
    /// <summary>
    /// The web service stand-in, started once for the tests with the server settings pointed at
    /// it, and a session signed in to its company.
    /// </summary>
    internal static class WebService
    {
        /// <summary>
        /// This id is also written into the seed JSON below, so tests can refer to the seeded
        /// vendor without looking it up.
        /// </summary>
        public const string VendorId = "a1000000-0000-4000-8000-000000000001";

        /// <summary>
        /// The seed holds one user with access to one company, which has one vendor. The JSON uses
        /// single quotes and unquoted property names, which JObject.Parse accepts.
        /// </summary>
        public static readonly StubServer Server = StubServer.Start(0, JObject.Parse(@"{
            users: [ { userName: 'ann@example.com', password: 'Secret1', companies: [ 'c0a80101-0000-4000-8000-000000000001' ] } ],
            companies: [ { id: 'c0a80101-0000-4000-8000-000000000001', name: 'Acme Supplies',
                vendors: [ { Id: '" + VendorId + @"', Name: 'Paper Mill Ltd' } ] } ] }"));

        /// <summary>
        /// Static field initializers run in textual order, so Server is already started when SignIn
        /// reads its BaseUri.
        /// </summary>
        public static readonly IVpSession Session = SignIn();

        private static IVpSession SignIn()
        {
            Maps.Initialize();
            PointAtServer("Melvivex.Shadow.DataAccess.Vp.Properties.Settings", "BulkServer", "SyncServer");
            PointAtServer("Melvivex.Shadow.Domain.Vp.Properties.CommonSettings", "SyncServer", "ApiServer");
            var session = new SignedInSession(Server.BaseUri);
            session.SignIn();
            return session;
        }

        /// <summary>
        /// A further session, signed in as another seeded user (password "Secret1").
        /// </summary>
        public static IVpSession SignIn(string userName)
        {
            // Each call builds and signs in a separate session. The password is fixed inside
            // SignedInSession, so only the user name varies.
            var session = new SignedInSession(Server.BaseUri, userName);
            session.SignIn();
            return session;
        }

        /// <summary>
        /// Sets server settings of the program's (internal) settings classes to the stand-in.
        /// </summary>
        private static void PointAtServer(string settingsType, params string[] names)
        {
            // The settings types are internal, so they are found by name in the assembly that
            // holds InvoiceClient, and their static Default instance is read by reflection. A
            // wrong type name makes GetType return null, and the chained call then throws
            // NullReferenceException.
            var settings = (ApplicationSettingsBase)typeof(InvoiceClient).Assembly.GetType(settingsType).GetProperty("Default").GetValue(null);
            foreach (var name in names)
                settings[name] = Server.BaseUri;
        }

        /// <summary>
        /// Answers the sign-in with the seeded user's credentials; no other prompt is expected.
        /// </summary>
        private sealed class SignedInSession : VpUserSignInControllerBase
        {
            private readonly string _userName;

            /// <summary>
            /// The public constructor makes one Store and passes it to the private one. That same
            /// object then serves as device info store, client info and recent user names store.
            /// </summary>
            public SignedInSession(Uri server, string userName = "ann@example.com")
                : this(server, new Store())
            {
                _userName = userName;
            }

            private SignedInSession(Uri server, Store store)
                : base(server, server, store, "key", "secret", new LogManager(), new TelemetryLogManager(), store, store, new RetryBufferSetter())
            {
            }

            protected override bool ChallengeUser(string logOnMessage, out UserCredential credentials)
            {
                // Returns true only when there is no log-on message, so the first prompt gets the
                // credentials. A repeated prompt that carries a message returns false.
                credentials = new UserCredential(_userName, "Secret1");
                return logOnMessage == null;
            }

            /// <summary>
            /// The remaining prompts throw, so any sign-in step beyond credentials fails the test
            /// rather than being answered.
            /// </summary>
            protected override bool ChallengeUser(string logOnMessage, string user, out string password) => throw new NotSupportedException();
            protected override void PromptForSecurityQuestionAnswers(string logOnMessage, List<SecurityQuestionResource> securityQuestions) => throw new NotSupportedException();
            protected override bool GetTwoFactorAuthenticationCode(string logOnMessage, out string authenticationCode) => throw new NotSupportedException();
            protected override Guid ChooseCurrentCompany(MelvivexCompany[] availableMelvivexCompanies) => throw new NotSupportedException();
            protected override bool PromptToKickExistingSession() => throw new NotSupportedException();
            protected override bool PromptToAcceptNewTermsAndConditions() => throw new NotSupportedException();
            protected override bool PromptToResendEmailVerification() => throw new NotSupportedException();
            /// <summary>
            /// A failed log-on raises an exception that carries the server's message.
            /// </summary>
            protected override bool NotifyLogOnFailure(string logOnMessage, bool canRetry) => throw new InvalidOperationException(logOnMessage);
        }

        private sealed class Store : IDeviceInfoStore, IClientIdentifyingInfo, IRecentUserNamesStore
        {
            /// <summary>
            /// All values are fixed. DeviceToken is the only member that can be set, and the
            /// recent-name methods store nothing.
            /// </summary>
            public string DeviceId => "device";
            public string DeviceToken { get; set; }
            public string Name => "Tests";
            public string Version => "1.0";
            public string[] GetRecentUserNames() => new string[0];
            public void SaveRecentUserNames(string[] userNames) { }
            public void AddRecentUserName(string userName) { }
        }
    }
}
