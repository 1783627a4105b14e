namespace Melvivex.Shadow.Core.Shadow.Services.Polling
{
    /// <summary>
    /// Polls how many records of each kind wait to sync and publishes the counts.
    /// </summary>
    public interface IRecordsToSyncCountPollingService : IPollingService
    {
    }
}
