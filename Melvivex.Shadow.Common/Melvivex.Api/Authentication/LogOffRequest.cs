namespace Melvivex.Api.Authentication
{
    /// <summary>
    /// Logging off a user is no different than deleting the session so the
    /// status is expected to be a status code of NotImplemented (501). Unlike a typical
    /// RESTful API session permissions expire for a user that will not be extended until
    /// a new LoginRequest is made to the server
    /// </summary>
    public class LogOffRequest : ResourceRequest
    {
    }
}
