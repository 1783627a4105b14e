/*
 * Runs the app's session lifecycle: one-time initialization, VP sign-in, an update check,
 * connecting to a QuickBooks company file, starting the hub, and a daily auto-sync. Load and
 * SwitchCompany show a loading view, then do their blocking work off the UI thread and end in
 * RunQbConnect. RunQbConnect retries until a QuickBooks data context opens, then starts the hub on
 * the UI scheduler and arms the auto-sync timers. The QuickBooks context in _qbSession is shared
 * by these steps and is cleared by SafeCloseQuickBooksSession. Messenger messages can re-arm the
 * timer or close the app.
 */
#define CODE_ANALYSIS
#pragma warning disable 1591
namespace Melvivex.Shadow.Service
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using Client.Common.ViewModels;
    using Client.GeneralSettings.Messages;
    using Client.Integration;
    using Client.Integration.Telemetry;
    using Client.Integration.ViewModels;
    using Client.QbSettings.QbConnect;
    using DataAccess.Qb.Core;
    using DataAccess.Qb.Repositories;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Messaging;
    using RalveVio.Core.Log;
    using RalveVio.Core.VpAuth;
    using Melvivex.Shadow.Configuration;
    using Melvivex.ShadowClient.Client.AppUpdate;

    /// <summary>
    /// Owns the QuickBooks data context and the VP session sign-out; disposing closes both and
    /// drops any pending auto-sync starter.
    /// </summary>
    public class ApplicationManager : IDisposable
    {
        private readonly TaskScheduler _scheduler;
        private readonly IHubControllerFactory _hubFactory;
        private readonly global::Melvivex.Shadow.Client.Integration.IProfileManager _profileManager;
        private readonly IUpdateControllerFactory _updateControllerFactory;
        private readonly ILogManager _logManager;
        /// <summary>
        /// Bound to the constructing thread's dispatcher at SystemIdle priority. StartAutoSyncTimer
        /// starts it with a zero interval, so the first tick comes at once, and the tick handler
        /// then makes it daily.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer(DispatcherPriority.SystemIdle);
        private readonly Domain.Sync.IMainWindowRegions _mainWindowRegions;
        private readonly Domain.Sync.IEnabledAutoSyncSettings _autoSyncSettings;
        private readonly IMessenger _messenger;
        private readonly IVpSession _vpSession;
        private readonly UserSessionViewModel _userSessionViewModel;
        private IQbDataContext _qbSession;
        private UserSession _session;
        /// <summary>
        /// After the first Load this holds a no-op, so a second Load does not run the initializer
        /// again.
        /// </summary>
        private Action _initializeApplication;
        private Timer _timeStarter;
        /// <summary>
        /// Guards Restart against re-entry; it is never reset because the process shuts down right
        /// after.
        /// </summary>
        private bool _isRestarting;
        private HubController _hub;
        private readonly IWorkflowRenderer _workflowRenderer;
        private const string QuickBooksAppName = "Melvivex Sync";

        public ApplicationManager(
            IVpSession vpSession,
            IHubControllerFactory hubFactory,
            global::Melvivex.Shadow.Client.Integration.IProfileManager profileManager,
            ApplicationInitializer applicationInitializer,
            IUpdateControllerFactory updateControllerFactory,
            ILogManager logManager,
            IWorkflowRenderer workflowRenderer,
            Domain.Sync.IMainWindowRegions mainWindowRegions,
            Domain.Sync.IEnabledAutoSyncSettings autoSyncSettings,
            IMessenger messenger)
        {
            _initializeApplication = applicationInitializer.Initialize;
            _vpSession = vpSession;
            _hubFactory = hubFactory;
            _profileManager = profileManager;
            _updateControllerFactory = updateControllerFactory;
            _logManager = logManager;
            _workflowRenderer = workflowRenderer;
            _mainWindowRegions = mainWindowRegions;
            _autoSyncSettings = autoSyncSettings;
            _messenger = messenger;
            _isRestarting = false;
            _userSessionViewModel = new UserSessionViewModel();
            if (Dispatcher.CurrentDispatcher == null) throw new InvalidOperationException();
            // FromCurrentSynchronizationContext throws InvalidOperationException when the thread
            // has no synchronization context, so the object must be built on the UI thread. Work
            // queued on _scheduler (update controller, hub run, setup state) runs there.
            _scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            WorkflowRenderer.InitializeScheduler();
            // The interval is set to one day before awaiting, so later ticks are daily. _hub is
            // already assigned because this timer is only started after RunQbConnect succeeds.
            _timer.Tick += async (sender, args) =>
            {
                _timer.Interval = TimeSpan.FromDays(1);
                await _hub.RunAutoSyncAsync();
            };
            _messenger.Register<RestartAutoSyncTimerMessage>(this, x => ResartAutoSyncTimer());
            _messenger.Register<CloseApplicationMessage>(this, x => CloseApplication());
        }

        /// <summary>
        /// Picks today's sync time if it is still ahead, else tomorrow's. For example, with
        /// AutoSyncTime 02:00 at 14:30 the result is 11h30m; at 01:00 it is 1h. A time exactly
        /// equal to now rolls to the next day.
        /// </summary>
        private TimeSpan TimeToNextAutoSync()
        {
            var timeToNextAutoSync = DateTime.Today.Add(_autoSyncSettings.AutoSyncTime) > DateTime.Now
                ? DateTime.Today.Add(_autoSyncSettings.AutoSyncTime)
                : DateTime.Today.AddDays(1).Add(_autoSyncSettings.AutoSyncTime);

            return timeToNextAutoSync - DateTime.Now;
        }

        public static UserSession CurrentUserSession { get; set; }

       
        public bool IsSwitchCompaniesAvailable
        {
            get
            {
                return this._vpSession.IsSwitchCompaniesAvailable;
            }
        }

        public void Load()
        {
            _initializeApplication();
            _initializeApplication = () => { };
            _workflowRenderer.InitializeWithoutTimestamp();

            _workflowRenderer.PublishLoadingViewWithoutTimestamp(CommunicatingSystem.QuickBooks, string.Empty);
            // Sign-in and the blocking .Result run on the thread pool. CheckUpdatesAsync needs the
            // UI scheduler, so blocking the UI thread here would stall it.
            Task.Run(() =>
            {
                _vpSession.SignIn();
                // When the update result asks to close, the app shuts down before any QuickBooks
                // connect is attempted.
                if (CheckUpdatesAsync().Result.CloseApp)
                {
                    _timer.Stop();
                    CloseApplication();
                    return;
                }
                RunQbConnect();
            });
        }

        public void CloseApplication()
        {
            SignOut();
            new Shadow.Core.Services.ApplicationCloser().Execute();
        }

        public void Restart()
        {
            if (_isRestarting) return;

            _isRestarting = true;
            SignOut();
            // Starts a new instance from the entry assembly's location, then shuts this one down
            // with exit code 0.
            Process.Start(Application.ResourceAssembly.Location);
            Application.Current.Shutdown(0);
        }

        public void SignOut()
        {
            SafeCloseSessions();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void DisconnectQbFile()
        {
            // SingleOrDefault throws if two profiles share the company id; with none nothing is
            // removed. The next connect then goes through CreateProfile.
            var profile = _profileManager.Profiles.SingleOrDefault(x => x.Id == _vpSession.CompanyId.ToString());
            if (profile != null)
                this._profileManager.RemoveProfile(profile);
        }

        public void SwitchCompany()
        {
            _workflowRenderer.InitializeWithoutTimestamp();
            _workflowRenderer.PublishLoadingViewWithoutTimestamp(CommunicatingSystem.QuickBooks, string.Empty);
            // The old QuickBooks context is closed before the company changes, so no session to
            // the previous file stays open during the reconnect.
            Task.Run(() =>
            {
                SafeCloseQuickBooksSession();
                _vpSession.SwitchCompany();
                RunQbConnect();
            });
            // Runs on the calling thread at once, possibly before the switch completes;
            // LoadProfile refreshes these values again during the reconnect.
            UpdateUserContextWithMelvivexInformation();
        }

        private void UpdateUserContextWithMelvivexInformation()
        {
            this._userSessionViewModel.CompanyName = _vpSession.CompanyName;
            this._userSessionViewModel.UserName = _vpSession.UserName;
            _mainWindowRegions.UserContext = this._userSessionViewModel;
        }

        private void RunQbConnect()
        {
            Task.Factory.StartNew(() =>
            {
                // Loops until connecting and hub setup succeed. On any exception it shows a
                // failure view and blocks until that view's Task completes, then tries again.
                while (true)
                {
                    try
                    {
                        QbConnect();
                        _session = new UserSession(_vpSession, _qbSession);
                        CurrentUserSession = _session;
                        AddQuickBooksVersionInfo();
                        _hub = _hubFactory.Resolve();
                        // The hub runs on the UI scheduler while this loop continues on its
                        // background thread.
                        Task.Factory.StartNew(() => _hub.Run(), _scheduler);
                        UpdateUserContextWithAccountingPackageInformation();
                    }
                    catch (Exception ex)
                    {
                        // The inner exception's message is preferred when there is one, since it
                        // usually carries the underlying cause.
                        var authenticationFailedErrorMessageVm = new QuickBooksConnectionFailureViewModel(_messenger, (ex.InnerException ?? ex).Message)
                        {
                            Title = "Authorization failed",
                            Message = (ex.InnerException ?? ex).Message,
                        };
                        _mainWindowRegions.MainRegion = authenticationFailedErrorMessageVm;
                        authenticationFailedErrorMessageVm.Task.Wait();
                        continue;
                    }
                    break;
                }
                // Reached only after a successful connect, so auto-sync never fires without a hub.
                StartAutoSyncTimer();
            });
        }

        private void ResartAutoSyncTimer()
        {
            // Drops the pending one-shot timer so the next start is computed from the current
            // settings. Before QuickBooks is connected there is none; the connect starts it.
            if (_timeStarter == null) return;
            _timeStarter.Dispose();
            StartAutoSyncTimer();
        }

        private void StartAutoSyncTimer()
        {
            // One-shot timer: a zero period means the callback runs once after TimeToNextAutoSync.
            // It receives _timer as state and starts it; the DispatcherTimer then repeats daily.
            _timeStarter = new Timer(state =>
            {
                var dispatchTimer = state as DispatcherTimer;
                if (dispatchTimer == null) return;
                dispatchTimer.Start();
                dispatchTimer.Interval = TimeSpan.FromDays(0);
                dispatchTimer.IsEnabled = true;
            }, _timer, TimeToNextAutoSync(), TimeSpan.Zero);
        }

        private void UpdateUserContextWithAccountingPackageInformation()
        {
            // Shows only the file name of the open company file; _qbSession must be set first.
            this._userSessionViewModel.CompanyFile = Path.GetFileName(_qbSession.Session.Path);
            _mainWindowRegions.UserContext = this._userSessionViewModel;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AddQuickBooksVersionInfo()
        {
            try
            {
                var companyInfo = new QbCompanyRepository(CurrentUserSession.QbClientContext.Session);
                var info = companyInfo.GetHostInfo();
                if (info == null || info.Item == null)
                    return;
                UserSession.QuickBooksVersionInfo = new QuickBooksVersionInfo
                {
                    ProductName = info.Item.ProductName,
                    MinorVersion = info.Item.MinorVersion,
                    MajorVersion = info.Item.MajorVersion
                };
            }
            catch { }
        }

        private Task<UpdateResults> CheckUpdatesAsync()
        {
            // The controller is resolved on the UI scheduler. RunAsync's inner task is unwrapped
            // so the caller gets the UpdateResults directly.
            return Task<IUpdateController>
                .Factory
                .StartNew(() => _updateControllerFactory.Resolve(_vpSession), CancellationToken.None, TaskCreationOptions.None, _scheduler)
                .ContinueWith(tsk => tsk.Result.RunAsync())
                .Unwrap();
        }


        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private void QbConnect()
        {
            // Uses the stored profile for the current company id, otherwise runs the interactive
            // setup that creates and stores one.
            var profile = LoadProfile() ?? CreateProfile();

            var statusVm = new ProgressStatusViewModel { Status = "Connecting to QuickBooks" };
            this._mainWindowRegions.MainRegion = statusVm;

            // Exceptions from opening the session propagate to RunQbConnect's retry loop. The new
            // context replaces the shared field read by
            // UpdateUserContextWithAccountingPackageInformation.
            this._qbSession = new QbDataContext(new QbSession(QuickBooksAppName, profile.FilePath, _logManager), UserSettings.Initialize(), _messenger);
            UpdateUserContextWithAccountingPackageInformation();
        }

        private UserProfile LoadProfile()
        {
            var companyId = _vpSession.CompanyId.ToString();
            UpdateUserContextWithMelvivexInformation();
            return _profileManager.Profiles.FirstOrDefault(profile => profile.Id == companyId);
        }

        private UserProfile CreateProfile()
        {
            var configViewModel = new ConfigurationWorkflowViewModel
            {
                Header = new ConfigureWorkflowHeaderViewModel { Title = "Setup" }
            };

            // The state callbacks run on a background thread, so setting ActionState is marshalled
            // to the UI scheduler.
            var stateContext = new StateContext(
                obs => Task.Factory.StartNew(() => configViewModel.ActionState = obs, CancellationToken.None, TaskCreationOptions.None, _scheduler),
                () => { });

            var controller = new ConfigurationController(_vpSession.CompanyId.ToString(), stateContext, this._logManager);

            _workflowRenderer.PublishSignInView(null);
            this._mainWindowRegions.MainRegion = configViewModel;

            // Blocks the background connect thread until the setup workflow finishes; SelectedFile
            // then gives the path saved in the new profile.
            controller.ConnectAsync().Wait();

            var ret = new UserProfile(_vpSession.CompanyId.ToString(), controller.SelectedFile.FilePath);
            _profileManager.AddProfile(ret);
            return ret;
        }

        private void Dispose(bool isDisposing)
        {
            // The auto-sync starter is disposed on both paths; sessions are closed only on an
            // explicit Dispose.
            if (_timeStarter != null)
                _timeStarter.Dispose();
            if (isDisposing)
                SafeCloseSessions();
        }

        private void SafeCloseSessions()
        {
            SafeCloseQuickBooksSession();
            _vpSession.SignOut();
        }

        private void SafeCloseQuickBooksSession()
        {
            if (this._qbSession != null)
            {
                // Nulling after dispose keeps repeated calls, such as SignOut followed by Dispose,
                // from disposing the same context twice.
                this._qbSession.Dispose();
                this._qbSession = null;
            }
        }
    }
}
#pragma warning restore 1591
