/*
 * Drives the first-time logon step: it collects a system DSN, user ID and password, checks that
 * the user can reach the server's Master database, and on success copies the credentials into both
 * the connection context and the settings context before sending a completion message. The
 * constructor wires NextCommand and calls OnLoaded, which wipes earlier user credentials but
 * pre-fills the DSN from the settings context. Both contexts are shared objects, so the values
 * written in OnNext are what later steps read. Nothing is written to either context until the
 * connection check passes, and GP or SQL failures are sent to telemetry and shown as an alert.
 */
namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    using System;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Input;
    using Adapter.DynamicsGP.Properties;
    using Castle.Core;
    using RalveVio.Core.CodeContracts;
    using CommonUI.ViewModels;
    using CommonUI.Wpf;
    using Core.Services;
    using Core.Shadow.BusEvents;
    using Dynamics;
    using Dynamics.Repositories;
    using Dynamics.Utilities;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using Melvivex.ContextData;
    using Melvivex.Logging;

    public class GPLogOnSetupViewModel : ShadowViewModelBase
    {
        private readonly GPSettingsContext _gpSettingsContext;

        private readonly IGPSetupHelper _gpSetupHelper;

        private readonly IGPConnectionContextData _connectionContext;
        private readonly GpTelemetryPublisher _telemetryPublisher;

        private string _gpSqlDsn;

        private bool _gpSqlServerHasFocus;

        private string _gpUserId;

        private bool _passwordHasFocus;

        private bool _systemDsnHasFocus;

        private bool _userIdHasFocus;
        private string _gpPassword = string.Empty;

        [DoNotSelect]
        public GPLogOnSetupViewModel()
        {
            InitializeForDesigner();
        }

        /// <summary>
        /// Sets only the messenger and the settings context; the full constructor chains here first
        /// and then adds the helper, contexts and command.
        /// </summary>
        public GPLogOnSetupViewModel(IMessenger messenger, GPSettingsContext gpSettingsContext) : base(messenger)
        {
            _gpSettingsContext = gpSettingsContext;
        }

        public GPLogOnSetupViewModel(IGPSetupHelper gpSetupHelper, GpTelemetryPublisher telemetryPublisher, IMessenger messenger,
            IGPConnectionContextData connectionContext, GPSettingsContext gpSettingsContext) : this(messenger, gpSettingsContext)
        {
            gpSetupHelper.RequireNotNull("gpSetupHelper");
            connectionContext.RequireNotNull("connectionContext");

            _gpSetupHelper = gpSetupHelper;
            _connectionContext = connectionContext;
            _telemetryPublisher = telemetryPublisher;

            // CanExecute follows IsNextEnabled, so Next stays disabled until the DSN, user ID and
            // password are all non-empty.
            NextCommand = new RelayCommand(OnNext, () => IsNextEnabled);
            // OnLoaded runs inside the constructor, before any view binds, which is why it writes
            // backing fields directly without raising PropertyChanged.
            OnLoaded();
        }

        public override string ConfirmExitMessage => Resources.ConfirmExitInitialization;

        public ICommand NextCommand { get; private set; }

        public string GPPassword
        {
            get { return _gpPassword; }
            set
            {
                value.RequireNotNull("GPPassword");

                // Trim would throw on null, so the null check must come first; the comparison uses
                // the trimmed value, so setting " abc " while the field holds "abc" raises no
                // notification.
                if (_gpPassword == value.Trim()) return;

                _gpPassword = value.Trim();
                RaisePropertyChanged(() => GPPassword);
            }
        }

        public string GPSqlDsn
        {
            get { return _gpSqlDsn; }
            set
            {
                value.RequireNotNull("GPSqlDsn");

                // Same trim-and-compare rule as GPPassword, so leading and trailing spaces are
                // never stored in the DSN.
                if (_gpSqlDsn == value.Trim()) return;

                _gpSqlDsn = value.Trim();
                RaisePropertyChanged(() => GPSqlDsn);
            }
        }

        public bool GPSqlServerHasFocus
        {
            get { return _gpSqlServerHasFocus; }
            set
            {
                _gpSqlServerHasFocus = value;
                RaisePropertyChanged(() => GPSqlServerHasFocus);
            }
        }

        public string GPUserId
        {
            get { return _gpUserId; }
            set
            {
                value.RequireNotNull("GPUserId");

                if (_gpUserId == value.Trim()) return;

                _gpUserId = value.Trim();
                RaisePropertyChanged(() => GPUserId);
            }
        }

        public bool IsNextEnabled
            => !string.IsNullOrEmpty(GPUserId) && !string.IsNullOrEmpty(GPPassword)
               && !string.IsNullOrEmpty(GPSqlDsn);

        public bool PasswordHasFocus
        {
            get { return _passwordHasFocus; }
            set
            {
                _passwordHasFocus = value;
                RaisePropertyChanged(() => PasswordHasFocus);
            }
        }

        public bool SystemDsnHasFocus
        {
            get { return _systemDsnHasFocus; }
            set
            {
                _systemDsnHasFocus = value;
                RaisePropertyChanged(() => SystemDsnHasFocus);
            }
        }

        public bool UserIdHasFocus
        {
            get { return _userIdHasFocus; }
            set
            {
                _userIdHasFocus = value;
                RaisePropertyChanged(() => UserIdHasFocus);
            }
        }

        /// <summary>
        /// Writes the Designer sample values straight into the backing fields with no
        /// notifications; focus flags and contexts are left untouched.
        /// </summary>
        public void InitializeForDesigner()
        {
            _gpSqlDsn = Designer.GPSystemDsn;
            _gpUserId = Designer.GPUserId;
            _gpPassword = Designer.GPUserPassword;
        }

        protected void OnLoaded()
        {
            // Clearing runs first and wipes the last logon user plus the connection context's DSN,
            // user and password. The settings context's SystemSqlDsn is left alone, so a DSN saved
            // by an earlier successful OnNext is pre-filled on the next line.
            ClearUserSettings();
            SetupHelpMenu();

            _gpSqlDsn = _gpSettingsContext.SystemSqlDsn;
            _gpSqlServerHasFocus = true;
        }

        /// <summary>
        /// Registers hidden placeholder items for user, company and archive file with empty text,
        /// then a visible online-help item that opens the help URL through Process.Start.
        /// </summary>
        private static void SetupHelpMenu()
        {
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPUserMenuItemKey, string.Empty) { IsHidden = true });
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPCompanyMenuItemKey, string.Empty) { IsHidden = true });
            HelpMenuManager.AddSeparator();
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPArchiveFileMenuItemKey, string.Empty) { IsHidden = true });
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPOnlineHelpMenuItemKey, Resources.GPOnlineHelpMenuItemHeader)
            {
                IsEnabled = true,
                Command = new RelayCommand(() => Process.Start(Resources.OnlineHelpUrl))
            });
        }

        private void ClearUserSettings()
        {
            // Only the last logon user is reset here; CurrentUser and CurrentUserPassword keep
            // their earlier values until OnNext overwrites them.
            _gpSettingsContext.LastLogOnUser = string.Empty;

            _connectionContext.SystemSqlDsn = string.Empty;
            _connectionContext.User = string.Empty;
            _connectionContext.Password = string.Empty;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnNext()
        {
            // Throws InvalidOperationException if OnNext is called while any of the three fields
            // is empty.
            Check.Requires<InvalidOperationException>(IsNextEnabled);

            var succeeded = true;
            var alert = string.Empty;

            try
            {
                // The wait cursor covers validation, the connection check and the context writes,
                // and it is released before the help menu update or any alert.
                using (WithCursor.Wait())
                {
                    _gpSetupHelper.RequireValidSystemDsn(_gpSqlDsn);

                    _telemetryPublisher.PublishSingleValueTelemetryMessage("GPSetupViewModel.OnGPLoggedIn", $"GP SQL server path = {_gpSqlDsn}");

                    // The check targets the Master database, not a company or system database. A
                    // false result leaves the method at once, with no alert, no context writes and
                    // no help menu update.
                    if (!_gpSetupHelper.VerifyUserCanConnectToSqlInstance(
                        _gpSqlDsn,
                        "Master",
                        _gpUserId,
                        _gpPassword,
                        true))
                    {
                        return;
                    }

                    // Credentials go to the connection context as both the current user and the
                    // admin user, and to the settings context as the last logon user and current
                    // user; IsAdminGpUser is set to true for whoever passes this step.
                    _connectionContext.SystemSqlDsn = _gpSqlDsn;
                    _connectionContext.User = _gpUserId;
                    _connectionContext.Password = _gpPassword;

                    _gpSettingsContext.SystemSqlDsn = _gpSqlDsn;
                    _gpSettingsContext.LastLogOnUser = _gpUserId;
                    _gpSettingsContext.CurrentUser = _gpUserId;
                    _gpSettingsContext.CurrentUserPassword = _gpPassword;
                    _connectionContext.IsAdminGpUser = true;
                    _connectionContext.AdminUser = _gpUserId;
                    _connectionContext.AdminPassword = _gpPassword;

                    // The completion message is sent only after every context field is set, so a
                    // listener that moves on reads complete values.
                    MessengerInstance.Send(new CompletionMessage<GPLogOnSetupViewModel>());
                }

                // This runs only on the success path, because both the early return and the catch
                // blocks skip it. It adds the user item under the placeholder's key, now carrying
                // the user name.
                HelpMenuManager.AddMenu(new MenuItem(Resources.GPUserMenuItemKey, _connectionContext.User));
            }
            catch (DynamicsGPException exception)
            {
                _telemetryPublisher.PublishErrorTelemetry("GpLogOnSetupDynamicsGpException", exception);
                // The alert text is looked up by the exception's StatusCode.
                alert = new GPExceptionMessageDictionary()[exception.StatusCode];
                succeeded = false;
            }
            catch (SqlException sqlException)
            {
                _telemetryPublisher.PublishErrorTelemetry("GpLogOnSetupSqlException", sqlException);
                // An empty Server on the exception selects the wrong-DSN message, and a non-empty
                // one blames the ID or password. For example, Server "" gives
                // TestDatabaseConnectionWrongDsn, while Server "SQL01" gives
                // TestDatabaseConnectionWrongIdPassword.
                alert = string.IsNullOrEmpty(sqlException.Server) ?
                    Resources.TestDatabaseConnectionWrongDsn : Resources.TestDatabaseConnectionWrongIdPassword;
                succeeded = false;
            }
            // succeeded starts true and only the catch blocks clear it, so the alert appears only
            // after a caught exception.
            if (!succeeded)
            {
                NotificationManager.Alert(alert, "OK");
            }
        }

        /// <summary>
        /// Sample values read only by InitializeForDesigner.
        /// </summary>
        private static class Designer
        {
            public const string GPSystemDsn = @"Dynamics GP 2013";

            public const string GPUserId = @"AdminUser";

            public const string GPUserPassword = @"Password1";
        }
    }
}
