/*
 * String keys for recording GP adapter failures, each named after an operation and an exception
 * kind, with each value equal to its own name. Because they are const, other assemblies compile
 * the value in, so changing a value requires rebuilding them. Because the values are literals
 * rather than nameof, renaming a constant keeps its old value.
 */
namespace Melvivex.Logging
{
    public static class GpExceptionInformationKeys
    {
        /// <summary>
        /// Log-on setup and log-on each have a pair of keys, one named for the Dynamics GP
        /// exception type and one for SQL exceptions.
        /// </summary>
        public const string GpLogOnSetupDynamicsGpException = "GpLogOnSetupDynamicsGpException";
        public const string GpLogOnSetupSqlException = "GpLogOnSetupSqlException";
        public const string GpLogOnDynamicsGpException = "GpLogOnDynamicsGpException";
        public const string GpLogOnSqlException = "GpLogOnSqlException";
        /// <summary>
        /// System database setup has the same GP and SQL pair.
        /// </summary>
        public const string GpSystemDbSetupDynamicsGpException = "GpSystemDbSetupDynamicsGpException";
        public const string GpSystemDbSetupSqlException = "GpSystemDbSetupSqlException";
        /// <summary>
        /// Keys from here through ValidationErrorsException are named after sync-run steps such as
        /// archiving, payload fetch and parsing, record processing, sending and status requests.
        /// </summary>
        public const string ArchiveFileCreationException = "ArchiveFileCreationException";
        public const string FailedRecordsException = "FailedRecordsException";
        public const string GenerateSyncPaymentsCommandRequestException = "GenerateSyncPaymentsCommandRequestException";
        public const string GetPayloadWebException = "GetPayloadWebException";
        public const string ParsePayloadDataProcessingException = "ParsePayloadDataProcessingException";
        public const string ParsePayloadXmlException = "ParsePayloadXmlException";
        public const string ProcessCustomerPaymentRecordSqlException = "ProcessCustomerPaymentRecordSqlException";
        public const string ProcessPaymentHistoryRecordSqlException = "ProcessPaymentHistoryRecordSqlException";
        public const string ProcessSyncResponseSqlException = "ProcessSyncResponseSqlException";
        public const string RequestBulkStatusWebException = "RequestBulkStatusWebException";
        public const string SendEmailStatisticsTelemetryException = "SendEmailStatisticsTelemetryException";
        public const string SendSyncPayloadWebException = "SendSyncPayloadWebException";
        public const string SetNextPaymentNumberSqlException = "SetNextPaymentNumberSqlException";
        public const string SyncIncompleteException = "SyncIncompleteException";
        public const string SyncTimedOutException = "SyncTimedOutException";
        public const string ValidationErrorsException = "ValidationErrorsException";
        /// <summary>
        /// The Verify keys pair FluentConfiguration and Sql variants, except
        /// VerifyUserCanConnectToSqlInstance, which has only the FluentConfiguration key.
        /// </summary>
        public const string VerifyDatabaseExistsFluentConfigurationException = "VerifyDatabaseExistsFluentConfigurationException";
        public const string VerifyDatabaseExistsSqlException = "VerifyDatabaseExistsSqlException";
        public const string VerifyGpUserHasAccessToVpSchemaFluentConfigurationException = "VerifyGpUserHasAccessToVpSchemaFluentConfigurationException";
        public const string VerifyGpUserHasAccessToVpSchemaSqlException = "VerifyGpUserHasAccessToVpSchemaSqlException";
        public const string VerifySyncObjectsExistFluentConfigurationException = "VerifySyncObjectsExistFluentConfigurationException";
        public const string VerifySyncObjectsExistSqlException = "VerifySyncObjectsExistSqlException";
        public const string VerifySysAdminCredentialsFluentConfigurationException = "VerifySysAdminCredentialsFluentConfigurationException";
        public const string VerifySysAdminCredentialsSqlException = "VerifySysAdminCredentialsSqlException";
        public const string VerifyUserCanConnectToSqlInstanceFluentConfigurationException = "VerifyUserCanConnectToSqlInstanceFluentConfigurationException";
        /// <summary>
        /// The last three keys stand alone, with no paired variant.
        /// </summary>
        public const string ExecuteDatabaseObjectUpdateQueriesException = "ExecuteDatabaseObjectUpdateQueriesException";
        public const string GetAdminSqlConnectionException = "GetAdminSqlConnectionException";
        public const string SyncArchiveCreateDirectoryException = "SyncArchiveCreateDirectoryException";
    }
}
