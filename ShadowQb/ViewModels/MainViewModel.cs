/*
 * Drives the main window by joining three inputs: messenger messages, region-change events from
 * IMainWindowRegions, and user commands. Begin and end messages for sync activities and
 * responsibilities toggle ActivityInProgress, the theme color and ActiveResponsibility.
 * UpdateMainWindow then sends this instance through the messenger so the window gets the current
 * view model. Sign-out, switch-company and exit through its command are gated on the workflow
 * manager's AllowCancellation, as are change-file and restart requests. Each cancels the running
 * workflow before calling into ApplicationManager.
 */
namespace Melvivex.Shadow.ViewModels
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    using Client.Common.Enums;
    using Client.Common.Messages;
    using Client.Integration;
    using Client.Integration.Bus;
    using Client.Integration.ViewModels;
    using Client.Integration.Workflow;
    using Domain.Sync;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;

    using Messages;

    using CommonServiceLocator;

    using Properties;

    using Service;

    public class MainViewModel : ObservableObject
    {
        /// <summary>
        /// Used both to receive the registered messages and to broadcast this instance in
        /// UpdateMainWindow.
        /// </summary>
        private readonly GalaSoft.MvvmLight.Messaging.IMessenger _messengerInstance;
        /// <summary>
        /// Built once, unlike ExitCommand and HelpCommand, which create a new RelayCommand on every
        /// read.
        /// </summary>
        private readonly ICommand _signOutAction;
        private readonly Action _helpAction;
        private readonly IMainWindowRegions _mainWindowRegions;
        private readonly IWorkflowManager _workflowManager;
        private readonly ApplicationManager _manager;

        private ActivityCollection _settingsActivities;
        private VersionNumberViewModel _version;
        private ResponsibilityInProgressViewModel _activeResponsibility;
        private bool _isOptionsPanelOpen;
        private Color _themeColor;
        private bool _signOutButtonsVisible;
        /// <summary>
        /// Backs ActivityInProgress, which both plain sync activities and responsibilities set.
        /// </summary>
        private bool _responsibilityInProgress;
        private HeaderViewModel _headerViewModel;
        private bool _isClosing;

        public MainViewModel(ApplicationManager manager, IMainWindowRegions mainWindowRegions, IWorkflowManager workflowManager, GalaSoft.MvvmLight.Messaging.IMessenger messengerInstance)
        {
            _manager = manager;
            _mainWindowRegions = mainWindowRegions;
            _workflowManager = workflowManager;
            _messengerInstance = messengerInstance;
            _signOutAction = new RelayCommand(OnSignOut, CanSignOut);
            _helpAction = OnHelp;
            // Shares the sign-out gate, so switching company is blocked whenever the workflow
            // disallows cancellation.
            SwitchCompanyCommand = new RelayCommand(OnSwitchCompany, CanSignOut);
            _version = new VersionNumberViewModel();
            // Home is where the workflow goes back to once cancelled.
            _headerViewModel = new HeaderViewModel(() => _workflowManager.CancelWorkflow(), messengerInstance);
            _settingsActivities = new ActivityCollection();
            // Goes through the ThemeColor setter, so the idle color is set and announced before
            // any activity starts.
            ResetThemeColor();

            // Region changes are relayed as property-change notifications so bindings to the
            // region properties refresh.
            _mainWindowRegions.OnMainRegionChanged += _mainWindowRegions_OnMainRegionChanged;
            _mainWindowRegions.OnAuthRegionChanged += _mainWindowRegions_OnAuthRegionChanged;
            _mainWindowRegions.OnUserContextChanged += _mainWindowRegions_OnUserContextChanged;

            // Every registration uses this as the recipient, so the Unregister(this) call below
            // drops all of them at once.
            messengerInstance.Register<BeginSyncActivityMessage>(this, HandleBeginSyncActivity);
            messengerInstance.Register<EndSyncActivityMessage>(this, HandleEndSyncActivity);
            messengerInstance.Register<BeginResponsibilityMessage>(this, HandleBeginResponsibility);
            messengerInstance.Register<EndResponsibilityMessage>(this, HandleEndResponsibility);
            messengerInstance.Register<SignedInMessage>(this, HandleSignedIn);
            messengerInstance.Register<InvokeAuthViewMessage>(this, HandleInvokeAuthView);
            messengerInstance.Register<RequestChangeFileMessage>(this, HandleRequestChangeFile);
            messengerInstance.Register<RequestRestartMessage>(this, HandleRequestRestart);
            messengerInstance.Register<ShutdownRequestMessage>(this, HandleShutdownRequest);
            // Once the window is handed a newer view model (each hub sends its own), this one stops
            // handling the window's requests, which would otherwise run once per view model.
            messengerInstance.Register<MainViewModel>(this, other => { if (other != this) _messengerInstance.Unregister(this); });
        }

        /// <summary>
        /// Closes the options panel and sets IsClosing first, then hands cancel-then-close to
        /// RunAsync. The workflow is cancelled before the application is closed.
        /// </summary>
        private void ShutDownApplication()
        {
            IsOptionsPanelOpen = false;
            IsClosing = true;

            _workflowManager.RunAsync(
                () =>
                    {
                        _workflowManager.CancelWorkflow();
                        _manager.CloseApplication();
                    });
        }

        private void _mainWindowRegions_OnMainRegionChanged(
            object sender,
            EventArgs e)
        {
            RaisePropertyChanged(() => MainRegion);
        }

        private void _mainWindowRegions_OnUserContextChanged(
            object sender,
            EventArgs e)
        {
            RaisePropertyChanged(() => UserContext);
        }

        private void _mainWindowRegions_OnAuthRegionChanged(
            object sender,
            EventArgs e)
        {
            RaisePropertyChanged(() => AuthRegion);
            RaisePropertyChanged(() => AuthVisible);
        }

        public VersionNumberViewModel Version
        {
            get
            {
                return _version;
            }
            private set { _version = value; }
        }

        public HeaderViewModel HeaderViewModel
        {
            get { return _headerViewModel; }
        }

        /// <summary>
        /// Reads through Version and raises no notification of its own.
        /// </summary>
        public string VersionNumber
        {
            get { return Version.VersionNumber; }
        }

        public bool IsOptionsPanelOpen
        {
            get { return _isOptionsPanelOpen; }
            set
            {
                // The equality check avoids redundant notifications, since many paths set this to
                // false.
                if (_isOptionsPanelOpen != value)
                {
                    _isOptionsPanelOpen = value;
                    this.RaisePropertyChanged(() => IsOptionsPanelOpen);
                }
            }
        }

        public bool SignOutButtonsVisible
        {
            get
            {
                return _signOutButtonsVisible;
            }
            // Raises both notifications on every set, even when the value is unchanged, because
            // SwitchCompanyVisible depends on it.
            set
            {
                _signOutButtonsVisible = value;
                RaisePropertyChanged(() => SignOutButtonsVisible);
                RaisePropertyChanged(() => SwitchCompanyVisible);
            }
        }

        public bool SwitchCompanyVisible
        {
            // IsSwitchCompaniesAvailable raises nothing here, so this value is re-read only when
            // SignOutButtonsVisible is set.
            get { return SignOutButtonsVisible && _manager.IsSwitchCompaniesAvailable; }
        }

        public bool AuthVisible
        {
            // For example, an InvokeAuthViewMessage that assigns a view makes this true; a null
            // view makes it false.
            get { return AuthRegion != null; }
        }

        public ObservableObject AuthRegion
        {
            get { return _mainWindowRegions.AuthRegion; }
        }

        public ObservableObject MainRegion
        {
            get { return _mainWindowRegions.MainRegion; }
        }

        public ObservableObject UserContext
        {
            get { return _mainWindowRegions.UserContext; }
        }

        public Color ThemeColor
        {
            get
            {
                return _themeColor;
            }
            set
            {
                _themeColor = value;
                RaisePropertyChanged(() => ThemeColor);
            }
        }

        public bool ActivityInProgress
        {
            get
            {
                return _responsibilityInProgress;
            }
            set
            {
                _responsibilityInProgress = value;
                // The string must match the property name; it names ActivityInProgress, not the
                // backing field.
                RaisePropertyChanged("ActivityInProgress");
            }
        }

        public bool IsClosing
        {
            get
            {
                return _isClosing;
            }
            set
            {
                _isClosing = value;
                // Set to true only by ShutDownApplication; nothing here resets it.
                RaisePropertyChanged("IsClosing");
            }
        }

        public ActivityCollection SettingsActivities
        {
            get
            {
                return _settingsActivities;
            }
            set
            {
                // Reference comparison, so assigning a new empty collection still raises a change.
                if (_settingsActivities != value)
                {
                    _settingsActivities = value;
                    RaisePropertyChanged(() => SettingsActivities);
                }
            }
        }

        public ResponsibilityInProgressViewModel ActiveResponsibility
        {
            get
            {
                return _activeResponsibility;
            }
            set
            {
                if (_activeResponsibility != value)
                {
                    _activeResponsibility = value;
                    RaisePropertyChanged(() => ActiveResponsibility);
                }
            }
        }

        public ICommand ExitCommand
        {
            get
            {
                // CanExit reads AllowCancellation each time the command is queried.
                return new RelayCommand(ShutDownApplication, CanExit);
            }
        }

        public ICommand HelpCommand
        {
            get
            {
                // Has no CanExecute, so help is always available.
                return new RelayCommand(_helpAction);
            }
        }

        public ICommand SignOutCommand
        {
            get { return _signOutAction; }
        }

        public ICommand SwitchCompanyCommand { get; private set; }

        /// <summary>
        /// Replaces the collection rather than adding to it, then rebroadcasts this view model.
        /// </summary>
        public void AddSettingsActivities(ActivityCollection activities)
        {
            SettingsActivities = activities;
            UpdateMainWindow();
        }

        public void Load()
        {
            _manager.Load();
        }

        private void OnStartResponsibility(ActivityType activityType, Domain.ResponsibilityBase responsibility)
        {
            // ActiveResponsibility is set before the activity starts, so the broadcast at the end
            // of OnStartSyncActivitiy already carries it.
            ActiveResponsibility = new ResponsibilityInProgressViewModel(responsibility);
            OnStartSyncActivitiy(activityType);
        }

        private void OnEndResponsibility()
        {
            // Cleared before the activity ends, so the final broadcast has no active
            // responsibility.
            ActiveResponsibility = null;
            OnEndSyncActivity();
        }

        private void OnStartSyncActivitiy(ActivityType activityType)
        {
            ActivityInProgress = true;
            IsOptionsPanelOpen = false;
            // Only Invoice, Payment and Bill get a color, for example Payment gives RGB
            // 153,204,51. Any other type keeps the current color, which after an end or at startup
            // is the idle color.
            switch (activityType)
            {
                case ActivityType.Invoice:
                    ThemeColor = Color.FromRgb(255, 187, 51);
                    break;
                case ActivityType.Payment:
                    ThemeColor = Color.FromRgb(153, 204, 51);
                    break;
                case ActivityType.Bill:
                    ThemeColor = Color.FromRgb(162, 102, 162);
                    break;
            }
            UpdateMainWindow();
        }

        private void OnEndSyncActivity()
        {
            ActivityInProgress = false;
            // Restores the idle color for any activity type, then rebroadcasts.
            ResetThemeColor();
            UpdateMainWindow();
        }

        private void ResetThemeColor()
        {
            // Idle color, RGB 102,187,238, also set by the constructor.
            ThemeColor = Color.FromRgb(102, 187, 238);
        }

        private void UpdateMainWindow()
        {
            // Every registered MainViewModel receives this instance. Any other instance
            // unregisters itself, while this one ignores its own message.
            _messengerInstance.Send(this);
        }

        private bool CanExit()
        {
            // Same condition as CanSignOut; the two methods differ only in which commands and
            // requests use them.
            return _workflowManager.AllowCancellation;
        }

        private bool CanSignOut()
        {
            return _workflowManager.AllowCancellation;
        }

        /// <summary>
        /// Not gated itself: the command checks CanSignOut, and OnChangeFile checks before calling.
        /// It clears settings and buttons and cancels the workflow before signing out, then calls
        /// Load again.
        /// </summary>
        private void OnSignOut()
        {
            SettingsActivities = new ActivityCollection();
            SignOutButtonsVisible = false;
            _workflowManager.CancelWorkflow();
            IsOptionsPanelOpen = false;
            _manager.SignOut();
            _manager.Load();
        }

        private void OnSignedIn()
        {
            SignOutButtonsVisible = true;
        }

        private void OnChangeFile()
        {
            // Returns silently when the workflow disallows cancellation. The workflow is cancelled
            // and the file disconnected before OnSignOut, which cancels again.
            if (!CanSignOut()) return;
            _workflowManager.CancelWorkflow();
            IsOptionsPanelOpen = false;
            _manager.DisconnectQbFile();
            OnSignOut();
        }

        private void OnRestart()
        {
            // Restart uses the same gate as exit and is skipped silently when cancellation is
            // disallowed.
            if (!CanExit()) return;
            _manager.Restart();
        }

        private void OnHelp()
        {
            IsOptionsPanelOpen = false;
            // Passes the support URI as a string to Process.Start, which lets the shell open it.
            System.Diagnostics.Process.Start(Settings.Default.SupportUri.ToString());
        }

        /// <summary>
        /// Same steps as OnSignOut up to cancelling the workflow and closing the panel, but it
        /// calls SwitchCompany instead of SignOut and Load.
        /// </summary>
        private void OnSwitchCompany()
        {
            SettingsActivities = new ActivityCollection();
            SignOutButtonsVisible = false;
            _workflowManager.CancelWorkflow();
            IsOptionsPanelOpen = false;
            _manager.SwitchCompany();
        }

        /// <summary>
        /// The message handlers below only forward to the private methods, so the logic lives in
        /// one place for both message and command paths.
        /// </summary>
        private void HandleBeginSyncActivity(BeginSyncActivityMessage message)
        {
            OnStartSyncActivitiy(message.ActivityType);
        }

        private void HandleEndSyncActivity(EndSyncActivityMessage message)
        {
            OnEndSyncActivity();
        }

        private void HandleBeginResponsibility(BeginResponsibilityMessage message)
        {
            OnStartResponsibility(message.ActivityType, message.Responsibility);
        }

        private void HandleEndResponsibility(EndResponsibilityMessage message)
        {
            OnEndResponsibility();
        }

        private void HandleSignedIn(SignedInMessage message)
        {
            OnSignedIn();
        }

        private void HandleInvokeAuthView(InvokeAuthViewMessage message)
        {
            // Sets only the region; AuthRegion and AuthVisible are refreshed when
            // IMainWindowRegions raises OnAuthRegionChanged.
            _mainWindowRegions.AuthRegion = message.AuthView;
        }

        private void HandleRequestChangeFile(RequestChangeFileMessage message)
        {
            OnChangeFile();
        }

        private void HandleRequestRestart(RequestRestartMessage message)
        {
            OnRestart();
        }

        private void HandleShutdownRequest(ShutdownRequestMessage message)
        {
            // Unlike ExitCommand, this path does not check CanExit before shutting down.
            ShutDownApplication();
        }
    }
}
