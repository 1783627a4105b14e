/*
 * Wraps one sync step for display on a card, holding its direction, header, and enabled and
 * selected flags, plus a LastSyncTime that ResponsibilityBase fills from stored sync times matched
 * by SyncType. ResponsibilityBase filters these view models by SyncDirection to split a card's
 * steps into the two directions, and runs only those that are both enabled and selected. Changing
 * Selected calls back to the owner through the supplied action.
 */
namespace Melvivex.Shadow.Domain
{
    using System;
    using System.Windows.Input;
    using Client.Common.Enums;
    using Client.Integration.Activities;
    using Client.Integration.ViewModels;
    using GalaSoft.MvvmLight.Messaging;
    using Sync;
    using Sync.Services;

    /// <summary>
    /// One selectable step on a card, with its direction, its header and the time it last synced.
    /// </summary>
    public class WorkflowActivityViewModel : ActivityViewModel
    {
        /// <summary>
        /// Each instance hands its base class a new Messenger of its own rather than the shared one
        /// that the cards register on.
        /// </summary>
        public WorkflowActivityViewModel(
            ISyncActivity syncActivity,
            Action selectionChanged,
            SyncDirection syncDirection,
            string headerText,
            SyncType syncType,
            bool isEnabled,
            bool selected,
            IResponsibilitySettings responsibilitySettings,
            bool showSelection = true)
            : base(new Messenger(), syncActivity)
        {
            IsEnabled = isEnabled;
            _selectionChanged = selectionChanged;
            _isSelected = selected;
            _responsibilitySettings = responsibilitySettings;
            ShowSelection = showSelection;
            SyncDirection = syncDirection;
            SyncType = syncType;
            HeaderText = headerText;

            // This class's own SyncActivity and ActivityType properties are set from the constructor argument.
            SyncActivity = syncActivity;
            // A step of any other ISyncActivity type, or a null step, leaves ActivityType as None;
            // if such a step is first on a card, ResponsibilityBase announces None on start, and
            // every card stays shown.
            ActivityType = (syncActivity as ResponsibilitySyncActivity)?.ResponsibilityActivityType ?? ActivityType.None;
        }

        #region Private

        private DateTime? _lastSyncTime;
        private readonly Action _selectionChanged;

        #endregion
        public bool Selected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                // Fires before the property change notice, and only when the value really changes.
                // The callback must not be null.
                _selectionChanged();
                RaisePropertyChanged(() => Selected);
            }
        }

        public ISyncActivity SyncActivity { get; }

        public bool ShowSelection { get; }

        public override ActivityType ActivityType { get; }

        public string HeaderText { get; }

        public ICommand SelectActivity { get; set; }

        public bool IsEnabled { get; }

        public SyncDirection SyncDirection { get; }

        /// <summary>
        /// Setting the same value again, including null over null, raises no change notice.
        /// </summary>
        public DateTime? LastSyncTime
        {
            get { return _lastSyncTime; }
            set
            {
                if (_lastSyncTime != value)
                {
                    _lastSyncTime = value;
                    RaisePropertyChanged(nameof(LastSyncTime));
                }
            }
        }

        /// <summary>
        /// This is the key UpdateDashboardTimestamps uses to find a stored time, so changing it
        /// changes which entry matches on the next update.
        /// </summary>
        public SyncType SyncType { get; set; }
        public bool AdvancedModeEnabled => _responsibilitySettings.AdvancedModeEnabled;
        private bool _isSelected;
        private readonly IResponsibilitySettings _responsibilitySettings;
    }
}
