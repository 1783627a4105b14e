using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Core.Shadow.Services.Polling
{
    /// <summary>
    /// Polls the payments waiting to sync, like the payables service.
    /// </summary>
    public interface IPaymentsSyncPreviewPollingService : IPollingService
    {
        SyncPreviewInfo GetEligibleMelvivexDocumentsForCount();

        int GetEligibleMelvivexPayablesCount();
    }
}
