namespace Melvivex.Api.Authentication
{
    /// <summary>
    /// LogOn Response from a security challenge
    /// </summary>
    public class PostSecurityChallengeResponse : LogOnResponse
    {
    }
}
