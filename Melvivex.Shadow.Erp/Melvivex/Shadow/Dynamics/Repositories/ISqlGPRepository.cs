using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Melvivex.ContextData;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Enums;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    public interface ISqlGPRepository
    {
        /// <summary>
        /// Closes a session opened by OpenSyncSession.
        /// </summary>
        void CloseSyncSession(string vpUserId, int syncSessionId);
        /// <summary>
        /// Finds sync requests at the given REST stage.
        /// </summary>
        IEnumerable<SyncRequestInfo> FindSyncRequests(RestApiCode code);
        string UpdateEntityEmail(PartnerTypeEnum entityType, string entityKey, string emailAddress);

        /// <summary>
        ///     Get list of current visible records of VPGPVENDOR with the matching vendor ids
        /// </summary>
        /// <param name="delimitedVendorIds"></param>
        /// <returns></returns>
        IEnumerable<GPVendor> QueryGpVendorsByVendorIds(string delimitedVendorIds, string delimiter, int syncRequestId);

        /// <summary>
        /// Voucher numbers are passed as one delimited string, split on the given delimiter.
        /// </summary>
        IEnumerable<GPPayable> QueryGpPayablesByVoucherNumbers(string delimitedVoucherNumbers, string delimiter,
            int syncRequestId);

        /// <summary>
        /// The checkpoint token marks the last synced change for a sync type. It is advanced by
        /// UpdateSyncCheckpointToken.
        /// </summary>
        long GetCheckpointToken(string companyDatabase, string userId, string vpUserId, string syncTypeCode);

        string GetCompanySyncSetting(string settingName);

        bool GetGPPostingStatus(GPSettingsContext context);

        int GetLatestSchemaVersion();

        /// <summary>
        /// Settings are scoped to the combination of Melvivex user and GP user.
        /// </summary>
        string GetUserSyncSetting(string vpUserId, string gpUserId, string settingName);
        IEnumerable<GPSyncResult> GetSyncResultSummary(int syncRequestId);

        SyncResultMetadata GetSyncResultMetadata(int syncRequestId);

        /// <summary>
        ///     Use this method to retrieve the Melvivex Fee Vendor ID
        /// </summary>
        /// <param name="queryValue">Content of the query value.</param>
        /// <param name="isQueryByName">
        ///     Indicates whether query using Vendor ID or Vendor name.
        ///     True = Vendor Name, False = Vendor ID.
        /// </param>
        /// <returns>Returns a Melvivex Fee Vendor ID on success; empty string when no match was found.</returns>
        string GetMelvivexFeeVendor(string queryValue, bool isQueryByName);

        /// <summary>
        ///     Filtered time stamps for modified entity records in Dynamics GP where synctype is for example TimesheetCostregoverview
        /// </summary>
        /// <param name="syncTypeCode"></param>
        /// <returns></returns>
        FilteredEntityLastModifiedInGP GetFilteredEntityLastModifiedInGP(string syncTypeCode);

        /// <summary>
        /// Writes the polled items into the in-queue before PostProcessPolledQueueEntry runs.
        /// </summary>
        void InsertImportedQueueEntry<T>(IEnumerable<T> gpInQueueItems);

        /// <summary>
        ///     Routines requiring GP session that make final adjustments on TEXT fields or other details like nulls that can't be
        ///     handled by effeciently in parsing stage
        /// </summary>
        void PostProcessPolledQueueEntry();

        void InsertSyncHash(int syncRequestId, string entityType);

        /// <summary>
        /// Records the REST stage and the next URL to poll for one chunk.
        /// </summary>
        void UpdateSyncRequestStatus(int syncRequestId, int chunkId, int syncSessionId, RestApiCode apiCode, Uri nextUrl,
            string comment, string archivePath);

        /// <summary>
        /// Creates the request row whose id keys all the later per-request calls.
        /// </summary>
        SyncRequest InsertSyncRequestEntry(string gpSyncUser, SyncOption syncOption);

        /// <summary>
        ///     MOST like to be deprecated (06/23/2016) - see SPBS-3221, this method used to reset vendors hold flag and EFT
        ///     settings as well as it blocked them. We stopped resetting anything but hold-flags during the rewrite of general
        ///     vendor payment. They are now blocked indefinitely, unless manually unblocked.
        /// </summary>
        /// <param name="entityId"></param>
        void EnableVendor(string entityId);

        /// <summary>
        /// Returns the count reported by the store.
        /// </summary>
        int InsertUpdateSyncFilterSettings(IEnumerable<FilterSetting> filterSettings);

        void InsertUpdateSyncSettingForCompany(string name, string value, string description, string melvivexUserId);

        void InsertUpdateMelvivexFeeVendorFilterSetting(string key, string melvivexUserId);

        void InsertUpdateSyncSettingForUser(string name, string value, string description, string gpUserId,
            string melvivexUserId);

        /// <summary>
        /// Opens a session. It must be paired with CloseSyncSession.
        /// </summary>
        SyncSession OpenSyncSession(string vpUserId);

        /// <summary>
        ///     It is used when when Sync failed during upload
        /// </summary>
        /// <param name="syncRequestId"></param>
        void CloseUnsentSyncRequest(int syncRequestId);

        /// <summary>
        /// Returns the companies the user can access, keyed by string.
        /// </summary>
        IDictionary<string, string> QueryGpCompaniesForInitialization(string userId);

        /// <summary>
        ///     Query outgoing queue for Sync By Batch (Payable by Batch, Checks)
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Makes a database call to determine return value.")]
        IEnumerable<T> QueryOutQueueByFilters<T>(int syncRequestId, string userId, string vpUserId)
            where T : ErpDomainBase, new();

        /// <summary>
        ///     Use this method to remove all contents of VPOUT_PAYMENTCOMMAND.
        /// </summary>
        void EmptyOutQueuePaymentCommand();

        /// <summary>
        /// Restricts payment commands to the given batch and bank account.
        /// </summary>
        IEnumerable<GPPaymentCommand> QueryPaymentOutQueueByFilters(int syncRequestId, string batchName,
            string bankAccountId);

        SyncAgentVersionHistory QueryLatestSyncAgentVersion();

        IEnumerable<FilterSetting> QuerySyncFilterSetting();

        /// <summary>
        ///     Queries the in-queue of Vendor Payments.
        /// </summary>
        /// <param name="syncRequestId">The synchronize request identifier.</param>
        /// <returns></returns>
        IEnumerable<GPPayableCheck> QueryVerifiedPaymentHistoryQueue(int syncRequestId);

        /// <summary>
        ///     Queries the in-queue of Payments From Customer.
        /// </summary>
        /// <param name="syncRequestId">The synchronize request identifier.</param>
        /// <returns></returns>
        IEnumerable<GPPaymentFromCustomer> QueryVerifiedPaymentFromCustomerQueue(int syncRequestId);

        /// <summary>
        ///     Get Dexterity row IDs of all payment(history) sync records for a specified finished sync request. A result set
        ///     containing row ID of all the in-queue records will be return if there is no error reference.
        ///     Otherwise, empty result set is returned. If there is any error encountered during execution, the method returns
        ///     row IDs of those error records for the finished sync request.
        /// </summary>
        /// <param name="syncRequestId"></param>
        /// <returns></returns>
        IEnumerable<SyncResultWithDexterityRowIdInfo> GetDexterityRowIdsForFinishedVendorPaymentSync(int syncRequestId);

        /// <summary>
        /// Must run only after the request's data is saved, or the next sync skips records.
        /// </summary>
        void UpdateSyncCheckpointToken(string syncTypeCode, int syncRequestId, long checkpointToken);

        /// <summary>
        /// Validation depends on the record type passed as T.
        /// </summary>
        void ValidateFromMelvivexRecord<T>();

        /// <summary>
        ///     This method calls prcVendor_preprocessRecords which EFT_Format and Check_EFT_Format and move long 1-1000 version
        ///     into short 1-100 version
        /// </summary>
        /// <param name="syncRequestId"></param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Preproc")]
        void PreprocInboundPayables(int syncRequestId);

        /// <summary>
        ///     Saves the synchronize request artifacts to VPSH_SYNCREQUEST_CSV_IDX table.
        /// </summary>
        /// <param name="syncRequestId">The synchronize request identifier.</param>
        /// <param name="userId">The melvivex user identifier.</param>
        /// <param name="machineName">Name of the machine.</param>
        /// <param name="syncType">Type of the synchronize.</param>
        /// <param name="syncDirection">The synchronize direction.</param>
        /// <param name="csvFilePath">The CSV file path.</param>
        /// <param name="hasData">If set to <c>true</c> has data.</param>
        /// <param name="hasPayloadError">If set to <c>true</c> has payload error.</param>
        void SaveSyncRequestArtifacts(int syncRequestId, string userId, string machineName, string syncType,
            SyncDirection syncDirection, string csvFilePath, bool hasData, bool hasPayloadError);

        void SaveSyncRequestArtifacts(int syncRequestId, string userId, string machineName, string syncType,
            string processPath, bool hasProcessError);

        /// <summary>
        ///     Verifies the user has access to database.
        /// </summary>
        /// <param name="systemDsnName">Name of the system DSN.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="password">The password.</param>
        /// <param name="isGpUserAccount">If set to <c>true</c> [gp user account].</param>
        /// <returns></returns>
        bool VerifyUserCanConnectToSqlInstance(string systemDsnName, string databaseName, string userId, string password,
            bool isGpUserAccount);

        /// <summary>
        ///     Verifies the database exists.
        /// </summary>
        /// <param name="systemDsnName">Name of the system DSN.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        bool VerifyDatabaseExists(string systemDsnName, string databaseName, string userId, string password);

        /// <summary>
        ///     Verifies the sync objects exist.
        /// </summary>
        /// <returns></returns>
        bool VerifySyncObjectsExist();

        /// <summary>
        ///     Verifies that the given GP User has access to VP views within the system DB.
        /// </summary>
        /// <param name="systemDsnName"></param>
        /// <param name="databaseName"></param>
        /// <param name="gpUserName"></param>
        /// <param name="gpPassword"></param>
        /// <returns></returns>
        bool VerifyGpUserHasAccessToMelvivexSchema(string systemDsnName, string databaseName, string gpUserName,
            string gpPassword);

        /// <summary>
        ///     Verifies the system administrator credentials.
        /// </summary>
        /// <returns></returns>
        AdminCredentialsValidationResult VerifySysAdminCredentials();

        /// <summary>
        ///     Execute SQL Server database objects upgrade queries
        /// </summary>
        /// <param name="databaseName"></param>
        /// <param name="script"></param>
        void ExecuteDatabaseUpdateScript(string databaseName, string script);

        /// <summary>
        ///     This method rollback what has been completed in SQL data layer for a given sync request Id.
        /// </summary>
        /// <param name="syncRequestId">The synchronize request identifier.</param>
        void RollbackSyncRequest(int syncRequestId);

        GpDiscountSetting GetGpDiscountSetting();
        /// <summary>
        /// Collects filter statistics for the selected sync option.
        /// </summary>
        SyncFilterStats GetSyncFilterTelemetryData(SyncOptionsEnum currentOption);
        IEnumerable<T> QueryInQueueDomainItem<T>() where T : ErpDomainBase, new();
        /// <summary>
        /// action and batch record what happened to the archived open payable.
        /// </summary>
        void ArchiveInQueueOpenPayable(int id, string action, string batch);
        /// <summary>
        /// reasonInvalid explains why the payable was flagged invalid.
        /// </summary>
        void UpdateInQueueOpenPayableValidity(int id, bool isValid, string reasonInvalid);
        /// <summary>
        /// Translates an eConnect error code into readable text.
        /// </summary>
        string GetEConnectErrorDescription(int errorCode);
        void UpdateInboundPayablesSyncResults(int syncRequestId);
        /// <summary>
        /// When true, returns only batches tied to an Melvivex batch id.
        /// </summary>
        IEnumerable<ErpPaymentBatch> GetPaymentBatches(bool filterByMelvivexBatchId);
        /// <summary>
        /// May return null; GPProductVersionExtractor guards against that.
        /// </summary>
        GpProductVersion GetCompanyGpVersion();
    }
}
