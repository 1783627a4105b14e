/*
 * Prepares database objects in a fixed order. It first records the sync agent version read by the
 * file version extractor in the version history. It then inserts or updates the sync filter
 * settings.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class VPDbObjectsInitializer : IVPDbObjectsInitializer
    {
        private readonly IFileVersionExtractor _fileVersionExtractor;
        private readonly ISyncFilterSettingsService _syncFilterSettingsService;
        private readonly ISyncAgentVersionHistoryService _syncAgentVersionHistoryService;

        public VPDbObjectsInitializer(IFileVersionExtractor fileVersionExtractor, ISyncAgentVersionHistoryService syncAgentVersionHistoryService, ISyncFilterSettingsService syncFilterSettingsService)
        {
            // Only fileVersionExtractor goes through RequireNotNull. The other two services are
            // first used in InitializeDatabaseObjects.
            CodeContractExtensions.RequireNotNull(fileVersionExtractor, "fileVersionExtractor");
            _fileVersionExtractor = fileVersionExtractor;
            _syncFilterSettingsService = syncFilterSettingsService;
            _syncAgentVersionHistoryService = syncAgentVersionHistoryService;
        }

        public void InitializeDatabaseObjects()
        {
            _syncAgentVersionHistoryService.UpdateSyncAgentVersionHistory(_fileVersionExtractor.Execute());
            _syncFilterSettingsService.InsertUpdateSyncFilterSettings();
        }
    }
}
