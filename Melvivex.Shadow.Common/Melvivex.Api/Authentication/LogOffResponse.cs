namespace Melvivex.Api.Authentication
{
    /// <summary>
    /// Logging off a user is no different than deleting the session so the
    /// status is expected to be a status code of NoContent (204)
    /// </summary>
    public class LogOffResponse : Resource
    {
    }
}
