using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.Activities;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.RestoreLinks.Controllers;
using GalaSoft.MvvmLight.Messaging;
using RalveVio.Core.Log;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.RestoreLinks
{
  /// <summary>
  /// Restore-links entry of the settings menu: runs RestoreLinksController. Like the general
  /// settings it reports SyncType.None, because it relinks trading partners and syncs no documents.
  /// </summary>
  public class RestoreLinksActivity : SyncActivity
  {
    private readonly SyncActivityViewModelFactory _syncActivityViewModelFactory;

    public RestoreLinksActivity(UserSession userSession,
      RestoreLinksController controller,
      IWorkflowManager workflowManager,
      ILogManager logManager,
      IWorkflowRenderer workflowRenderer,
      IMessenger messengerInstance,
      SyncActivityViewModelFactory syncActivityViewModelFactory,
      IRecentSyncTimesService recentSyncTimesService) : base(userSession, controller, workflowManager, logManager, workflowRenderer, messengerInstance, recentSyncTimesService)
    {
      _syncActivityViewModelFactory = syncActivityViewModelFactory;
      Title = "Restore Links";
    }

    protected override ActivityType ActivityType
    {
      get { return ActivityType.Settings; }
    }

    protected override SyncType SyncType
    {
      get { return SyncType.None; }
    }

    public override ActivityViewModel ToolMenu()
    {
      return _syncActivityViewModelFactory.Make(m => new RestoreLinksToolMenu(m, this));
    }
  }
}
