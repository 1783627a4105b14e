/*
 * Captures six services once and, on each Make call, passes them with the caller's controller,
 * ActivityType and SyncType into a new ResponsibilitySyncActivity. The ActivityType given here
 * becomes that step's ResponsibilityActivityType, which WorkflowActivityViewModel reads back to
 * set its own ActivityType, and that value is what ResponsibilityBase announces when a card
 * starts.
 */
namespace Melvivex.Shadow.Domain
{
    using Client.Common.Enums;
    using Client.Integration;
    using Client.Integration.Activities;
    using Client.Integration.ViewModels;
    using Client.Integration.Workflow;
    using GalaSoft.MvvmLight.Messaging;
    using RalveVio.Core.Log;
    using Sync;
    using Sync.Services;

    /// <summary>
    /// Holds the shared services so each step needs only its controller, ActivityType and SyncType.
    /// Every call returns a new ResponsibilitySyncActivity that shares these service instances.
    /// </summary>
    public class SyncActivityFactory : ISyncActivityFactory
    {
        private readonly UserSession _userSession;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IMessenger _messenger;
        private readonly IRecentSyncTimesService _recentSyncTimesService;

        /// <summary>
        /// The arguments are not checked for null here: whatever is passed is stored and handed
        /// unchanged to every step made later.
        /// </summary>
        public SyncActivityFactory(
            UserSession userSession,
            IWorkflowManager workflowManager,
            ILogManager logManager,
            IWorkflowRenderer workflowRenderer,
            IMessenger messenger,            
            IRecentSyncTimesService recentSyncTimesService)
        {
            _userSession = userSession;
            _workflowManager = workflowManager;
            _logManager = logManager;
            _workflowRenderer = workflowRenderer;
            _messenger = messenger;
            _recentSyncTimesService = recentSyncTimesService;
        }

        /// <summary>
        /// The argument order differs from the constructor's: activityType comes before the recent
        /// sync times service and syncType comes last, matching the parameter list of
        /// ResponsibilitySyncActivity.
        /// </summary>
        public ISyncActivity Make(IWorkflowController controller, ActivityType activityType, SyncType syncType)
            => new ResponsibilitySyncActivity(
                _userSession,
                controller,
                _workflowManager,
                _logManager,
                _workflowRenderer,
                _messenger,
                activityType,
                _recentSyncTimesService,
                syncType);
    }
}
