/*
 * Lists why an authentication attempt failed; members take implicit values from zero in order, so
 * None is the default and inserting a member renumbers all later ones.
 */
namespace Melvivex.Api.Authentication
{
    public enum AuthenticationFailureReason
    {
        None,

        InvalidUserNamePassword,

        UserInactive,

        UserTemporaryLockOccurred,

        UserTemporarilyLockedOut,

        UserLockedOut,

        UserLockedOutGeneric,

        UserVerificationRequired,

        UserHasActiveSession,

        InvalidTwoFactorAuthenticationCode,

        PasswordExpired,

        CompanyLocked,

        InvalidSecurityAnswer
    }
}
