namespace Melvivex.Api.Authentication
{
    /// <summary>
    /// Login User Request
    /// </summary>
    public class LogOnRequest : ResourceRequest
    {
    }
}
