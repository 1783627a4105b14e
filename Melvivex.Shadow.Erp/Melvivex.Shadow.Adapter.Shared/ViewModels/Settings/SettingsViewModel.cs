/*
 * Backs the settings screen, holding the vendor and customer tabs and the sync filter list. Only
 * LoadSyncFilterCommand loads the filters. SaveSyncFilterCommand writes just the changed ones,
 * clears their dirty flags and sends SyncFilterSavedMessage; it is enabled only while a loaded
 * filter is dirty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels.Settings
{
    /// <summary>
    /// The settings screen; <see cref="TabIndex"/> is the tab it opens on (SettingsTabEnum's value):
    /// the vendors and customers that sync (payables and receivables tabs) and the sync filter
    /// settings, the payment batches shown among them.
    /// </summary>
    public class SettingsViewModel : ShadowViewModelBase
    {
        private readonly ISyncFilterSettingsService _syncFilterSettingsService;
        private int _tabIndex;
        /// <summary>
        /// Null until LoadSyncFilter runs, which keeps the save command disabled.
        /// </summary>
        private IEnumerable<FilterSettingViewModel> _filterSettings;

        public SettingsViewModel(IMessenger messenger, VendorSettingViewModel vendorSettings, CustomerSettingViewModel customerSettings,
            ISyncFilterSettingsService syncFilterSettingsService)
            : base(messenger)
        {
            VendorSettings = vendorSettings;
            CustomerSettings = customerSettings;
            _syncFilterSettingsService = syncFilterSettingsService;
            LoadSyncFilterCommand = new RelayCommand(LoadSyncFilter);
            SaveSyncFilterCommand = new RelayCommand(SaveSyncFilter, () => FilterSettings != null && FilterSettings.Any(x => x.IsDirty));
        }

        public int TabIndex
        {
            get { return _tabIndex; }
            set { Set(() => TabIndex, ref _tabIndex, value); }
        }

        public EntitySettingViewModel VendorSettings { get; }

        public EntitySettingViewModel CustomerSettings { get; }

        public IEnumerable<FilterSettingViewModel> FilterSettings
        {
            get { return _filterSettings; }
            private set { Set(() => FilterSettings, ref _filterSettings, value); }
        }

        public ICommand LoadSyncFilterCommand { get; }

        public ICommand SaveSyncFilterCommand { get; }

        private void LoadSyncFilter()
        {
            // ToList builds the view models once; a lazy query would create new ones on each
            // enumeration and lose their IsDirty flags.
            FilterSettings = _syncFilterSettingsService.QuerySyncFilterSetting().Select(x => new FilterSettingViewModel(x)).ToList();
        }

        private void SaveSyncFilter()
        {
            // Only dirty entities are sent. If the service throws, the flags stay set and no
            // message goes out, so the user can save again.
            _syncFilterSettingsService.InsertUpdateSyncFilterSettings(FilterSettings.Where(x => x.IsDirty).Select(x => x.FilterSettingEntity).ToList());
            // Cleared only after the save, so the command stays disabled until the next edit.
            FilterSettings.ToList().ForEach(x => x.IsDirty = false);
            MessengerInstance.Send(new SyncFilterSavedMessage());
        }
    }
}
