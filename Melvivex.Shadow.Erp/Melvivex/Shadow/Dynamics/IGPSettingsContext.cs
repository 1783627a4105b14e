/*
 * GP settings and session state shared between setup and sync: current credentials, system
 * database and server DSN, archive path, timing and chunk-size values, verification results and
 * the companies picked for upload.
 */
using Melvivex.Shadow.Core.Shadow.ContextData;

namespace Melvivex.Shadow.Dynamics
{
    public interface IGPSettingsContext
    {
        string CurrentUser { get; set; }
        string CurrentUserPassword { get; set; }
        string SystemDbName { get; set; }
        string LastLogOnUser { get; set; }
        bool IsInitialized { get; set; }
        UserSettings UserSettings { get; }
        string ArchivePath { get; set; }
        string SystemSqlDsn { get; set; }
        /// <summary>
        /// Units are in the names: minutes here, seconds for the polling wait and the SQL timeout.
        /// </summary>
        int SyncRetryInMinutes { get; set; }
        bool IsUserVerifiedToBeInMelvivexRole { get; set; }
        DbObjectsVerifyResult SyncObjectsExist { get; set; }
        int PollingWaitingTimeInSeconds { get; set; }
        int SyncSessionId { get; set; }
        int SqlTimeoutInSeconds { get; set; }
        int RequestChunkSize { get; set; }
        /// <summary>
        /// Companies selected for syncing from GP up to Melvivex.
        /// </summary>
        GpSettingsCompany[] SyncGpToMelvivexSettingsCompanies { get; set; }
    }
}
