
/*
 * Read access to sync settings such as polling interval, log sharing, GUI use and initial-sync
 * completion. Only four of them can be changed, and each change goes through its own Set method.
 */
namespace Melvivex.Shadow
{
    public interface ISyncSettings
    {
        bool AllowLogSharing { get; }
        double IconRefreshInterval { get; }
        int PollingIntervalInMinutes { get; }
        bool InitialSyncComplete { get; }
        string SyncAgentName { get; }
        string UpdateOption { get; }
        bool UseGui { get; }
        string ApplicationInstanceId { get; }
        void SetAllowLogSharing(bool value);
        void SetPollingIntervalInMinutes(int pollingIntervalInMinutes);
        void SetInitialSyncComplete(bool completed);
        void SetUpdateOption(string updateOption);
    }
}
