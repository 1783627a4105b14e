/*
 * Reuses the base DbSyncAgentVersionManager for GP, overriding Execute only to pass the base
 * Execute to the connection context's PerformActionOnAllCompanies.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow;
using Melvivex.Shadow.Adapter.Shared.Managers;
using Melvivex.Shadow.Core.Shadow.Repository;
using Melvivex.ContextData;

namespace Melvivex.Services
{
    public class GpDbSyncAgentVersionManager : DbSyncAgentVersionManager
    {
        private readonly IGPConnectionContextData _connectionContextData;

        public GpDbSyncAgentVersionManager(
            IMessenger messenger,
            IGPConnectionContextData connectionContextData, 
            IFileVersionExtractor fileVersionExtractor,
            IERPRepository repository)
            : base(messenger, fileVersionExtractor, repository)
        {
            this._connectionContextData = connectionContextData;
        }

        public override void Execute()
        {
            // base.Execute is passed as a method group, so the base implementation runs there, not
            // this override.
            this._connectionContextData.PerformActionOnAllCompanies(base.Execute);
        }
    }
}
