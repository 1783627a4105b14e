/*
 * Telemetry event names held as compile-time string constants, any of which can be passed as
 * ISyncLogger's eventName. Const values are copied into callers when they are compiled, so a
 * changed value reaches a caller only after that caller is rebuilt. Each value is distinct, though
 * nothing here enforces that.
 */
namespace Melvivex.Shadow.Logging
{
    public static class ShadowTelemetryEventNames
    {
        /// <summary>
        /// The value is the short text Sync, not the constant's name.
        /// </summary>
        public const string SyncSummaryPolling = "Sync";
        public const string InitializationCompleted = "InitializationCompleted";
        public const string SyncFilterStats = "SyncFilterStats";
        public const string InvoicesFromVendorsImportLoaded = "InvoicesFromVendorsImportLoaded";
        public const string InvoicesFromVendorsImportUnloaded = "InvoicesFromVendorsImportUnloaded";
        public const string InvoicesFromVendorsSubmitted = "InvoicesFromVendorsSubmitted";
        public const string ShowDashboard = "ShowDashboard";
        public const string EmailAdded = "EmailAdded";
        public const string Timestamp = "Timestamp";
        /// <summary>
        /// The value OnBrowseFile differs from the constant's name, so searching logs for the name
        /// will miss it.
        /// </summary>
        public const string WizardSelectArchiveFolderClicked = "OnBrowseFile";
        public const string SigningIntoMelvivex = "SigningIntoMelvivex";
        public const string SignedIntoMelvivex = "SignedIntoMelvivex";
        public const string MainViewModelAction = "MainViewModelAction";
        public const string RecordsToSyncPreviewCount = "RecordsToSyncPreviewCount";
        /// <summary>
        /// Same text as the SyncPreviewInfo type used by the polling interfaces, but here it is
        /// only a string.
        /// </summary>
        public const string SyncPreviewInfo = "SyncPreviewInfo";
        public const string SyncResultInfo = "SyncResultInfo";
        public const string SyncCompleted = "SyncCompleted";
        public const string UserQuestionResponse = "UserQuestionResponse";
        public const string RequestSyncStatusResponse = "RequestSyncStatusResponse";
        public const string SendPayloadResponse = "SendPayloadResponse";
        public const string SyncPayloadSummary = "SyncPayloadSummary";
        public const string GetPayloadResponse = "GetPayloadResponse";
        public const string CreateDatabaseObjectsResults = "CreateDatabaseObjectsResults";
        public const string MissingSyncPermissions = "MissingSyncPermissions";
        /// <summary>
        /// The value is TimeElapsed, which differs from the constant's name.
        /// </summary>
        public const string TrackElapsedTimeDefault = "TimeElapsed";
        public const string TrackStoredProcedureElapsedTime = "StoredProcedureElapsedTime";
        public const string DownloadingSyncInstaller = "DownloadingSyncInstaller";
        public const string ChangingCompanies = "ChangingCompanies";
    }
}
