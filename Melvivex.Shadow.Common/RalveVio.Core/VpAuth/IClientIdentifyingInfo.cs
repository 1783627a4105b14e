namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// Names the client program and its version to the web service.
    /// </summary>
    public interface IClientIdentifyingInfo
    {
        string Name { get; }

        string Version { get; }
    }
}
