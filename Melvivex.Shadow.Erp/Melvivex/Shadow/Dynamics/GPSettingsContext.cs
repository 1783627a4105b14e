/*
 * Exposes GP-specific settings kept in the user's accounting package configuration. Most
 * properties read a string key from that dictionary and write through UpdateSetting. The company
 * list is stored as a list of string dictionaries and converted to and from GpSettingsCompany
 * arrays. Marking the context initialized copies the current connection details into the
 * configuration. The explicit interface members pass inherited settings through
 * IGPSettingsContext.
 */
namespace Melvivex.Shadow.Dynamics
{
    using Castle.Core.Internal;
    using Melvivex.ContextData;
    using Melvivex.Extensions;
    using CommonServiceLocator;
    using Shadow.Core.Shadow.ContextData;
    using System.Collections.Generic;
    using System.Linq;

    public class GPSettingsContext : ErpSettingsContextBase, IGPSettingsContext
    {
        #region Implementation of IGPSettingsContext

        public string CurrentUser
        {
            get
            {
                return UserSettings.AccountingPackageConfig.ValueOrDefault<string, string>("CurrentUser");
            }
            set
            {
                UpdateSetting("CurrentUser", value);
            }
        }

        public GpSettingsCompany[] SyncGpToMelvivexSettingsCompanies
        {
            get
            {
                // The stored value must be exactly a List<Dictionary<string,string>>. Any other
                // type makes the as cast yield null, and the getter then returns null.
                var settingsCompanies =
                    UserSettings.AccountingPackageConfig.ValueOrDefault<string, object>(
                        "GpToMelvivexCompanies") as List<Dictionary<string, string>>;

                if (settingsCompanies == null)
                {
                    return null;
                }

                // Each entry needs both the CompanyName and CompanyDbName keys. The Dictionary
                // indexer throws KeyNotFoundException if either one is missing.
                return
                    settingsCompanies.Select(
                        settingsCompany =>
                            new GpSettingsCompany
                            {
                                GpCompanyName = settingsCompany["CompanyName"],
                                CompanyDbName = settingsCompany["CompanyDbName"]
                            }).ToArray();

            }
            set
            {
                // Assigning null stores an empty list rather than removing the key, so the getter
                // then returns an empty array, not null.
                var nodes = value?.Select(settingsCompany =>
                                        new Dictionary<string, string>
                                        {
                                            {"CompanyName", settingsCompany.GpCompanyName},
                                            {"CompanyDbName", settingsCompany.CompanyDbName}
                                        }).ToList() ?? new List<Dictionary<string, string>>();
                UpdateSetting("GpToMelvivexCompanies",  nodes);
            }
        }

        /// <summary>
        /// Kept only in memory on this object; unlike the other properties, it is not written to
        /// the configuration.
        /// </summary>
        public string CurrentUserPassword { get; set; }


        public string SystemDbName
        {
            get
            {
                return UserSettings.AccountingPackageConfig.ValueOrDefault<string, string>("SystemDbName");
            }
            set
            {
                UpdateSetting("SystemDbName", value);
            }
        }

        public string LastLogOnUser
        {
            get
            {
                return UserSettings.AccountingPackageConfig.ValueOrDefault<string, string>("LastLogOnUser");
            }

            set
            {
                UpdateSetting("LastLogOnUser", value);
            }
        }

        #endregion

        #region Overrides of ErpSettingsContextBase

        public override bool IsInitialized
        {
            get
            {
                // Also requires at least one configured company on top of the base state.
                // IsNullOrEmpty treats a null array as empty.
                return base.IsInitialized && !SyncGpToMelvivexSettingsCompanies.IsNullOrEmpty();
            }
            set
            {
                // Connection details are copied only on the change from not initialized to
                // initialized. Setting true again, or setting false, leaves the configuration as
                // it is.
                if (value && !IsInitialized)
                {
                    //we need to grab this information from the start because once the settings are set, we do not have context now for these settings
                    var connectionContextData = ServiceLocator.Current.GetInstance<IGPConnectionContextData>();
                    // Written straight into the dictionary rather than through UpdateSetting. This
                    // includes CompanyDbName and SystemSqlDsn, keys that no property of this class
                    // exposes. CurrentUser and LastLogOnUser both start out as the connected user.
                    UserSettings.AccountingPackageConfig["CompanyDbName"] = connectionContextData.CompanyDbName;
                    UserSettings.AccountingPackageConfig["SystemDbName"] = connectionContextData.SystemDbName;
                    UserSettings.AccountingPackageConfig["SystemSqlDsn"] = connectionContextData.SystemSqlDsn;
                    UserSettings.AccountingPackageConfig["CurrentUser"] = connectionContextData.User;
                    UserSettings.AccountingPackageConfig["LastLogOnUser"] = connectionContextData.User;
                }

                // Set only after the copy, so the IsInitialized check above still saw the state
                // from before this assignment.
                base.IsInitialized = value;
            }
        }

        #endregion

        #region Explicit Interface Members

        /// <summary>
        /// These explicit implementations forward to inherited members so that they can be reached
        /// through IGPSettingsContext.
        /// </summary>
        UserSettings IGPSettingsContext.UserSettings
        {
            get { return UserSettings; }
        }

        int IGPSettingsContext.SyncRetryInMinutes
        {
            get { return SyncRetryInMinutes; }
            set { SyncRetryInMinutes = value; }
        }

        bool IGPSettingsContext.IsUserVerifiedToBeInMelvivexRole
        {
            get { return IsUserVerifiedToBeInMelvivexRole; }
            set { IsUserVerifiedToBeInMelvivexRole = value; }
        }

        DbObjectsVerifyResult IGPSettingsContext.SyncObjectsExist
        {
            get { return SyncObjectsExist; }
            set { SyncObjectsExist = value; }
        }

        int IGPSettingsContext.PollingWaitingTimeInSeconds
        {
            get { return PollingWaitingTimeInSeconds; }
            set { PollingWaitingTimeInSeconds = value; }
        }

        int IGPSettingsContext.SyncSessionId
        {
            get { return SyncSessionId; }
            set { SyncSessionId = value; }
        }

        int IGPSettingsContext.SqlTimeoutInSeconds
        {
            get { return SqlTimeoutInSeconds; }
            set { SqlTimeoutInSeconds = value; }
        }

        int IGPSettingsContext.RequestChunkSize
        {
            get { return RequestChunkSize; }
            set { RequestChunkSize = value; }
        }

        #endregion
    }
}
