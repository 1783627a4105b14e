/*
 * Wraps one AutoSyncSetting for the switch list. IsEnabled reads and writes the wrapped object
 * itself, so saving the list of AutoSyncSetting values carries the toggles.
 */
using Melvivex.Shadow.Domain.Sync.AutoSyncSettings;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.GeneralSettings.ViewModels
{
  public class AutoSyncSettingViewModel
  {
    public AutoSyncSettingViewModel(AutoSyncSetting autoSyncSetting)
    {
      autoSyncSetting.RequireNotNull("autoSyncSetting");
      AutoSyncSetting = autoSyncSetting;
    }
    public AutoSyncSetting AutoSyncSetting { get; }

    public string Name => AutoSyncSetting.Name;

    public AutoSyncType ControllerName => AutoSyncSetting.ControllerName;

    public bool IsEnabled
    {
      get { return AutoSyncSetting.IsEnabled; }
      set
      {
        // An equal value leaves the wrapped setting untouched.
        if (AutoSyncSetting.IsEnabled == value) return;
        AutoSyncSetting.IsEnabled = value;
      }
    }
  }
}
