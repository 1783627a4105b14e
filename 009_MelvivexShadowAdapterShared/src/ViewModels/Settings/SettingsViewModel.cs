using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels.Settings
{
    /// <summary>
    /// The settings screen; <see cref="TabIndex"/> is the tab it opens on (SettingsTabEnum's value).
    /// Its tabs (general, trading-partner filters, payment batches) are not written yet.
    /// </summary>
    public class SettingsViewModel : ShadowViewModelBase
    {
        private int _tabIndex;

        public int TabIndex
        {
            get { return _tabIndex; }
            set { Set(() => TabIndex, ref _tabIndex, value); }
        }
    }
}
