/*
 * Defines the invoices sync activity on top of SyncActivity. The constructor passes its
 * dependencies to the base, keeps the view model factory, and sets the display Title and Name.
 * ToolMenu builds its menu through that factory, and both the activity type and the sync type
 * overrides report Invoices.
 */
namespace Melvivex.Shadow.Client.Invoices
{
    using GalaSoft.MvvmLight.Messaging;

    using Melvivex.Shadow.Client.Common.Enums;
    using Melvivex.Shadow.Client.Integration;
    using Melvivex.Shadow.Client.Integration.Activities;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using RalveVio.Core.Log;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using Melvivex.Shadow.Client.Invoices.Controllers;

    public class InvoicesActivity : SyncActivity
    {
        private readonly SyncActivityViewModelFactory _syncActivityFactory;

        public InvoicesActivity(UserSession userSession, InvoicesController controller, SyncActivityViewModelFactory syncActivityFactory, IWorkflowManager workflowManager, ILogManager logManager, IWorkflowRenderer workflowRenderer, IMessenger messenger, IRecentSyncTimesService recentSyncTimesService)
            : base(userSession, controller, workflowManager, logManager, workflowRenderer, messenger, recentSyncTimesService)
        {
            _syncActivityFactory = syncActivityFactory;
            Title = "Invoices";
            Name = "Send Invoices";
        }

        public override ActivityViewModel ToolMenu()
        {
            // The factory supplies the messenger m, and the new menu is bound back to this same
            // activity instance.
            return _syncActivityFactory.Make(m => new InvoicesToolMenu(this, m));
        }

        protected override ActivityType ActivityType { get { return ActivityType.Invoices; } }

        protected override SyncType SyncType
        {
            get { return SyncType.Invoices; }
        }
    }
}
