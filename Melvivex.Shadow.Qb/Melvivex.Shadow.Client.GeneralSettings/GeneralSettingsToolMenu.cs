/*
 * Tool-menu view model for the settings activity. It adds nothing to ActivityViewModel except
 * reporting ActivityType.Settings, which matches GeneralSettingsActivity, the class that creates
 * it through its factory.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Client.Integration.Activities;
using Melvivex.Shadow.Client.Integration.ViewModels;

namespace Melvivex.Shadow.Client.GeneralSettings
{
  public class GeneralSettingsToolMenu : ActivityViewModel
  {
    public GeneralSettingsToolMenu(IMessenger messengerInstance, ISyncActivity activity) : base(messengerInstance, activity)
    {
    }

    public override ActivityType ActivityType
    {
      get { return ActivityType.Settings; }
    }
  }
}
