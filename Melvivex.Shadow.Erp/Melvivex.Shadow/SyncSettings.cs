/*
 * Exposes sync agent settings. User-editable values come from the shared UserSettings, and fixed
 * ones come from Settings.Default. Each setter compares first and writes the settings file only
 * when the value actually changes. Reading ApplicationInstanceId can also cause a write.
 */
namespace Melvivex.Shadow {
    using Core;

    public class SyncSettings : ISyncSettings {

        /// <summary>
        /// Same cached object that MelvivexContext holds, so saves from either class write the
        /// other's pending changes as well.
        /// </summary>
        private readonly UserSettings _userSettings = UserSettings.Initialize();


        private static class SettingNames {
            public const string IconRefreshInterval = "IconRefreshInterval";
            public const string SyncAgentName = "SyncAgentName";
        }


        public bool AllowLogSharing => _userSettings.AllowLogSharing;


        public double IconRefreshInterval => Settings.Default.IconRefreshInterval;


        public int PollingIntervalInMinutes => _userSettings.PollingIntervalInMinutes;


        public bool InitialSyncComplete => _userSettings.InitialSyncComplete;


        public string SyncAgentName => Settings.Default.SyncAgentName;


        public string UpdateOption => _userSettings.UpdateOption;


        public bool UseGui => _userSettings.UseGui;


        /// <summary>
        /// Generated on the first read and saved at once, so the id stays the same across restarts
        /// as long as the file survives.
        /// </summary>
        public string ApplicationInstanceId {
            get {
                if (string.IsNullOrEmpty(_userSettings.ApplicationInstanceId)) {
                    _userSettings.ApplicationInstanceId = CombGuidFactory.Create().ToString();
                    SaveUserSettings();
                }
                return _userSettings.ApplicationInstanceId;
            }
        }


        public void SetAllowLogSharing(bool value) {
            if (_userSettings.AllowLogSharing != value)
            {
                _userSettings.AllowLogSharing = value;
                SaveUserSettings();
            }
        }


        /// <summary>
        /// No range check here. A value below 1 is corrected to the default only when the file is
        /// next loaded, in a later process.
        /// </summary>
        public void SetPollingIntervalInMinutes(int pollingIntervalInMinutes) {
            if (_userSettings.PollingIntervalInMinutes != pollingIntervalInMinutes) {
                _userSettings.PollingIntervalInMinutes = pollingIntervalInMinutes;
                SaveUserSettings();
            }
        }


        public void SetInitialSyncComplete(bool completed) {
            if (_userSettings.InitialSyncComplete != completed) {
                _userSettings.InitialSyncComplete = completed;
                SaveUserSettings();
            }
        }


        /// <summary>
        /// Compared with string equality, so going from null to an empty string counts as a change
        /// and is saved.
        /// </summary>
        public void SetUpdateOption(string updateOption) {
            if (_userSettings.UpdateOption != updateOption) {
                _userSettings.UpdateOption = updateOption;
                SaveUserSettings();
            }
        }


        private void SaveUserSettings() {
            _userSettings.Save();
        }
    }
}
