/*
 * Setup-time GP helpers: finding a user's company database and fee vendor, listing companies,
 * verifying SQL connections, database existence and schema access, and saving sync and fee-vendor
 * settings.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Utilities
{
    public interface IGPSetupHelper
    {
        string GetUserCompanyDbName(string melvivexUserId, string userId);

        string GetMelvivexFeeVendorId(string companyDbName, string melvivexUserId, string userId);

        IDictionary<string, string> QueryGpCompaniesForInitialization(string systemDbName, string userId);

        bool VerifyUserCanConnectToSqlInstance(string systemDsnName, string databaseName, string gpUserName,
            string gpPassword, bool isGpUserAccount);

        void RequireValidSystemDsn(string systemDsnName);

        /// <summary>
        /// Takes the system and company database names, whereas ISqlGPRepository's method of this
        /// name takes a setting name, value and description.
        /// </summary>
        void InsertUpdateSyncSettingForUser(string systemDb, string companyDb, string gpUserId, string melvivexUserId);

        void UpdateMelvivexFeeVendorSyncSetting(string companyDbName, string feeVendorId, string melvivexUserId);

        void InsertUpdateMelvivexFeeVendorFilterSetting(string feeVendorId, string melvivexUserId);

        bool VerifyDatabaseExists(string systemDsnName, string databaseName, string gpUserName, string gpPassword);

        bool VerifyGpUserAccountHasAccessToMelvivexSchema(string systemSqlDsn, string systemDbName, string currentUser,
            string currentUserPassword);

        /// <summary>
        /// Any warning text comes back through warningMessage alongside the bool result.
        /// </summary>
        bool ValidateDiscountSetup(out string warningMessage);
    }
}
