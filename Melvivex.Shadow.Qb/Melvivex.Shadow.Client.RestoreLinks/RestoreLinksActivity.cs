/*
 * Builds a settings-menu activity on the shared SyncActivity base. The constructor hands every
 * dependency except the view-model factory to the base and sets the title. The overrides report a
 * settings activity with no sync type, and ToolMenu asks the factory for a view model whose menu
 * is a RestoreLinksToolMenu bound to this activity.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.Activities;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.RestoreLinks.Controllers;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.RestoreLinks
{
    /// <summary>
    /// Settings activity that runs the restore-links workflow from the settings menu; like the
    /// general settings it edits links and runs no sync of its own.
    /// </summary>
    public class RestoreLinksActivity : SyncActivity
    {
        /// <summary>
        /// Kept only for ToolMenu, since the base class never receives it.
        /// </summary>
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
            Title = "Restore links";
        }

        protected override ActivityType ActivityType
        {
            get { return ActivityType.Settings; }
        }

        protected override SyncType SyncType
        {
            get { return SyncType.None; }
        }

        /// <summary>
        /// The factory supplies the model m to the lambda, which pairs it with this activity in a
        /// RestoreLinksToolMenu.
        /// </summary>
        public override ActivityViewModel ToolMenu()
        {
            return _syncActivityViewModelFactory.Make(m => new RestoreLinksToolMenu(m, this));
        }
    }
}
