namespace Melvivex.Api.Authentication
{
    /// <summary>
    /// LogOn Response from kicking an existing Session
    /// </summary>
    public class PostKickExistingSessionResponse : LogOnResponse
    {
    }
}
