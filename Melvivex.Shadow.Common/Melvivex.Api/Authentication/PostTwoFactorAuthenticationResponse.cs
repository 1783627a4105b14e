namespace Melvivex.Api.Authentication
{
    /// <summary>
    /// LogOn Response with two factor authentication
    /// </summary>
    public class PostTwoFactorAuthenticationResponse : LogOnResponse
    {
    }
}
