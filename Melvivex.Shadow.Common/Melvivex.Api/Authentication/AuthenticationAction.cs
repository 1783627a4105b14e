/*
 * Lists the follow-up steps a logon can demand; None comes first, so it is zero and the default.
 */
namespace Melvivex.Api.Authentication
{
    public enum AuthenticationAction
    {
        None,

        SecurityChallenge,

        PromptToKickExistingSession,

        MustRecoverPassword,

        TwoFactorAuthenticationRequired,

        AcceptLatestTermsAndConditions
    }
}
