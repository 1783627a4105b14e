/*
 * Same signature as IERPRepository.UpdateSyncAgentVersionHistory, taking the current version
 * string.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface ISyncAgentVersionHistoryService
    {
        void UpdateSyncAgentVersionHistory(string currentVersion);
    }
}
