/*
 * Compares the agent's file version with the one the ERP repository reports, and writes a history
 * entry only when they differ.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Repository;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    /// <summary>
    /// Records the running agent's version in the ERP database's version history when the
    /// database holds another version.
    /// </summary>
    public class DbSyncAgentVersionManager : IDbSyncAgentVersionManager
    {
        private readonly IFileVersionExtractor _fileVersionExtractor;
        private readonly IERPRepository _repository;

        public DbSyncAgentVersionManager(IMessenger messenger, IFileVersionExtractor fileVersionExtractor, IERPRepository repository)
        {
            Messenger = messenger;
            _fileVersionExtractor = fileVersionExtractor;
            _repository = repository;
        }

        /// <summary>
        /// Kept for derived classes; Execute does not use it.
        /// </summary>
        protected IMessenger Messenger { get; }

        public virtual void Execute()
        {
            var currentVersion = _fileVersionExtractor.Execute();
            // Because of this check, repeated runs on one version add nothing. The first run, or
            // the first run after any version change, writes once.
            if (_repository.GetCurrentSyncAgentVersion() != currentVersion)
            {
                _repository.UpdateSyncAgentVersionHistory(currentVersion);
            }
        }
    }
}
