/*
 * Records the current sync agent version by wrapping the repository's
 * UpdateSyncAgentVersionHistory call in a closure and passing it to the connection context's
 * PerformActionOnAllCompanies.
 */
using Melvivex.Shadow.Core.Shadow.Repository;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.ContextData;

namespace Melvivex.Services
{
    public class GpSyncAgentVersionHistoryService : ISyncAgentVersionHistoryService
    {
        private readonly IERPRepository _repository;
        private readonly IGPConnectionContextData _connectionContextData;

        public GpSyncAgentVersionHistoryService(IERPRepository repository, IGPConnectionContextData connectionContextData)
        {
            this._repository = repository;
            this._connectionContextData = connectionContextData;
        }

        public void UpdateSyncAgentVersionHistory(string currentVersion)
        {
            // The lambda captures currentVersion, so the same version string is written for
            // whatever companies the context iterates.
            this._connectionContextData.PerformActionOnAllCompanies(
                () => this._repository.UpdateSyncAgentVersionHistory(currentVersion));
        }
    }
}
