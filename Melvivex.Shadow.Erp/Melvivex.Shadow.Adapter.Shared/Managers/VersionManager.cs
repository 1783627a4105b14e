/*
 * Runs the sync agent version step and then the VP database objects version step, one after the
 * other on the calling thread. An exception in the first step prevents the second from running.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class VersionManager : IVersionManager
    {
        private readonly IDbSyncAgentVersionManager  _dbSyncAgentVersionManager;
        private readonly IVPDbObjectsVersionManager  _vpDbManager;

        public VersionManager(IDbSyncAgentVersionManager dbSyncAgentVersionManager, IVPDbObjectsVersionManager vpDbManager)
        {
            dbSyncAgentVersionManager.RequireNotNull("dbSyncAgentVersionManager");
            vpDbManager.RequireNotNull("vpDbManager");

            _dbSyncAgentVersionManager = dbSyncAgentVersionManager;
            _vpDbManager = vpDbManager;
        }

        public void Execute()
        {
            _dbSyncAgentVersionManager.Execute();
            _vpDbManager.Execute();
        }
    }
}
