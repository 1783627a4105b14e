namespace Melvivex.Api.Authentication
{
    /// <summary>
    /// Request to kick an existing SffSession
    /// </summary>
    public class PostKickExistingSessionRequest : ResourceRequest
    {
    }
}
