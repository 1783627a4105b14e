/*
 * Declares the sign-in exchange with the web service as separate calls, each returning a
 * UserAuthenticationResult, plus a way to register a handler for responses.
 */
using System;
using System.Collections.Generic;
using Melvivex.Api;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// The steps of signing in to the web service, each one request.
    /// </summary>
    public interface IVpUserAuthenticator
    {
        /// <summary>
        /// Starts the exchange from credentials; companyId is optional and may be null.
        /// </summary>
        UserAuthenticationResult ObtainSessionToken(string user, string password, string consumerKey, string deviceId, Guid? companyId);

        UserAuthenticationResult AnswerSecurityQuestions(IEnumerable<SecurityQuestionResource> securityQuestions);

        UserAuthenticationResult SubmitAuthenticationCode(string authenticationCode);

        UserAuthenticationResult KickExistingSession();

        UserAuthenticationResult TerminateSession();

        UserAuthenticationResult AcceptTermsAndConditions();

        UserAuthenticationResult RefreshSession();

        UserAuthenticationResult ChangeSessionToken(string sessionToken);

        void RegisterHandler(IUserAuthResponseHandler handler);
    }
}
