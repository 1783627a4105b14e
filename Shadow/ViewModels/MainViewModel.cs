/*
 * Drives the agent's main window. It reacts to messenger messages by swapping the main and sign-in
 * regions, raising modal prompts, refreshing sync-related bindings and updating the title and
 * taskbar overlay. The constructor registers the handlers and installs a notification manager.
 * That manager's confirm and alert callbacks show a modal window on the UI thread and block the
 * calling thread until it closes. PublishView routes views through the MainRegion setter, where
 * listeners may cancel the change, and then restores or minimizes the window. Initialize must
 * supply the taskbar info before polling results arrive, because HandlePollingResult writes its
 * overlay.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shell;
using System.Windows.Threading;
using Castle.Core;
using Castle.Windsor;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Newtonsoft.Json;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.CommonUI;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.CommonUI.Wpf;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Logging.MessageBodies;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Logging.TelemetrySending;
using Melvivex.Shadow.Properties;
using Melvivex.Shadow.Service;
using Melvivex.Shadow.Views;
using Melvivex.Shadow.Core.Services;
using RalveVio.Core;
using DORSANO.Sync.Contracts;
using RalveVio.Core.VpAuth;
using log4net;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using MessageWindow = Melvivex.Shadow.Views.MessageWindow;

namespace Melvivex.Shadow.ViewModels
{
    public class MainViewModel : WindowViewModelBase
    {
        /// <summary>
        /// Fallback values that InitializeForDesigner loads, so the task button appears in the
        /// visual designer.
        /// </summary>
        private static class Designer
        {
            public const string TaskButtonText = "2";
            public const Visibility TaskVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Base window title. UpdateTitle appends the current company to it, and SwitchCompany
        /// resets the title to it.
        /// </summary>
        private const string TitleTemplate = "Melvivex Sync Agent";

        private readonly CoreTelemetryPublisher _telemetryPublisher;
        private readonly ILog _log;
        private readonly ISyncAgent _syncAgent;
        private readonly IERPViewModelFactory _erpViewModelFactory;
        private readonly IErpEmailDensityService _erpEmailDensityService;
        private readonly ISharedViewModelFactory _sharedViewModelFactory;
        private readonly SyncAgentWorkflowManager _syncAgentWorkflowManager;
        private readonly IVpLogOnManager _vpLogOnManager;
        private readonly IVpSession _vpSession;

        /// <summary>
        /// Current view in the main region. OnClosing and ConfirmExit read it to pick the close
        /// prompt.
        /// </summary>
        private IViewModel _mainRegion;
        private MenuViewModel _helpMenu;
        private Visibility _mainVisibility;
        private Visibility _messageOverlayVisibility = Visibility.Hidden;
        private Visibility _taskVisibility = Visibility.Collapsed;
        private Visibility _taskTextVisibility;
        private bool _taskPopupIsOpen;
        private string _messageOverlayText;
        private string _messageOverlayButtonText;
        private string _taskButtonText;
        /// <summary>
        /// Stored as ISyncMenu but exposed through SyncMenu as IViewModel. The setter stores null
        /// for a value that is not an ISyncMenu.
        /// </summary>
        private ISyncMenu _syncMenu;
        /// <summary>
        /// Both stay null until Initialize runs. HandlePollingResult writes the overlay through
        /// them.
        /// </summary>
        private TaskbarItemInfo _taskbarItemInfo;
        private ImageSource _overlayImageSource;
        private bool _canShowDashboard;
        private ObservableObject _authRegion;
        private string _title;

        /// <summary>
        /// Designer constructor. DoNotSelect keeps Castle Windsor from choosing it, so the
        /// container builds the view model through the full constructor. It sets no services and no
        /// commands.
        /// </summary>
        [DoNotSelect]
        public MainViewModel(IMessenger messenger)
            : base(messenger)
        {
            InitializeForDesigner();
            _log = LogManager.GetLogger(GetType());
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public MainViewModel(
            ISyncAgent syncAgent,
            ISyncMenu syncMenu,
            IMessenger messenger,
            IERPViewModelFactory erpViewModelFactory,
            IErpEmailDensityService erpEmailDensityService,
            ISharedViewModelFactory sharedViewModelFactory,
            SyncAgentWorkflowManager syncAgentWorkflowManager,
            IVpLogOnManager vpLogOnManager,
            CoreTelemetryPublisher telemetryPublisher,
            IVpSession vpSession)
            : base(messenger)
        {

            // The checked arguments are validated before any field is set or any handler is
            // registered.
            CodeContractExtensions.RequireNotNull(syncAgent, "syncAgent");
            CodeContractExtensions.RequireNotNull(syncMenu, "syncMenu");
            CodeContractExtensions.RequireNotNull(messenger, "messenger");
            CodeContractExtensions.RequireNotNull(erpViewModelFactory, "erpViewModelFactory");
            CodeContractExtensions.RequireNotNull(erpEmailDensityService, "erpEmailDensityService");
            CodeContractExtensions.RequireNotNull(sharedViewModelFactory, "sharedViewModelFactory");
            CodeContractExtensions.RequireNotNull(syncAgentWorkflowManager, "syncAgentWorkflowManager");

            _syncAgent = syncAgent;
            _erpViewModelFactory = erpViewModelFactory;
            _erpEmailDensityService = erpEmailDensityService;
            _sharedViewModelFactory = sharedViewModelFactory;
            _syncAgentWorkflowManager = syncAgentWorkflowManager;
            _vpLogOnManager = vpLogOnManager;
            _telemetryPublisher = telemetryPublisher;
            _vpSession = vpSession;

            _log = LogManager.GetLogger(GetType());
            // The dashboard command stays disabled until InitializationCompletedMessage sets
            // CanShowDashboard to true.
            ShowDashboardCommand = new RelayCommand(OnShowDashboard, () => CanShowDashboard);

            _title = TitleTemplate;

            // Handlers are registered with this instance as recipient. The three refresh messages
            // all reach ExecuteRefreshState through overloads of RefreshSyncState.
            messenger.Register<OauthAccessTokenChangedMessage>(this, RefreshSyncState);
            messenger.Register<SyncInProgressStateChangedMessage>(this, RefreshSyncState);
            messenger.Register<SyncPluginChangedMessage>(this, RefreshSyncState);
            messenger.Register<SyncAgentExpiredMessage>(this, OnSyncAgentExpired);
            messenger.Register<UserNotificationMessage>(this, DisplayNotification);
            messenger.Register<UserAuthenticatedMessage>(this, UserAuthenticated);
            messenger.Register<SyncAgentValidationErrorMessage>(this, ShowSyncAgentValidationError);
            messenger.Register<InvokeViewModelMessage>(this, OnInvokeViewModel);
            messenger.Register<InvokeSignInViewModelMessage>(this, OnInvokeSignInViewModel);
            messenger.Register<SyncAgentUpdateMandatoryMessage>(this, DisplaySyncAgentUpdateMandatory);
            messenger.Register<SyncAgentUpdateCustomMessage>(this, DisplaySyncAgentUpdateCustom);
            messenger.Register<YesNoWithActionsMessage>(this, DisplayYesNoWithActionsMessage);
            messenger.Register<SyncAgentNeedToCloseMessage>(this, PromptToExit);
            messenger.Register<UserOptForDelayUpdateMessage>(this, HandleUserOptForDelayUpdateMessage);
            messenger.Register<PollingResultMessage>(this, HandlePollingResult);
            messenger.Register<InvokeAlertNotification>(this, x => Alert(x.MessageText, x.ButtonText));
            messenger.Register<InitializationCompletedMessage>(this, _ => CanShowDashboard = true);
            // The title is rebuilt when the log-on manager reports completion, re-reading the
            // current company.
            messenger.Register<CompletionMessage<IVpLogOnManager>>(this, _ => UpdateTitle());

            ExitCommand = new RelayCommand(Exit);
            SwitchCompanyCommand = new RelayCommand(SwitchCompany);
            TaskCommand = new RelayCommand(ShowTaskPopup);
            InvertShareUsageDataCommand = new RelayCommand(() => { ShareUsageData = !ShareUsageData; });
            SyncAgentUpdateCommand = new RelayCommand(UpdateSyncAgent, () => CanSync);
            DownloadCommand = new RelayCommand(DownloadSyncAgent);

            // Installs the global notification manager, so confirm, alert, notify and
            // alert-with-action requests made through it reach this window's dialog methods.
            NotificationManager.Instance = new ViewModelNotificationManager(Confirm, Alert, Notify, AlertWithAction,
                _telemetryPublisher);

            _syncMenu = syncMenu;

            // The help menu must be built before HelpMenuManager wraps it on the next statement.
            InitializeHelpMenu();

            HelpMenuManager.Instance = new MainHelpMenuManager(_helpMenu);

            // Listens to its own change notifications so that closing the task popup hides the
            // task text.
            PropertyChanged += OnTaskWindowViewed;

            // Connection changes refresh company switching, the user bindings and the sync state.
            // Once connected, a stored crash report is retried.
            _vpLogOnManager.OnConnectedChanged += _vpLogOnManager_OnConnectedChanged;
        }

        public string Title
        {
            get { return _title; }
            set
            {
                // Equal values return early, so bindings are not notified for an unchanged title.
                if (_title == value)
                {
                    return;
                }

                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public bool CanShowDashboard
        {
            get { return _canShowDashboard; }
            set
            {
                _canShowDashboard = value;
                RaisePropertyChanged(() => CanShowDashboard);
            }
        }

        public ICommand ShowDashboardCommand { get; }

        /// <summary>
        /// The window sets these so that PublishView can minimize or restore it. They are invoked
        /// on the UI thread.
        /// </summary>
        public Action MinimizeWindowAction { get; set; }
        public Action NormalWindowAction { get; set; }

        public IViewModel SyncMenu
        {
            get { return _syncMenu as IViewModel; }

            set
            {
                _syncMenu = value as ISyncMenu;
                RaisePropertyChanged(() => SyncMenu);
            }
        }

        public bool AuthVisible
        {
            get { return AuthRegion != null; }
        }

        public ObservableObject AuthRegion
        {
            get { return _authRegion; }
            set
            {
                // AuthVisible is derived from this value, so both notifications are raised
                // together.
                _authRegion = value;
                RaisePropertyChanged(() => AuthRegion);
                RaisePropertyChanged(() => AuthVisible);
            }
        }

        public IViewModel MainRegion
        {
            set
            {
                if (value == _mainRegion)
                {
                    return;
                }

                // Listeners of MainRegionChangingMessage receive the old and new views and may set
                // Cancel to veto the switch before anything changes.
                var region = new MainRegionChangingMessage(_mainRegion, value) { Cancel = false };

                MessengerInstance.Send(region);

                // Check for Cancellation.
                if (region.Cancel)
                {
                    _log.Info(
                        "MainRegion was not changed because the operation was canceled.");
                    return;
                }

                _mainRegion = value;

                RaisePropertyChanged(() => MainRegion);

                // Setting the region to null only updates the field and the binding. The changed
                // message, the visibility and the telemetry apply to non-null views only.
                if (value != null)
                {
                    MessengerInstance.Send(new MainRegionChangedMessage(value.ViewModelIdentifier));

                    // Outside the designer, MainVisibility starts collapsed and becomes visible
                    // with the first non-null view.
                    MainVisibility = Visibility.Visible;

                    // Telemetry records the view's type name each time a new view is shown.
                    _telemetryPublisher.PublishTimestampTelemetryMessage("MainViewModel", value.GetType().Name);
                }


            }

            get { return _mainRegion; }
        }

        public ViewModelBase HelpMenu
        {
            get { return _helpMenu; }
        }

        public bool CanSync
        {
            get
            {
                bool isConnectedToMelvivex = _vpLogOnManager.IsConnected;
                // Read at call time. ExecuteRefreshState re-raises CanSync when the in-progress
                // state changes.
                bool isAlreadySyncing = SyncAgentContext.IsSyncInProgress;

                // Example: the agent can sync, the session is connected and no sync is running, so
                // this gives true. Any sync in progress makes it false even while connected.
                return _syncAgent.CanSync && isConnectedToMelvivex && !isAlreadySyncing;
            }
        }

        public Visibility MainVisibility
        {
            get { return _mainVisibility; }
            private set
            {
                _mainVisibility = value;
                RaisePropertyChanged(() => MainVisibility);
            }
        }

        public Visibility MessageOverlayVisibility
        {
            get { return _messageOverlayVisibility; }
            private set
            {
                _messageOverlayVisibility = value;
                RaisePropertyChanged(() => MessageOverlayVisibility);
            }
        }


        public Visibility TaskVisibility
        {
            get { return _taskVisibility; }
            private set
            {
                _taskVisibility = value;
                RaisePropertyChanged(() => TaskVisibility);
            }
        }


        public Visibility TaskTextVisibility
        {
            get { return _taskTextVisibility; }
            private set
            {
                _taskTextVisibility = value;
                RaisePropertyChanged(() => TaskTextVisibility);
            }
        }

        public bool TaskPopupIsOpen
        {
            get { return _taskPopupIsOpen; }
            set
            {
                _taskPopupIsOpen = value;
                RaisePropertyChanged(() => TaskPopupIsOpen);
            }
        }

        public string MessageOverlayText
        {
            get { return _messageOverlayText; }
            private set
            {
                _messageOverlayText = value;
                RaisePropertyChanged(() => MessageOverlayText);
            }
        }

        public string MessageOverlayButtonText
        {
            get { return _messageOverlayButtonText; }
            private set
            {
                _messageOverlayButtonText = value;
                RaisePropertyChanged(() => MessageOverlayButtonText);
            }
        }

        public string TaskButtonText
        {
            get { return _taskButtonText; }
            private set
            {
                _taskButtonText = value;
                RaisePropertyChanged(() => TaskButtonText);
            }
        }

        public Visibility SyncAgentUpdateCommandVisibility
        {
            get
            {
                // The update command appears only for the Sage300 package type, and only when
                // an update is available.
                if (SyncAgentContext.AccountingPackageTypeSpecified.Equals(AccountingPackageType.Sage300) && SyncAgentContext.IsSyncAgentUpdateAvailable)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public string CurrentUser
        {
            get { return MelvivexContext.SignedInUser; }
        }

        public string CurrentCompany
        {
            get { return MelvivexContext.CurrentCompany; }
        }

        public bool ShareUsageData
        {
            // Backed by SyncSettings rather than a field. InvertShareUsageDataCommand flips it
            // through this setter, so the binding is notified.
            get { return SyncSettings.AllowLogSharing; }
            set
            {
                SyncSettings.SetAllowLogSharing(value);
                RaisePropertyChanged(() => ShareUsageData);
            }
        }

        public string SyncCaption
        {
            // Both captions depend on the shared in-progress flag and are computed each time they
            // are read.
            get { return SyncAgentContext.IsSyncInProgress ? "Sync (In Progress)" : "Sync"; }
        }

        public string SyncPaymentCommandCaption
        {
            get { return SyncAgentContext.IsSyncInProgress ? "Send Payment Commands (In Progress)" : "Send Payment Commands"; }
        }

        public bool SwitchCompanyVisible
        {
            // Hidden while a company change is running, even when the session offers company
            // switching.
            get { return !_vpLogOnManager.IsChangingCompanies && _vpSession.IsSwitchCompaniesAvailable; }
        }

        public override string ConfirmExitMessage
        {
            get { return Resources.ConfirmExit; }
        }

        #region Commands
        public ICommand ExitCommand { get; private set; }
        public ICommand SwitchCompanyCommand { get; private set; }
        public ICommand TaskCommand { get; private set; }
        public ICommand InvertShareUsageDataCommand { get; private set; }
        public ICommand SyncAgentUpdateCommand { get; private set; }
        public ICommand MessageOverlayCommand { get; private set; }
        public ICommand DownloadCommand { get; private set; }

        #endregion

        public void InitializeForDesigner()
        {
            // Outside design mode the main content starts collapsed until the MainRegion setter
            // receives a view.
            _mainVisibility = IsInDesignMode ? Visibility.Visible : Visibility.Collapsed;
            _taskButtonText = Designer.TaskButtonText;
            _taskVisibility = Designer.TaskVisibility;
        }

        /// <summary>
        /// Must run before polling results are handled. Both values are required and later drive
        /// the taskbar overlay.
        /// </summary>
        public void Initialize(TaskbarItemInfo taskbarItemInfo, ImageSource imageSource)
        {
            CodeContractExtensions.RequireNotNull(taskbarItemInfo, "taskbarItemInfo");
            CodeContractExtensions.RequireNotNull(imageSource, "imageSource");
            _taskbarItemInfo = taskbarItemInfo;
            _overlayImageSource = imageSource;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            CodeContractExtensions.RequireNotNull(e, () => e);

            // The default prompt uses the shared exit text as its content. The current view can
            // override it below.
            var closeConfirm = new ConfirmClose
            {
                Content = ConfirmExitMessage
            };

            var closableViewModel = _mainRegion as ICanHandleClose;

            // A view that handles closing supplies the whole confirmation, including its button
            // texts and its Closed callback. Other views only replace the header.
            if (closableViewModel != null)
            {
                closeConfirm = closableViewModel.CloseConfirmation;
            }
            else
            {
                var viewModel = _mainRegion;
                if (viewModel != null)
                {
                    closeConfirm.Header = viewModel.ConfirmExitMessage;
                }
            }

            // Declining cancels the close. Confirming lets the confirmation run its Closed
            // callback.
            if (MessageYesNo(closeConfirm))
            {
                closeConfirm.Closed();
            }
            else
            {
                e.Cancel = true;
            }

            // When background running is allowed, a confirmed close still keeps the process alive.
            // The close is canceled, the main region is cleared (which minimizes the window), and
            // a wizard cancel message is sent.
            if (ApplicationState.Instance.IsAllowBackground && !e.Cancel)
            {
                e.Cancel = true;
                PublishView(null);
                MessengerInstance.Send(new WizardCancelMessage());
            }
        }

        private void _vpLogOnManager_OnConnectedChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => SwitchCompanyVisible);
            OnSignInStateChangedEvent();
            if (_vpLogOnManager.IsConnected)
            {
                ResendCrashReport();
            }
        }

        private void PromptToExit(SyncAgentNeedToCloseMessage syncAgentNeedToCloseMessage)
        {
            _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncAgent.MainWindow.Exit");
            // Blocks the handling thread until the user answers. The UI-thread callback sets the
            // event after the dialog closes.
            using (var waitHandle = new AutoResetEvent(false))
            {
                var waitAction = new Action<bool>(result =>
                {
                    if (result)
                    {
                        // Exit is flagged before ApplicationCloser runs on the UI thread.
                        SyncAgentContext.SetIsExitRequested(true);
                        InvokeOnUI.Invoke(() =>
                        {
                            ApplicationCloser.Execute();
                        });
                    }

                    waitHandle.Set();
                });

                // The callback receives DialogResult.HasValue from the closed window.
                DispatcherHelper.CheckBeginInvokeOnUI(() => waitAction(ShowDialog<MessageWindow>(x => x.SetMessage(syncAgentNeedToCloseMessage.ConfirmPrompt), x => x.SetMessageStyleAndText(MessageWindowStyle.CustomOk, "Close", "No"))
                    .DialogResult.HasValue));

                // When called on the UI thread, CheckBeginInvokeOnUI runs the dialog inline, so
                // the event is already set before this wait.
                waitHandle.WaitOne();
            }
        }


        private void ShowTaskPopup()
        {
            TaskPopupIsOpen = true;
        }


        private bool ConfirmExit()
        {
            // Exit stays true unless the No callback runs. The value is read right after Confirm
            // returns.
            bool exit = true;
            var header = ConfirmExitMessage;

            var viewModel = _mainRegion;

            // A non-empty exit message from the current view replaces the default header.
            if (viewModel != null && !string.IsNullOrEmpty(viewModel.ConfirmExitMessage))
            {
                header = viewModel.ConfirmExitMessage;
            }
            Core.Services.NotificationManager.Confirm("Yes", "No", header, () => { }, () => exit = false);
            return exit;
        }

        private void Exit()
        {
            _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncAgent.MainWindow.Exit");
            // The exit-requested flag is raised before the prompt and lowered again if the user
            // declines, so it stays set only on the path that closes the application.
            SyncAgentContext.SetIsExitRequested(true);

            if (!ConfirmExit())
            {
                SyncAgentContext.SetIsExitRequested(false);
                return;
            }

            ApplicationCloser.Execute();
        }

        private void SwitchCompany()
        {
            // The title drops the old company at once. UpdateTitle adds the new one when the
            // log-on manager completes.
            Title = TitleTemplate;
            MessengerInstance.Send(new SwitchCompanyMessage());

            _syncAgentWorkflowManager.Execute(true);
        }

        /// <summary>
        /// Shows a modal MessageWindow on the UI thread, blocks the caller until it closes, then
        /// hands the result to resultAction. A window closed without a result gives false.
        /// onlyShowOk picks the single-button style instead of Yes/No.
        /// </summary>
        private void MessageWithCustomizedBottonText(bool onlyShowOk, string yesText, string noText, string message, System.Action<bool> resultAction)
        {
            _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncAgent.MessageBox.YesNo",
                $"SyncAgent.MessageBox.YesNo: message = {message}");

            using (var waitHandle = new AutoResetEvent(false))
            {
                var waitAction = new Action<bool>(result =>
                {
                    if (resultAction != null)
                    {
                        resultAction(result);
                    }

                    waitHandle.Set();
                });

                DispatcherHelper.CheckBeginInvokeOnUI(() => waitAction(ShowDialog<MessageWindow>(x => x.SetMessage(message), x => x.SetMessageStyleAndText(onlyShowOk ? MessageWindowStyle.CustomOk : MessageWindowStyle.YesNo, yesText, noText))
                    .DialogResult.GetValueOrDefault()));

                waitHandle.WaitOne();
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private bool MessageYesNo(ConfirmClose confirm)
        {
            _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncAgent.MessageBox.YesNo",
                $"SyncAgent.MessageBox.YesNo: message = {confirm.Header}");

            bool confirmed = true;

            var confirmDialog = new MessageWindow();

            confirmDialog.SetMessage(confirm.Header, confirm.Content);

            // Custom agree and cancel texts from the confirmation are used when an agree text is
            // set. Otherwise the buttons read Yes and No.
            if (!string.IsNullOrEmpty(confirm.AgreeClose))
            {
                confirmDialog.SetYesNo(confirm.AgreeClose, confirm.CancelClose);
            }
            else
            {
                confirmDialog.SetMessageStyleAndText(MessageWindowStyle.YesNo, "Yes", "No");
            }

            // On the UI thread the dialog is shown inline. From any other thread it is posted to
            // the UI thread, and this thread waits for it to close.
            if (DispatcherHelper.UIDispatcher.Thread == System.Threading.Thread.CurrentThread)
            {
                // A dialog closed without a result counts as confirmed.
                confirmed = confirmDialog.ShowDialog() ?? true;
            }
            else
            {
                using (var waitHandle = new AutoResetEvent(false))
                {
                    var waitAction = new Action<bool>(result => waitHandle.Set());
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        confirmed = confirmDialog.ShowDialog() ?? true;
                        waitAction(confirmDialog.DialogResult.GetValueOrDefault());
                    });
                    waitHandle.WaitOne();
                }
            }
            return confirmed;
        }

        private void OnTaskWindowViewed(object sender, PropertyChangedEventArgs e)
        {
            // Acts only when the popup property turns false, so opening the popup leaves the task
            // text as it is.
            if (e.PropertyName.Equals("TaskPopupIsOpen") && !TaskPopupIsOpen)
                TaskTextVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Creates the window on the calling thread, then applies each option, sets the owner and
        /// shows it modally through InvokeOnUI. The window is returned after it closes, so callers
        /// can read DialogResult.
        /// </summary>
        private TWindow ShowDialog<TWindow>(params Action<TWindow>[] windowOptions) where TWindow : Window, new()
        {
            var window = new TWindow();
            InvokeOnUI.Invoke(() =>
            {
                if (windowOptions != null)
                {
                    windowOptions.ToList().ForEach(x => x(window));
                }

                // Activating on load brings the dialog in front.
                window.Loaded += (s, e) => window.Activate();
                Window mainWindow = WindowExtensions.GetActiveWindow();
                // The owner is the active window unless the dialog itself is the active one,
                // because a window cannot own itself.
                if (!mainWindow.Equals(window))
                {
                    window.Owner = mainWindow;
                }

                window.ShowDialog();
            });
            return window;
        }

        private void OnSyncAgentExpired(SyncAgentExpiredMessage obj)
        {
            _log.Info("Received SyncAgentExpiredMessage.");
            // An expired agent replaces the main region with the update-available view.
            PublishView(ViewModelFactory.UpdateAvailable);
        }

        private bool Confirm(string yesText, string noText, string message)
        {
            using (WithCursor.Arrow())
            {
                bool result = false;
                // The overlay covers the window while the blocking prompt is open. The finally
                // block collapses it even if the prompt throws.
                MessageOverlayVisibility = Visibility.Visible;

                try
                {
                    MessageWithCustomizedBottonText(false, yesText, noText, message, confirmed =>
                    {
                        // This callback runs before MessageWithCustomizedBottonText returns, so
                        // result holds the answer by the next line.
                        result = confirmed;
                    });
                    return result;
                }
                finally
                {
                    MessageOverlayVisibility = Visibility.Collapsed;
                }
            }
        }

        private void Alert(string message, string buttonText)
        {
            _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncAgent.MessageBox.Ok",
                $"SyncAgent.MessageBox.Ok: message = {message}");
            // Telemetry records the text first. The overlay then stays up while the modal dialog
            // blocks this thread.
            MessageOverlayVisibility = Visibility.Visible;
            try
            {
                using (WithCursor.Arrow())
                using (var waitHandle = new AutoResetEvent(false))
                {
                    var waitAction = new Action<bool>(result => waitHandle.Set());

                    DispatcherHelper.CheckBeginInvokeOnUI(() => waitAction(ShowDialog<MessageWindow>(x => x.SetMessage(message), x => x.SetMessageStyleAndText(MessageWindowStyle.CustomOk, buttonText, "No"))
                        .DialogResult.GetValueOrDefault()));

                    waitHandle.WaitOne();
                }
            }
            finally
            {
                MessageOverlayVisibility = Visibility.Collapsed;
            }
        }


        private void AlertWithAction(string message, string buttonText)
        {
            using (WithCursor.Arrow())
            {
                MessageOverlayVisibility = Visibility.Visible;
                try
                {
                    // The single-button prompt's result is ignored. The call only blocks until the
                    // user dismisses it.
                    MessageWithCustomizedBottonText(true, buttonText, string.Empty, message, x => { });
                }
                finally
                {
                    MessageOverlayVisibility = Visibility.Collapsed;
                }
            }
        }

        private void DownloadSyncAgent()
        {
            InvokeOnUI.Invoke(SyncAgentDownloadManager.DownloadOnly);
        }

        private void Notify(string message)
        {
            // Sent through the messenger, so this instance's DisplayNotification handler shows it
            // as an alert.
            MessengerInstance.Send(new UserNotificationMessage(message));
        }

        private void DisplayNotification(UserNotificationMessage notification)
        {
            _log.Info("Received UserNotificationMessage.");
            Core.Services.NotificationManager.Alert(notification.MessageText, "OK");
        }

        private void DisplaySyncAgentUpdateMandatory(SyncAgentUpdateMandatoryMessage syncAgentUpdateMandatoryMessage)
        {
            // Download opens a wait view and starts the download. Cancel asks again whether to
            // stop.
            Action yesAction = () =>
            {

                InvokeOnUI.Invoke(() =>
                {
                    // The wait view's work sleeps without end, so it never finishes on its own
                    // while the download runs.
                    Messenger.Default.Send(new InvokeViewModelMessage(_sharedViewModelFactory.PleaseWaitViewModel("Downloading", () =>
                    {
                        Thread.Sleep(Timeout.Infinite);
                    }, typeof(object), null)));

                    SyncAgentDownloadManager.DownloadOnly();
                });
            };

            Action noAction = () =>
            {
                Core.Services.NotificationManager.Confirm(
                    Resources.MessageYes, Resources.MessageNo
                    ,Resources.ConfirmCancelDownload, () =>
                    {
                        InvokeOnUI.Invoke(() =>
                        {
                            // Shutting down is flagged before the application closer runs on the
                            // UI thread.
                            SyncAgentContext.SetIsShuttingDown(true);
                            ApplicationCloser.Execute();
                        });
                    }, () => { DisplaySyncAgentUpdateMandatory(syncAgentUpdateMandatoryMessage); });
            };

            Core.Services.NotificationManager.Confirm(Resources.MessageDownLoad, Resources.Cancel, 
                syncAgentUpdateMandatoryMessage.ConfirmPrompt, yesAction, noAction);
        }

        private void DisplaySyncAgentUpdateCustom(SyncAgentUpdateCustomMessage syncAgentUpdateCustomMessage)
        {
            Action yesAction = () =>
            {
                InvokeOnUI.Invoke(SyncAgentDownloadManager.DownloadOnly);
            };
            // The message supplies the texts, the prompt and the No action. Only the Yes path is
            // fixed to start a download.
            Core.Services.NotificationManager.Confirm(syncAgentUpdateCustomMessage.YesString, 
                syncAgentUpdateCustomMessage.NoString, syncAgentUpdateCustomMessage.ConfirmPrompt,
                yesAction, syncAgentUpdateCustomMessage.NoAction);
        }

        private void DisplayYesNoWithActionsMessage(YesNoWithActionsMessage yesNoWithActionsMessage)
        {
            // The answer goes back as a CompletionMessage with the original message as token, so
            // only recipients registered for that token receive true or false.
            Core.Services.NotificationManager.Confirm(yesNoWithActionsMessage.YesString, yesNoWithActionsMessage.NoString, 
                yesNoWithActionsMessage.ConfirmPrompt,
                () => { MessengerInstance.Send(new CompletionMessage<YesNoWithActionsMessage, bool>(true), yesNoWithActionsMessage); },
                () => { MessengerInstance.Send(new CompletionMessage<YesNoWithActionsMessage, bool>(false), yesNoWithActionsMessage); });
        }

        private void HandleUserOptForDelayUpdateMessage(UserOptForDelayUpdateMessage obj)
        {
            TaskButtonText = "1";
            // The task button shows only while an update is available and the user chose to be
            // reminded later.
            TaskVisibility = SyncAgentContext.IsSyncAgentUpdateAvailable &&
                              SyncAgentContext.IsRemindMeLaterSelected ? Visibility.Visible : Visibility.Collapsed;

        }

        private void OnInvokeSignInViewModel(InvokeSignInViewModelMessage msg)
        {
            // The telemetry call tolerates a missing view. AuthRegion is then assigned the view,
            // and a null view makes AuthVisible false.
            _telemetryPublisher.PublishSingleValueTelemetryMessage("MainViewModelAction", msg?.ViewModel?.GetType());
            AuthRegion = msg.ViewModel;
        }

        private void OnInvokeViewModel(InvokeViewModelMessage x)
        {
            var viewModel = x.ViewModel;

            // A view whose OnInvoke returns true has handled itself and stays out of the main
            // region. A null view clears the region and minimizes the window.
            if ((viewModel != null) && viewModel.OnInvoke())
                return;
            PublishView(viewModel);
        }

        private void ShowSyncAgentValidationError(SyncAgentValidationErrorMessage message)
        {
            _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncAgent.Sync.SyncImportToMelvivexValidationError");
            using (WithCursor.Arrow())
            {
                // The validation-error view is filled with the message's source and content before
                // being shown.
                var melvivexSeExportViewModel = ViewModelFactory.MelvivexValidationError;

                melvivexSeExportViewModel.ErrorSource = message.ErrorSource;
                melvivexSeExportViewModel.ValidationMessage = message.ErrorContent;

                PublishView(melvivexSeExportViewModel);
            }
        }

        private void RefreshSyncState(OauthAccessTokenChangedMessage obj)
        {

            ExecuteRefreshState();
        }

        private void RefreshSyncState(SyncInProgressStateChangedMessage obj)
        {
            ExecuteRefreshState();
        }

        private void RefreshSyncState(SyncPluginChangedMessage obj)
        {
            ExecuteRefreshState();
        }

        private void ExecuteRefreshState()
        {

            // Raises the sync-related notifications on the UI thread, so bindings re-read the sync
            // flag, the sharing flag, the caption and the update visibility.
            InvokeOnUI.Invoke(() =>
            {
                _log.Info("Refreshing state.");
                RaisePropertyChanged(() => CanSync);
                RaisePropertyChanged(() => ShareUsageData);
                RaisePropertyChanged(() => SyncCaption);
                RaisePropertyChanged(() => SyncAgentUpdateCommandVisibility);
            });

        }
        private void UserAuthenticated(UserAuthenticatedMessage userAuthenticatedMessage)
        {
            _log.Info("Received UserAuthenticatedMessage.");

            RaisePropertyChanged(() => CurrentUser);
            RaisePropertyChanged(() => CurrentCompany);

            // A non-empty signed-in user is added to the help menu after a separator. An empty
            // user raises the signed-out notification instead.
            if (!String.IsNullOrEmpty(MelvivexContext.SignedInUser))
            {
                HelpMenuManager.AddSeparator();
                HelpMenuManager.AddMenu(new MenuItem(Resources.SignedInUserMenuItemKey, MelvivexContext.SignedInUser));
            }
            else
            {
                DisplayNotification(new UserNotificationMessage(Resources.SignedOut));
            }

            ExecuteRefreshState();
        }

        private void UpdateTitle()
        {
            if (String.IsNullOrEmpty(CurrentCompany))
            {
                Title = TitleTemplate;
            }
            else
            {
                // With a company of "Acme" the title becomes "Melvivex Sync Agent - Acme".
                Title = TitleTemplate + " - " + CurrentCompany;
            }
        }

        private void OnSignInStateChangedEvent()
        {
            // User and company bindings are refreshed on the UI thread, then the sync state
            // follows.
            InvokeOnUI.Invoke(() =>
            {
                RaisePropertyChanged(() => CurrentUser);
                RaisePropertyChanged(() => CurrentCompany);
            });
            ExecuteRefreshState();
        }

        private void HandlePollingResult(PollingResultMessage message)
        {
            // Example: results of 0 and 3 show the overlay image. All zeros, or no results, clear
            // it.
            var erpHasRecordsToSync = message.Results.Any(x => x.Value > 0);

            InvokeOnUI.Invoke(() =>
            {
                // Relies on Initialize having supplied the taskbar info and the image.
                _taskbarItemInfo.Overlay = erpHasRecordsToSync ? _overlayImageSource : null;
            });
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "the exception should not stop user from using sync agent")]
        private void ResendCrashReport()
        {
            // Failures are logged and swallowed, so a failed crash-report resend does not
            // interrupt the connection handler.
            try
            {
                var crashReporter = new Services.CrashReporter(new TelemetryService());
                crashReporter.ProcessFailedCrashReport();
            }
            catch (Exception ex)
            {
                _log.Error("ResendCrashReport()", ex);
            }
        }

        private void UpdateSyncAgent()
        {
            InvokeOnUI.Invoke(SyncAgentDownloadManager.DownloadOnly);
        }

        private void InitializeHelpMenu()
        {
            _helpMenu = new MenuViewModel(MessengerInstance);
            // The version item is disabled and only displays the version number.
            var versionMenuItem = new MenuItem("Version",
                "Melvivex Sync Agent " + ViewModelFactory.VersionNumber.VersionNumber) { IsEnabled = false };
            _helpMenu.AddOrUpdateMenuItem(versionMenuItem);
        }

        private void OnShowDashboard()
        {
            _telemetryPublisher.PublishSingleValueTelemetryMessage("ShowDashboard");
            // A new dashboard is built on each call and routed like any invoked view, so its
            // OnInvoke can still handle it.
            OnInvokeViewModel(new InvokeViewModelMessage(
                new DashboardViewModel(MessengerInstance, _erpViewModelFactory, _erpEmailDensityService,
                    _sharedViewModelFactory)));
        }

        private void PublishView(IViewModel view)
        {
            if (view == null)
            {
                _log.Debug("Closing Main View");
            }
            else
            {
                _log.DebugFormat("Main View = {0}", view.GetType().Name);
            }

            // The region change may be canceled by listeners. The window is then minimized for
            // null or restored for a view.
            MainRegion = view;

            if (view == null)
            {
                InvokeOnUI.Invoke(MinimizeWindowAction);
                return;
            }

            InvokeOnUI.Invoke(NormalWindowAction);
        }

        internal class SignedInUserInformation
        {
            public Guid UserId { get; set; }
            public string Username { get; set; }
            public Guid CompanyId { get; set; }
            public string Company { get; set; }
        }
        /// <summary>
        /// Adapts the global NotificationManager to this view model's delegates. Confirm and
        /// alert-with-action run on the calling thread and block there. Alert and notify are posted
        /// to the UI thread.
        /// </summary>
        private class ViewModelNotificationManager : NotificationManager
        {
            private readonly Func<string, string, string, bool> _confirm;
            private readonly Action<string, string> _alert;
            private readonly Action<string, string> _alertWithAction;
            private readonly Action<string> _notify;
            private readonly CoreTelemetryPublisher _telemetryPublisher;

            public ViewModelNotificationManager(
                Func<string, string, string, bool> confirm,
                Action<string, string> alert,
                Action<string> notify,
                Action<string, string> alertWithAction,
                CoreTelemetryPublisher telemetryPublisher)
            {
                _confirm = confirm;
                _alert = alert;
                _notify = notify;
                _alertWithAction = alertWithAction;
                _telemetryPublisher = telemetryPublisher;
            }

            public override bool SendConfirm(string yesText, string noText, string messageText)
            {
                var result = _confirm(yesText, noText, messageText);
                // Example: yes text "Yes", no text "No", and the user declines. This gives
                // DidConfirm false and UserResponse "No", alongside the question.
                _telemetryPublisher.PublishSingleValueTelemetryMessage("UserQuestionResponse", new UserQuestionResponseMessageBody
                {
                    DidConfirm = result,
                    UserResponse = result ? yesText : noText,
                    Question = messageText,
                });
                return result;
            }

            public override void SendAlert(string messageText, string buttonText = "OK")
            {
                // From a background thread this is queued and returns before the alert shows. On
                // the UI thread it runs inline.
                DispatcherHelper.CheckBeginInvokeOnUI(() => _alert(messageText, buttonText));
            }

            public override void SendAlertWithAction(string messageText, string buttonText)
            {
                _alertWithAction(messageText, buttonText);

            }

            public override void SendNotify(string messageText)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() => _notify(messageText));
            }
        }
    }
}
