/*
 * Base for a dashboard card that groups workflow activities, runs the selected ones in order and
 * hides itself while a responsibility of another type is running. Cards coordinate only through
 * the messenger: starting one broadcasts a begin message, and every registered card, this one
 * included, compares that message's activity type with its own type. The end message, sent from a
 * finally block, restores any hidden card. End-of-sync-activity messages refresh each activity's
 * last sync time from the recent sync times service.
 */
namespace Melvivex.Shadow.Domain
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Client.Common.Enums;
    using Client.Common.Messages;
    using Client.Integration.Activities;
    using Client.Integration.ViewModels;
    using Client.Integration.Workflow;
    using Configuration;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Messaging;
    using Messages;
    using RalveVio.Core.CodeContracts;
    using Sync.Services;
    using ViewModels;

    public abstract class ResponsibilityBase : ObservableObject, IAccountingResponsibility
    {
        protected UserSettings UserSettings { get; } = UserSettings.Initialize();
        public abstract string ResponsibilityTitle { get; }
        public abstract ActivityType ResponsibilityType { get; }
        public StartResponsibilityViewModel StartResponsibilityViewModel { get; }
        public List<WorkflowActivityViewModel> WorkflowActivities { get; } = new List<WorkflowActivityViewModel>();
        /// <summary>
        /// Builds a new filtered list on every read, so callers get a snapshot; the matching Has
        /// properties rerun the filter each time they are read.
        /// </summary>
        public List<WorkflowActivityViewModel> ToMelvivexActivities
        {
            get
            {
                return
                    WorkflowActivities.Where(x => x.SyncDirection == SyncDirection.ToMelvivex)
                        .ToList();
            }
        }

        public bool HasToMelvivexActivities => ToMelvivexActivities.Any();

        public List<WorkflowActivityViewModel> ToQuickBooksActivities
        {
            get
            {
                return
                    WorkflowActivities.Where(x => x.SyncDirection == SyncDirection.ToPackage)
                        .ToList();
            }
        }

        public bool HasToQuickBooksActivities => ToQuickBooksActivities.Any();

        public bool ShowResponsibility
        {
            get { return _showResponsibility; }
            set
            {
                if (_showResponsibility != value)
                {
                    _showResponsibility = value;
                    RaisePropertyChanged(() => ShowResponsibility);
                }
            }
        }

        public Visibility ResponsibilityVisibility
        {
            get { return _responsibilityVisibility; }
            set
            {
                if (_responsibilityVisibility != value)
                {
                    _responsibilityVisibility = value;
                    RaisePropertyChanged(() => ResponsibilityVisibility);
                }
            }
        }

        public bool AdvancedModeEnabled => _responsibilitySettings.AdvancedModeEnabled;

        /// <summary>
        /// Only the messenger is checked for null; the other two services are stored as given and
        /// used later by AdvancedModeEnabled and UpdateDashboardTimestamps.
        /// </summary>
        protected ResponsibilityBase(
            IMessenger messenger,
            IRecentSyncTimesService recentSyncTimesService,
            IResponsibilitySettings responsibilitySettings)
        {
            messenger.RequireNotNull(nameof(messenger));
            _messenger = messenger;
            _recentSyncTimesService = recentSyncTimesService;
            _responsibilitySettings = responsibilitySettings;

            // This instance is the recipient, so the card also handles the begin and end messages
            // it sends itself.
            _messenger.Register<BeginResponsibilityMessage>(
                this,
                x =>
                {
                    OnStartSyncActivity(x.ActivityType);
                });

            _messenger.Register<EndResponsibilityMessage>(
                this,
                x =>
                {
                    OnEndSyncActivity();
                });

            _messenger.Register<EndSyncActivityMessage>(
                this,
                x =>
                {
                    UpdateDashboardTimestamps();
                });

            // Cards start shown and visible; inside this class, only OnStartSyncActivity hides
            // them.
            _showResponsibility = true;
            _responsibilityVisibility = Visibility.Visible;

            // The view model receives the WorkflowActivities list object, which holds no items yet
            // while this base constructor runs.
            StartResponsibilityViewModel = new StartResponsibilityViewModel(
                WorkflowActivities                
            );

            StartResponsibilityViewModel.StartResponsibility += OnStartResponsibilityAsync;
        }

        #region Private

        private readonly IMessenger _messenger;
        private readonly IRecentSyncTimesService _recentSyncTimesService;
        private readonly IResponsibilitySettings _responsibilitySettings;
        private bool _showResponsibility;
        private Visibility _responsibilityVisibility;
        /// <summary>
        /// Runs the enabled, selected steps one after another. A cancelled step stops the rest, and
        /// the end message is still sent. Exceptions other than cancellation escape this async void
        /// handler after the end message has gone out.
        /// </summary>
        private async void OnStartResponsibilityAsync(object sender, EventArgs e)
        {
            // The begin message carries the type of the list's first activity, whether or not that
            // activity is selected. With an empty list, First throws before the try block, so no
            // end message is sent.
            _messenger.Send(new BeginResponsibilityMessage(WorkflowActivities.First().ActivityType, this));

            try
            {
                // Activities run strictly one at a time in list order; each must finish its await
                // before the next one starts.
                foreach (var workflow in WorkflowActivities.Where(a => a.IsEnabled && a.Selected))
                {
                    try
                    {
                        await workflow.OnStartActivityAsync();
                    }
                    catch (WorkflowCancellationException)
                    {
                        // Only a WorkflowCancellationException ends the loop quietly, and the
                        // remaining activities are skipped.
                        break;
                    }
                }
            }
            finally
            {
                _messenger.Send(new EndResponsibilityMessage());
            }
        }

        /// <summary>
        /// None means no card is running. For example, a card of type A that receives a begin
        /// message for type B hides, while a message for None or for A leaves it shown.
        /// </summary>
        private bool ThereIsNoActiveResponsibilityOrActiveResponsibilityIsSameType(
            ActivityType activeResponsibilityType)
            => activeResponsibilityType == ActivityType.None || activeResponsibilityType == ResponsibilityType;

        private void OnStartSyncActivity(ActivityType activityType)
        {
            var show = ThereIsNoActiveResponsibilityOrActiveResponsibilityIsSameType(activityType);
            if (ShowResponsibility != show)
            {
                ShowResponsibility = show;
            }

            // Showing does not change visibility here; a collapsed card becomes visible again only
            // through OnEndSyncActivity, which resets both properties when ShowResponsibility is
            // false.
            if (!show)
            {
                ResponsibilityVisibility = Visibility.Collapsed;
            }
        }

        private void OnEndSyncActivity()
        {
            if (!ShowResponsibility)
            {
                ShowResponsibility = true;
                ResponsibilityVisibility = Visibility.Visible;
            }
        }

        protected void UpdateDashboardTimestamps()
        {
            var recentWorkflows = _recentSyncTimesService.GetRecentSyncTimes();
            foreach (var workflow in WorkflowActivities)
            {
                // The first recent record with the same SyncType wins; when there is none,
                // LastSyncTime becomes null and any earlier value is cleared. Stored times are UTC
                // and are converted to local time for display.
                var recentWorkflow = recentWorkflows.FirstOrDefault(x => x.SyncType == workflow.SyncType);
                workflow.LastSyncTime = recentWorkflow?.UtcSyncTime.ToLocalTime();
            }
        }

        #endregion
    }
}
