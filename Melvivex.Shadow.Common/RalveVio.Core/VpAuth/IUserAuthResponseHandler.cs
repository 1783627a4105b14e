namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// A handler registered with <see cref="IVpUserAuthenticator.RegisterHandler"/>.
    /// </summary>
    public interface IUserAuthResponseHandler
    {
    }
}
