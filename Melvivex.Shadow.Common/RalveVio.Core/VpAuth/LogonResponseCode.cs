/*
 * Holds fixed string codes naming the outcomes of a logon attempt, kept as compile-time constants
 * in one internal static class.
 */
namespace RalveVio.Core.VpAuth
{
    static class LogonResponseCode
    {
        public const string LockedTemporarily = "LockedTemporarily";

        public const string Locked = "Locked";

        public const string CompanyLocked = "CompanyLocked";

        /// <summary>
        /// The value is "Disabled", not the member name, so any code that compares text should use
        /// this constant rather than its name.
        /// </summary>
        public const string UserDisabled = "Disabled";

        public const string UserVerificationRequired = "UserVerificationRequired";

        public const string SessionExpired = "SessionExpired";

        public const string InvalidSecurityAnswer = "InvalidSecurityAnswer";

        public const string InvalidTwoFactorAuthenticationCode = "InvalidTwoFactorAuthenticationCode";

        public const string InvalidCredentials = "InvalidCredentials";

        public const string InvalidUserName = "InvalidUserName";

        public const string InvalidPassword = "InvalidPassword";

        public const string RateLimitExceeded = "RateLimitExceeded";
    }
}
