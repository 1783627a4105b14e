/*
 * Adds preview info to IPollingService, matching the payables variant without its count.
 */
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Core.Shadow.Services.Polling
{
    public interface IReceivablesSyncPreviewPollingService : IPollingService
    {
        SyncPreviewInfo GetEligibleMelvivexDocumentsForCount();
    }
}
