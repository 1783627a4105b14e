/*
 * Exposes ERP sync settings as typed properties stored in one UserSettings instance's
 * AccountingPackageConfig dictionary, each keyed by its own property name through nameof. Every
 * setter goes through UpdateSetting, which writes the entry and saves the settings immediately, so
 * each assignment is persisted. Three getters, for retry interval, SQL timeout and chunk size,
 * enforce a minimum by replacing a too-small stored value with a default and writing it back.
 * SyncSessionId is the only property kept in memory and never saved.
 */
using Melvivex.Extensions;

namespace Melvivex.Shadow.Core.Shadow.ContextData
{
    public abstract class ErpSettingsContextBase : IErpSettingsContext
    {
        /// <summary>
        /// Loaded once per instance; every property reads and writes this same settings object.
        /// </summary>
        private readonly UserSettings _userSettings = UserSettings.Initialize();

        public UserSettings UserSettings => _userSettings;

        public virtual bool IsInitialized
        {
            get { return this.UserSettings.AccountingPackageConfig.ValueOrDefault<string, bool>(nameof(this.IsInitialized)); }
            set { this.UpdateSetting(nameof(this.IsInitialized), value); }
        }

        public string ArchivePath
        {
            get { return this.UserSettings.AccountingPackageConfig.ValueOrDefault<string, string>(nameof(this.ArchivePath)); }
            set { this.UpdateSetting(nameof(this.ArchivePath), value); }
        }

        public string SystemSqlDsn
        {
            get { return this.UserSettings.AccountingPackageConfig.ValueOrDefault<string, string>(nameof(this.SystemSqlDsn)); }
            set { this.UpdateSetting(nameof(this.SystemSqlDsn), value); }
        }

        public int SyncRetryInMinutes
        {
            get
            {
                var value = this.UserSettings.AccountingPackageConfig.ValueOrDefault<string, int>(nameof(this.SyncRetryInMinutes));
                // A stored value below 5, including 0 or a missing entry read as 0, becomes 30 and
                // is saved at once, so a plain read can trigger a save; for example, a stored 3
                // returns 30.
                if (value < 5)
                {
                    value = 30;

                    this.SyncRetryInMinutes = value;
                }
                return value;
            }
            set { this.UpdateSetting(nameof(this.SyncRetryInMinutes), value); }
        }

        public bool IsUserVerifiedToBeInMelvivexRole
        {
            get
            {
                return this.UserSettings.AccountingPackageConfig.ValueOrDefault<string, bool>(
                    nameof(this.IsUserVerifiedToBeInMelvivexRole));
            }

            set { this.UpdateSetting(nameof(this.IsUserVerifiedToBeInMelvivexRole), value); }
        }

        public DbObjectsVerifyResult SyncObjectsExist
        {
            get
            {
                return this.UserSettings.AccountingPackageConfig.ValueOrDefault<string, DbObjectsVerifyResult>(nameof(this.SyncObjectsExist));
            }

            set { this.UpdateSetting(nameof(this.SyncObjectsExist), value); }
        }

        public int PollingWaitingTimeInSeconds
        {
            get
            {
                return this.UserSettings.AccountingPackageConfig.ValueOrDefault<string, int>(nameof(this.PollingWaitingTimeInSeconds));
            }

            set { this.UpdateSetting(nameof(this.PollingWaitingTimeInSeconds), value); }
        }

        /// <summary>
        /// Held only on this instance, not written to AccountingPackageConfig, so it is lost when
        /// the instance goes away.
        /// </summary>
        public int SyncSessionId
        {
            get;
            set;
        }

        public int SqlTimeoutInSeconds
        {
            get
            {
                var value = UserSettings.AccountingPackageConfig.ValueOrDefault<string, int>(nameof(SqlTimeoutInSeconds));
                // Values under 300 are replaced by 1200 and saved; for example, 299 returns 1200,
                // while 300 is returned unchanged.
                if (value < 300)
                {
                    value = 1200;

                    this.SqlTimeoutInSeconds = value;
                }

                return value;
            }
            set { this.UpdateSetting(nameof(this.SqlTimeoutInSeconds), value); }
        }

        public int RequestChunkSize
        {
            get
            {
                var value = UserSettings.AccountingPackageConfig.ValueOrDefault<string, int>(nameof(RequestChunkSize));
                // Values under 1000 become 2000 and are saved; for example, 500 returns 2000,
                // while 1000 stays 1000.
                if (value < 1000)
                {
                    value = 2000;

                    RequestChunkSize = value;
                }

                return value;
            }
            set { this.UpdateSetting(nameof(this.RequestChunkSize), value); }
        }

        /// <summary>
        /// Every setter funnels here, so each property assignment writes its entry under the given
        /// name and then calls Save straight away.
        /// </summary>
        protected void UpdateSetting(string name, object value)
        {
            UserSettings.AccountingPackageConfig[name] = value;
            UserSettings.Save();
        }
    }
}
