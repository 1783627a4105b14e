/*
 * States a sign-in flow can report; Communicating is the first member and so has the value zero.
 */
namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public enum SignInState
    {
        Communicating,
        SigningIn,
        Error,
        VerificationRequired,
        AccountLocked,
        TokenExpired,
    }
}
