using Melvivex.Shadow.Dynamics.Handlers;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    /// <summary>
    ///     Contract to run synchronization pulses
    /// </summary>
    /// <remarks>
    ///     This contract can be extended to handle transferring  and bulk responses separately
    /// </remarks>
    public interface ISyncRunner
    {
        /// <summary>
        ///     Runs the synchronize agent
        /// </summary>
        /// <param name="selectedOption">This represents the enabled sync type in ERP.</param>
        void RunSync(SyncOption selectedOption, GPBulkSyncRequestContext syncRequestContext);
    }
}
