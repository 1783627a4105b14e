/*
 * Rolls back one sync request within a named company database.
 */
namespace Melvivex.Services
{
    public interface IGpSyncService
    {
        void RollbackSyncRequest(int syncRequestId, string companyDbName);
    }
}
