/*
 * Contract for creating the settings landing view model, so callers don't construct it themselves.
 */
using Melvivex.Shadow.Client.Common.ViewModels;

namespace Melvivex.Shadow.Client.GeneralSettings.ViewModels
{
    public interface ISettingsLandingViewModelFactory
    {
        SettingsLandingViewModel MakeSettingsLandingViewModel();
    }
}
