using System.Collections.Generic;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Dynamics.Utilities
{
    /// <summary>
    /// Helper methods used during GP setup.
    /// </summary>
    public class GPSetupHelper : IGPSetupHelper
    {

        private const string CompanyDbName = "CompanyDbName";
        private const string CompanyDbNameDescription = "The company database name for GP.";

        /// <summary>
        /// Every query and save goes through this repository, which the constructor requires to be
        /// non-null.
        /// </summary>
        private readonly ISqlGPRepository _sqlGpRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="GPSetupHelper"/> class.
        /// </summary>
        /// <param name="sqlGpRepository">The SQL gp repository.</param>
        public GPSetupHelper(ISqlGPRepository sqlGpRepository)
        {
            sqlGpRepository.RequireNotNull("sqlGpRepository");
            _sqlGpRepository = sqlGpRepository;
        }

        /// <summary>
        /// Queries the gp companies.
        /// </summary>
        /// <param name="systemDbName">Name of the system database.</param>
        /// <returns></returns>
        public IDictionary<string, string> QueryGpCompaniesForInitialization(string systemDbName, string userId)
        {
            return _sqlGpRepository.QueryGpCompaniesForInitialization(userId);
        }

        /// <summary>
        /// Requires a valid system DSN entry exists.
        /// </summary>
        /// <param name="systemDsnName">Name of the system DSN.</param>
        /// <exception cref="DynamicsGPException"></exception>
        public void RequireValidSystemDsn(string systemDsnName)
        {
            // Presence of the DSN is the only check; whether it names a reachable server is left
            // to the connection checks.
            if (!SystemDsnHelper.VerifySystemDsn(systemDsnName))
            {
                throw new DynamicsGPException("Invalid GP Server.", GpErrorCode.GpValidationFailure);
            }
        }

        /// <summary>
        /// Verifies the user can connect to the SQL instance knowing the the specified GP database exists.
        /// </summary>
        /// <param name="systemDsnName">Name of the system DSN.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="gpUserName">Name of the gp user.</param>
        /// <param name="gpPassword">The gp password.</param>
        /// <param name="isGpUserAccount">if set to <c>true</c> [is gp user account].</param>
        /// <returns></returns>
        public bool VerifyUserCanConnectToSqlInstance(string systemDsnName, string databaseName, string gpUserName,
            string gpPassword, bool isGpUserAccount)
        {
            return _sqlGpRepository.VerifyUserCanConnectToSqlInstance(systemDsnName, databaseName, gpUserName, gpPassword, isGpUserAccount);
        }

        /// <summary>
        /// Verifies the specified database exists on the specified SQL server.
        /// </summary>
        /// <param name="systemDsnName">Name of the system DSN.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="gpUserName">Name of the gp user.</param>
        /// <param name="gpPassword">The gp password.</param>
        /// <returns></returns>
        public bool VerifyDatabaseExists(string systemDsnName, string databaseName, string gpUserName, string gpPassword)
        {

            return _sqlGpRepository.VerifyDatabaseExists(systemDsnName, databaseName, gpUserName, gpPassword);
        }

        /// <summary>
        /// Verifies the VP sa has access to GP user account.
        /// </summary>
        /// <param name="currentUser">The current user.</param>
        /// <param name="systemSqlDsn"></param>
        /// <param name="systemDbName"></param>
        /// <param name="currentUser"></param>
        /// <param name="currentUserPassword"></param>
        /// <returns></returns>
        public bool VerifyGpUserAccountHasAccessToMelvivexSchema(string systemSqlDsn, string systemDbName,
            string currentUser, string currentUserPassword)
        {
            return _sqlGpRepository.VerifyGpUserHasAccessToMelvivexSchema(systemSqlDsn, systemDbName, currentUser,
                currentUserPassword);
        }

        /// <summary>
        /// Gets the user company database name.
        /// </summary>
        /// <param name="melvivexUserId">The melvivex user id.</param>
        /// <param name="userId">The user id (SMTP email address).</param>
        /// <returns></returns>
        public string GetUserCompanyDbName(string melvivexUserId, string userId)
        {
            // The company database is kept as a per-user sync setting under the CompanyDbName key
            // written by InsertUpdateSyncSettingForUser.
            return _sqlGpRepository.GetUserSyncSetting(melvivexUserId, userId,  CompanyDbName);
        }

        /// <summary>
        /// Gets the Melvivex fee vendor id.
        /// </summary>
        /// <param name="companyDbName">Name of the company database.</param>
        /// <param name="melvivexUserId">The melvivex user id.</param>
        /// <param name="userId">The user id (SMTP email address).</param>
        /// <returns></returns>
        public string GetMelvivexFeeVendorId(string companyDbName,  string melvivexUserId, string userId)
        {
            // The lookup uses only the configured fee vendor name; companyDbName and the two user
            // ids are not used.
            return _sqlGpRepository.GetMelvivexFeeVendor(Resources.VPFeeVendorName, true);
        }

        /// <summary>
        /// Inserts the update sync setting for user.
        /// </summary>
        /// <param name="systemDb"></param>
        /// <param name="companyDb"></param>
        /// <param name="gpUserId">The gp user id.</param>
        /// <param name="melvivexUserId">The melvivex user id.</param>
        public void InsertUpdateSyncSettingForUser(string systemDb, string companyDb, string gpUserId, string melvivexUserId)
        {
            // Stores companyDb under the CompanyDbName key; systemDb is not used.
            _sqlGpRepository.InsertUpdateSyncSettingForUser(CompanyDbName, companyDb, CompanyDbNameDescription, gpUserId, melvivexUserId);
        }

        /// <summary>
        /// Updates the Melvivex fee vendor synchronize setting.
        /// </summary>
        /// <param name="companyDbName">Name of the company database.</param>
        /// <param name="melvivexUserId">The melvivex user id.</param>
        public void UpdateMelvivexFeeVendorSyncSetting(string companyDbName, string feeVendorId, string melvivexUserId)
        {
            // Saved as a company-wide setting, not per user; companyDbName is not used.
            _sqlGpRepository.InsertUpdateSyncSettingForCompany(Resources.VPFeeVendorSyncSettingName, feeVendorId, Resources.VPFeeVendorSyncSettingDescription, melvivexUserId);
        }

        /// <summary>
        /// Updates the melvivex fee vendor filter setting.
        /// </summary>
        /// <param name="feeVendorId">The fee vendor id.</param>
        /// <param name="melvivexUserId">The melvivex user id.</param>
        public void InsertUpdateMelvivexFeeVendorFilterSetting(string feeVendorId, string melvivexUserId)
        {
            _sqlGpRepository.InsertUpdateMelvivexFeeVendorFilterSetting(feeVendorId, melvivexUserId);
        }

    
        /// <summary>
        /// Validates the discount setup.
        /// </summary>
        /// <returns></returns>
        public bool ValidateDiscountSetup(out string warningMessage)
        {
            // Each side counts as set up only when all six flags hold: the available and taken
            // discount accounts must each be set up, active and allow account entry.
            var gpDiscountSetting = _sqlGpRepository.GetGpDiscountSetting();

            var isPayablesDiscountOk =
                gpDiscountSetting.IsPayablesDiscountAvailableAllowAccountEntry 
                && gpDiscountSetting.IsPayablesDiscountAvailableActive
                && gpDiscountSetting.IsPayablesDiscountAvailableSetup
                && gpDiscountSetting.IsPayablesDiscountTakenActive
                && gpDiscountSetting.IsPayablesDiscountTakenAllowAccountEntry
                && gpDiscountSetting.IsPayablesDiscountTakenSetup;

            var isReceivablesDiscountOk =
                gpDiscountSetting.IsSalesDiscountAvailableAllowAccountEntry
                && gpDiscountSetting.IsSalesDiscountAvailableActive
                && gpDiscountSetting.IsSalesDiscountAvailableSetup
                && gpDiscountSetting.IsSalesDiscountTakenActive
                && gpDiscountSetting.IsSalesDiscountTakenAllowAccountEntry
                && gpDiscountSetting.IsSalesDiscountTakenSetup;

            bool isDiscountSetupOk = true;
            warningMessage = string.Empty;
            // Both sides failing gives a single combined warning; otherwise the payables warning
            // is checked before the receivables one, so only one message is returned.
            if (!isReceivablesDiscountOk && !isPayablesDiscountOk)
            {
                isDiscountSetupOk = false; 
                warningMessage = Resources.NoDiscountAccountSetup;
            }
            else if (!isPayablesDiscountOk)
            {
                isDiscountSetupOk = false;
                warningMessage = Resources.AccountPayableDiscountAccountsNeedToBeSetup;
            }
            else if (!isReceivablesDiscountOk)
            {
                isDiscountSetupOk = false;
                warningMessage = Resources.AccountReceivableDiscountAccountsNeedToBeSetup;
            }
            // When this is true, warningMessage is always an empty string.
            return isDiscountSetupOk;
        }
    }
}
