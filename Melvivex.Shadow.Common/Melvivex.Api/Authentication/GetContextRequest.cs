namespace Melvivex.Api.Authentication
{
    /// <summary>
    /// Request to get the UserName associated with the current authentication context
    /// </summary>
    public class GetContextRequest : ResourceRequest
    {
    }
}
