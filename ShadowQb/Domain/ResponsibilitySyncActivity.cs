/*
 * A workflow step for a responsibility card whose activity type and sync type are chosen by the
 * caller at construction rather than fixed by a subclass, with the activity type also exposed
 * publicly through ResponsibilityActivityType. It has no tool menu, because ToolMenu always throws
 * NotSupportedException, so it cannot be given to code that builds menus from activities, such as
 * the settings factory that calls ToolMenu on each one.
 */
namespace Melvivex.Shadow.Domain
{
    using System;
    using Client.Common.Enums;
    using Client.Integration;
    using Client.Integration.Activities;
    using Client.Integration.ViewModels;
    using Client.Integration.Workflow;
    using GalaSoft.MvvmLight.Messaging;
    using RalveVio.Core.Log;
    using Sync;
    using Sync.Services;

    public class ResponsibilitySyncActivity : SyncActivity
    {
        public ResponsibilitySyncActivity(
            UserSession userSession,
            IWorkflowController controller,
            IWorkflowManager workflowManager,
            ILogManager logManager,
            IWorkflowRenderer workflowRenderer,
            IMessenger messengerInstance,
            ActivityType activityType,
            IRecentSyncTimesService recentSyncTimesService,
            SyncType syncType)
            : base(
                userSession,
                controller,
                workflowManager,
                logManager,
                workflowRenderer,
                messengerInstance,
                recentSyncTimesService)
        {
            ActivityType = activityType;
            SyncType = syncType;
        }

        /// <summary>
        /// These get-only overrides are backed by the constructor arguments, so both values stay
        /// fixed for the object's lifetime.
        /// </summary>
        protected override ActivityType ActivityType { get; }

        /// <summary>
        /// The card type this step was built for, read by its view model.
        /// </summary>
        public ActivityType ResponsibilityActivityType => ActivityType;

        protected override SyncType SyncType { get; }

        public override ActivityViewModel ToolMenu()
        {
            throw new NotSupportedException();
        }
    }
}
