/*
 * Defines the settings activity: it passes its services to SyncActivity, titles itself "Settings",
 * reports the Settings activity type with no sync type, and builds its tool menu through the
 * injected view-model factory.
 */
using Melvivex.Shadow.Client.GeneralSettings.Controllers;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.Activities;
using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Integration.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using RalveVio.Core.Log;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.GeneralSettings
{
  public class GeneralSettingsActivity : SyncActivity
  {
    /// <summary>
    /// Kept only to build the tool menu in ToolMenu.
    /// </summary>
    private readonly SyncActivityViewModelFactory _syncActivityViewModelFactory;

    public GeneralSettingsActivity(UserSession userSession,
      GeneralSettingsController controller,
      IWorkflowManager workflowManager,
      ILogManager logManager,
      IWorkflowRenderer workflowRenderer,
      IMessenger messengerInstance,
      SyncActivityViewModelFactory syncActivityViewModelFactory,
      IRecentSyncTimesService recentSyncTimesService) : base(userSession, controller, workflowManager, logManager, workflowRenderer, messengerInstance, recentSyncTimesService) 
    {
      _syncActivityViewModelFactory = syncActivityViewModelFactory;
      Title = "Settings";
    }
    protected override ActivityType ActivityType
    {
      get { return ActivityType.Settings; }
    }

    /// <summary>
    /// Returns SyncType.None, so the settings activity is tied to no sync type.
    /// </summary>
    protected override SyncType SyncType
    {
      get { return SyncType.None; }
    }

    public override ActivityViewModel ToolMenu()
    {
      // The factory supplies the messenger m, and the menu also gets this activity as its owner.
      return _syncActivityViewModelFactory.Make(m => new GeneralSettingsToolMenu(m, this)); 
    }
  }
}
