namespace Melvivex.Api
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Carries login state and the tokens returned after sign-in.
    /// </summary>
    public class SessionResource : Resource
    {
        /// <summary>
        /// Members have implicit values from zero, so LoggedIn is zero; Status is nullable to avoid
        /// that reading as signed in.
        /// </summary>
        public enum SessionStatus
        {
            LoggedIn,
            PasswordResetRequired,
            EmailVerificationPending,
            SecurityChallengeRequired,
            TermsAndConditionsAcceptanceRequired,
            TwoFactorAuthenticationRequired,
            LoggedInFromAnotherSession,
        }

        /// <summary>
        /// Null means no status is known; LoggedIn is only reported when set.
        /// </summary>
        public SessionStatus? Status { get; set; }

        /// <summary>
        /// Kept for older clients; new code reads SessionToken or UserToken.
        /// </summary>
        [Obsolete("Use SessionToken or UserToken instead")]
        public string AuthorizationToken { get; set; }

        /// <summary>
        /// A token that can be used for authenticating with the Melvivex server
        /// The lifespan of this token can be explicitly managed by the use of the `SessionResource.RefreshToken` property.
        /// If the `SessionResource.RefreshToken` property is not supplied, the session token will expire based on the
        /// default server-wide timeout.
        /// For files, the SessionToken takes precedence over the UserToken.
        /// </summary>
        public string SessionToken { get; set; }

        /// <summary>
        /// A token that can be used for extending the lifespan of a `SessionToken' that is not being used to access the
        /// Melvivex servers A `RefreshToken' can be used with the authentication `POST' endpoint to repeatedly create new
        /// `SessionToken' that are valid for a fixed period of time, specified by the `RefreshToken'. This `RefreshToken' will
        /// expire after a server-wide timeout as well.
        /// </summary>
        public string RefreshToken { get; set; }

        /// <summary>
        /// A token that encapsulates the most recent authentication information. A cookie called UserToken is also sent with responses from
        /// servers that provide authentication information.
        /// This allows reuse of cookies that would otherwise expire.
        /// For files, the SessionToken takes precedence over the UserToken.
        /// </summary>
        public string UserToken { get; set; }

        /// <summary>
        /// The security questions of the user and their corresponding answers. The answers are encrypted
        /// </summary>
        public List<SecurityQuestionResource> SecurityQuestions { get; set; }

        /// <summary>
        /// Sent when Status asks for two-factor authentication.
        /// </summary>
        public string TwoFactorAuthenticationCode { get; set; }

        /// <summary>
        /// When true, DeviceToken can let later sign-ins on this device skip the code.
        /// </summary>
        public bool? RememberDeviceForTwoFactorAuthentication { get; set; }

        public string DeviceToken { get; set; }

        public string EmailVerificationToken { get; set; }

        /// <summary>
        /// Used when another session is already active for the user.
        /// </summary>
        public bool? KickExistingSession { get; set; }

        /// <summary>
        /// If set to true, the <see cref="RefreshToken"/> will be included in the response.
        /// </summary>
        public bool? IncludeRefreshToken { get; set; }

        /// <summary>
        /// Profile ids are strings, like Resource.Id.
        /// </summary>
        public string CurrentUserProfileId { get; set; }

        public string CurrentCompanyProfileId { get; set; }
    }
}
