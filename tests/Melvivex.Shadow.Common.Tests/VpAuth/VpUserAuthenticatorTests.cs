/*
 * Drives VpUserAuthenticator through sign-in against a StubServer seeded with one company and two
 * users; the second user must answer a security question and accept new terms. The authenticator
 * instance holds the session between calls. Each test therefore makes a fresh one with
 * CreateAuthenticator and calls it in the order a user would: obtain a token, then answer, accept,
 * refresh or terminate. Dispose stops the server after each test.
 */
using System;
using System.Linq;
using MelvivexServer;
using Newtonsoft.Json.Linq;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;
using Xunit;
using Status = Melvivex.Api.SessionResource.SessionStatus;

namespace Melvivex.Shadow.Common.Tests.VpAuth
{
    /// <summary>
    /// Sign-in through RalveVio.Core's VpUserAuthenticator, signed by OAuthRequestSigningStrategy, against the
    /// web service stand-in.
    /// </summary>
    public class VpUserAuthenticatorTests : IDisposable
    {
        private const string CompanyId = "c0a80101-0000-4000-8000-000000000001";

        /// <summary>
        /// The seed is relaxed JSON with unquoted keys and single quotes. CompanyId is spliced in
        /// so both users belong to the one company, which the first test expects as the session's
        /// current company.
        /// </summary>
        private readonly StubServer _server = StubServer.Start(0, JObject.Parse(@"{
            companies: [ { id: '" + CompanyId + @"', name: 'Acme Supplies' } ],
            users: [
                { userName: 'ann@example.com', password: 'Secret1', companies: [ '" + CompanyId + @"' ] },
                { userName: 'bob@example.com', password: 'Secret2', companies: [ '" + CompanyId + @"' ],
                  securityQuestions: [ { question: 'Name of your first pet?', answer: 'Rex' } ], newTerms: true } ] }"));

        public void Dispose()
        {
            _server.Dispose();
        }

        [Fact]
        public void SeededUserObtainsSessionTokenAndWrongPasswordNone()
        {
            var authenticator = CreateAuthenticator();

            // The refused attempt comes first, so the success that follows shows a failed attempt
            // does not stop the same authenticator from signing in.
            var refused = authenticator.ObtainSessionToken("ann@example.com", "wrong", "key", "device", null);
            var result = authenticator.ObtainSessionToken("ann@example.com", "Secret1", "key", "device", null);

            Assert.False(refused.IsSuccess);
            Assert.Equal("InvalidCredentials", refused.ResponseCode);
            Assert.Null(refused.Token);
            Assert.True(result.IsSuccess);
            Assert.False(string.IsNullOrEmpty(result.Token));
            Assert.Equal(Status.LoggedIn, result.Session.Status);
            Assert.Equal(CompanyId, result.Session.CurrentCompanyProfileId);
        }

        [Fact]
        public void FlaggedUserAnswersSecurityQuestionAndAcceptsTerms()
        {
            var authenticator = CreateAuthenticator();

            var challenged = authenticator.ObtainSessionToken("bob@example.com", "Secret2", "key", "device", null);
            Assert.Equal(Status.SecurityChallengeRequired, challenged.Session.Status);
            // The answer is set on the question object the session returned, and that same list is
            // sent back.
            challenged.Session.SecurityQuestions.Single().Answer = "Rex";
            var answered = authenticator.AnswerSecurityQuestions(challenged.Session.SecurityQuestions);
            // AcceptTermsAndConditions takes no arguments; it works on the session the
            // authenticator holds after the answer.
            var accepted = authenticator.AcceptTermsAndConditions();

            Assert.True(answered.IsSuccess);
            Assert.False(string.IsNullOrEmpty(answered.Token));
            Assert.Equal(Status.TermsAndConditionsAcceptanceRequired, answered.Session.Status);
            Assert.True(accepted.IsSuccess);
            // Only a refresh shows the status after acceptance, because AcceptTermsAndConditions
            // is checked only for success.
            Assert.Equal(Status.LoggedIn, authenticator.RefreshSession().Session.Status);
        }

        [Fact]
        public void TerminatedSessionTokenIsRefused()
        {
            var authenticator = CreateAuthenticator();
            authenticator.ObtainSessionToken("ann@example.com", "Secret1", "key", "device", null);

            var terminated = authenticator.TerminateSession();
            // Refreshing after TerminateSession must fail with SessionExpired instead of yielding
            // a live session.
            var later = authenticator.RefreshSession();

            Assert.True(terminated.IsSuccess);
            Assert.False(later.IsSuccess);
            Assert.Equal("SessionExpired", later.ResponseCode);
        }

        private VpUserAuthenticator CreateAuthenticator()
        {
            // The same "key" is given to the signing strategy, the authenticator and every
            // ObtainSessionToken call in these tests.
            return new VpUserAuthenticator(new ClientInfo(), new OAuthRequestSigningStrategy("key", "secret"), new LogManager(), _server.BaseUri, "key", new DeviceInfoStore());
        }

        private class ClientInfo : IClientIdentifyingInfo
        {
            public string Name { get { return "Tests"; } }

            public string Version { get { return "1.0"; } }
        }

        /// <summary>
        /// DeviceId is fixed, while DeviceToken starts null and is settable by whoever holds the
        /// store.
        /// </summary>
        private class DeviceInfoStore : IDeviceInfoStore
        {
            public string DeviceId { get { return "device"; } }

            public string DeviceToken { get; set; }
        }
    }
}
