/*
 * Adds preview info and an int payables count to IPollingService; the receivables variant lacks
 * the count.
 */
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Core.Shadow.Services.Polling
{
    public interface IPayablesSyncPreviewPollingService : IPollingService
    {
        SyncPreviewInfo GetEligibleMelvivexDocumentsForCount();

        int GetEligibleMelvivexPayablesCount();
    }
}
