namespace Melvivex.Shadow.Edge.Providers
{    
    using Melvivex.Shadow.Edge.DataAccess;

    /// <summary>
    /// A class whose duty is to interrogate the VPM Service and the Edge database and return the SyncCapabilities.
    /// </summary>
    public interface ISyncCapabilitiesProvider
    {
        /// <summary>
        /// Gets the configured sync capabilities.
        /// </summary>
        /// <returns></returns>
        SyncCapabilities GetSyncCapabilities();
    }
}
