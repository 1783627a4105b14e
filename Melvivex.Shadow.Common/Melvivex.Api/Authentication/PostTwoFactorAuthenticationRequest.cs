namespace Melvivex.Api.Authentication
{
    /// <summary>
    /// Request to present a two factor authentication code that was provided to a user and then continue their login request
    /// </summary>
    public class PostTwoFactorAuthenticationRequest : ResourceRequest
    {
        /// <summary>
        /// The code the user received, sent to continue the login.
        /// </summary>
        public string AuthenticationCode { get; set; }
    }
}
