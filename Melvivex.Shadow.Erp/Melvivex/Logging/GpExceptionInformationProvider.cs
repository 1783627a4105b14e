/*
 * Supplies a fixed table that pairs exception keys, such as GpLogOnSqlException or
 * SyncTimedOutException, with a GP-prefixed code and a message read from
 * GpExceptionInformationResources. It hands that table to the SharedExceptionInformationProvider
 * it inherits from. The table is an instance field, so it is built anew for each instance, before
 * any constructor body runs. The constructor then passes it to AppendToExceptionInformationStore.
 * Keys are plain strings compared with the default comparer, so a key only matches text spelled
 * and cased exactly the same. GpTelemetryPublisher takes this class as its exception information
 * provider and forwards it to its own base.
 */
using System.Collections.Generic;
using Melvivex.Properties;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders;

namespace Melvivex.Logging
{
    /// <summary>
    /// Declares only the table and the constructor; every other member comes from
    /// SharedExceptionInformationProvider. To add an error, add one entry to
    /// _gpExceptionInformation with a new key, a code and a resource string. The table holds 34
    /// entries with codes from GP3002 to GP3039, and each code appears only once in it. GP3009,
    /// GP3010, GP3014 and GP3015 do not appear. A new code should be one not already present here.
    /// Since the public parameterless constructor is the only one, every instance carries the same
    /// entries.
    /// </summary>
    public class GpExceptionInformationProvider : SharedExceptionInformationProvider
    {
        /// <summary>
        /// Maps each key to an IncompleteExceptionInformation built from a code and a message. The
        /// collection initializer calls Dictionary.Add for each entry, so a repeated key throws
        /// ArgumentException when an instance is constructed. Because no comparer is passed,
        /// lookups are case-sensitive. Many keys put a failure kind after a step name, and one step
        /// can own several entries. VerifyDatabaseExists has FluentConfigurationException as GP3028
        /// and SqlException as GP3029, and GpLogOn has DynamicsGpException as GP3004 and
        /// SqlException as GP3005. Each message is read from GpExceptionInformationResources once
        /// per instance, when this initializer runs, not at each lookup.
        /// </summary>
        private readonly Dictionary<string, ExceptionInformationProvider.IncompleteExceptionInformation>
            _gpExceptionInformation = new Dictionary<string, ExceptionInformationProvider.IncompleteExceptionInformation>
            {
                {
                    "GpLogOnSetupDynamicsGpException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3002",
                        GpExceptionInformationResources.GpLogOnSetupDynamicsGpExceptionMessage)
                },
                {
                    "GpLogOnSetupSqlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3003",
                        GpExceptionInformationResources.GpLogOnSetupSqlExceptionMessage)
                },
                {
                    "GpLogOnDynamicsGpException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3004",
                        GpExceptionInformationResources.GpLogOnDynamicsGpExceptionMessage)
                },
                {
                    "GpLogOnSqlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3005",
                        GpExceptionInformationResources.GpLogOnSqlExceptionMessage)
                },
                {
                    "GpSystemDbSetupDynamicsGpException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3006",
                        GpExceptionInformationResources.GpSystemDbSetupDynamicsGpExceptionMessage)
                },
                {
                    "GpSystemDbSetupSqlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3007",
                        GpExceptionInformationResources.GpSystemDbSetupSqlExceptionMessage)
                },
                {
                    "ArchiveFileCreationException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3008",
                        GpExceptionInformationResources.ArchiveFileCreationExceptionMessage)
                },
                {
                    "FailedRecordsException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3011",
                        GpExceptionInformationResources.FailedRecordsExceptionMessage)
                },
                {
                    "GenerateSyncPaymentsCommandRequestException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3012",
                        GpExceptionInformationResources.GenerateSyncPaymentsCommandRequestExceptionMessage)
                },
                {
                    "GetPayloadWebException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3013",
                        GpExceptionInformationResources.GetPayloadWebExceptionMessage)
                },
                {
                    "ParsePayloadDataProcessingException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3016",
                        GpExceptionInformationResources.ParsePayloadDataProcessingExceptionMessage)
                },
                {
                    "ParsePayloadXmlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3017",
                        GpExceptionInformationResources.ParsePayloadXmlExceptionMessage)
                },
                {
                    "ProcessCustomerPaymentRecordSqlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3018",
                        GpExceptionInformationResources.ProcessCustomerPaymentRecordSqlExceptionMessage)
                },
                {
                    "ProcessPaymentHistoryRecordSqlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3019",
                        GpExceptionInformationResources.ProcessPaymentHistoryRecordSqlExceptionMessage)
                },
                {
                    "ProcessSyncResponseSqlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3020",
                        GpExceptionInformationResources.ProcessSyncResponseSqlExceptionMessage)
                },
                {
                    "RequestBulkStatusWebException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3021",
                        GpExceptionInformationResources.RequestBulkStatusWebExceptionMessage)
                },
                {
                    "SendEmailStatisticsTelemetryException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3022",
                        GpExceptionInformationResources.SendEmailStatisticsTelemetryExceptionMessage)
                },
                {
                    "SendSyncPayloadWebException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3023",
                        GpExceptionInformationResources.SendSyncPayloadWebExceptionMessage)
                },
                {
                    "SetNextPaymentNumberSqlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3024",
                        GpExceptionInformationResources.SetNextPaymentNumberSqlExceptionMessage)
                },
                {
                    "SyncIncompleteException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3025",
                        GpExceptionInformationResources.SyncIncompleteExceptionMessage)
                },
                {
                    "SyncTimedOutException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3026",
                        GpExceptionInformationResources.SyncTimedOutExceptionMessage)
                },
                {
                    "ValidationErrorsException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3027",
                        GpExceptionInformationResources.ValidationErrorsExceptionMessage)
                },
                {
                    "VerifyDatabaseExistsFluentConfigurationException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3028",
                        GpExceptionInformationResources
                            .VerifyDatabaseExistsFluentConfigurationExceptionMessage)
                },
                {
                    "VerifyDatabaseExistsSqlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3029",
                        GpExceptionInformationResources.VerifyDatabaseExistsSqlExceptionMessage)
                },
                {
                    "VerifyGpUserHasAccessToVpSchemaFluentConfigurationException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3030",
                        GpExceptionInformationResources
                            .VerifyGpUserHasAccessToVpSchemaFluentConfigurationExceptionMessage)
                },
                {
                    "VerifyGpUserHasAccessToVpSchemaSqlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3031",
                        GpExceptionInformationResources.VerifyGpUserHasAccessToVpSchemaSqlExceptionMessage)
                },
                {
                    "VerifySyncObjectsExistFluentConfigurationException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3032",
                        GpExceptionInformationResources
                            .VerifySyncObjectsExistFluentConfigurationExceptionMessage)
                },
                {
                    "VerifySyncObjectsExistSqlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3033",
                        GpExceptionInformationResources.VerifySyncObjectsExistSqlExceptionMessage)
                },
                {
                    "VerifySysAdminCredentialsFluentConfigurationException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3034",
                        GpExceptionInformationResources
                            .VerifySysAdminCredentialsFluentConfigurationExceptionMessage)
                },
                {
                    "VerifySysAdminCredentialsSqlException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3035",
                        GpExceptionInformationResources.VerifySysAdminCredentialsSqlExceptionMessage)
                },
                {
                    "VerifyUserCanConnectToSqlInstanceFluentConfigurationException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3036",
                        GpExceptionInformationResources
                            .VerifyUserCanConnectToSqlInstanceFluentConfigurationExceptionMessage)
                },
                {
                    "ExecuteDatabaseObjectUpdateQueriesException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3037",
                        GpExceptionInformationResources.ExecuteDatabaseObjectUpdateQueriesExceptionMessage)
                },
                {
                    "GetAdminSqlConnectionException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3038",
                        GpExceptionInformationResources.GetAdminSqlConnectionExceptionMessage)
                },
                {
                    "SyncArchiveCreateDirectoryException",
                    new ExceptionInformationProvider.IncompleteExceptionInformation("GP3039",
                        GpExceptionInformationResources.SyncArchiveCreateDirectoryExceptionMessage)
                }
            };

        /// <summary>
        /// This constructor takes no arguments and is the only one. By the time its body runs, C#
        /// has already run the field initializer, which happens even before the
        /// SharedExceptionInformationProvider constructor, so the table is fully built here. A
        /// duplicate key in the initializer, or an exception while reading a resource message,
        /// surfaces as an exception from this constructor. No partly built provider is ever
        /// returned.
        /// </summary>
        public GpExceptionInformationProvider()
        {
            // Passes the whole table in one call with no filtering, so all 34 entries reach the
            // inherited AppendToExceptionInformationStore. How keys already present in the store
            // are treated is decided by that method, not here. This is the last step of
            // construction, so by the time new GpExceptionInformationProvider() returns, the
            // entries have been handed over. The field is readonly and this class does not touch
            // it again after this call.
            AppendToExceptionInformationStore(_gpExceptionInformation);
        }
    }
}
