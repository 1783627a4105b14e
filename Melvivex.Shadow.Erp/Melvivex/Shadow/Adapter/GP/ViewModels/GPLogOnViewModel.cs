/*
 * Handles the routine logon after setup: a user ID and password are checked against the DSN and
 * system database already recorded in the settings context. On success, the shared settings and
 * connection contexts are filled and a completion message for the ERP logon step is sent. The
 * constructor pre-fills the last logon user, and OnInvoke can replay a stored login without user
 * input when the settings context's last user matches the connection context's user. OnGPLogin
 * does the verification and error reporting, and it hands off to OnGPLoggedIn only when the user
 * also has at least one mapped company.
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
    using Castle.Core.Internal;
    using Melvivex.Extensions;
    using RalveVio.Core.CodeContracts;
    using CommonUI.ViewModels;
    using CommonUI.Wpf;
    using Core.Services;
    using Core.Shadow.BusEvents;
    using Dynamics;
    using Dynamics.Repositories;
    using Dynamics.Utilities;
    using Logging;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using GalaSoft.MvvmLight.Threading;
    using Melvivex.ContextData;
    using Melvivex.Logging;
    using Melvivex.Shadow.ViewModels;

    public class GPLogOnViewModel : ExtendedViewModelBase
    {
        private readonly GPSettingsContext _gpSettingsContext;

        private readonly IGPSetupHelper _gpSetupHelper;

        private readonly IGPConnectionContextData _connectionContextData;
        private readonly GpTelemetryPublisher _telemetryPublisher;

        private string _gpUserId;

        private bool _passwordHasFocus;

        private bool _userIdHasFocus;
        private string _gpPassword = string.Empty;

        [DoNotSelect]
        public GPLogOnViewModel()
        {
            InitializeForDesigner();
        }

        public GPLogOnViewModel(IMessenger messenger) : base(messenger)
        {
        }

        public GPLogOnViewModel(IGPSetupHelper gpSetupHelper, IGPConnectionContextData connectionContextData,
            IMessenger messenger, ISyncLogger syncLogger, GpTelemetryPublisher telemetryPublisher, GPSettingsContext gpSettingsContext) : this(messenger)
        {
            gpSetupHelper.RequireNotNull("gpSetupHelper");
            connectionContextData.RequireNotNull("connectionContextData");
            syncLogger.RequireNotNull("syncLogger");
            gpSettingsContext.RequireNotNull("gpSettingsContext");

            _telemetryPublisher = telemetryPublisher;
            _gpSetupHelper = gpSetupHelper;
            _connectionContextData = connectionContextData;
            _gpSettingsContext = gpSettingsContext;

            // CanExecute follows IsLogOnEnabled, which needs only a user ID; an empty password is
            // allowed through to the connection check.
            GPLogOnCommand = new RelayCommand(() => { OnGPLogin(); }, () => IsLogOnEnabled);

            // The field is still unset at this point, so it takes LastLogOnUser from the settings
            // context; it is written directly because no view is bound yet.
            if (string.IsNullOrEmpty(_gpUserId))
            {
                _gpUserId = gpSettingsContext.LastLogOnUser;
            }

            SetupHelpMenu();
            _userIdHasFocus = true;
        }

        public override bool OnInvoke()
        {
            bool invokeHandled = false;

            // Both values are reset through their setters first, so bound views are notified even
            // when the branch below puts back the same user.
            GPUserId = string.Empty;
            GPPassword = string.Empty;
            if (_gpSettingsContext != null)
            {
                // The stored password is replayed only when the two user names match. If both are
                // "user1", user and password are filled and a login is tried; if the settings say
                // "user1" but the context holds "user2", only "user1" is shown. Two empty strings
                // also match, but then CanExecute is false and no login is tried.
                if (_connectionContextData != null &&
                    _gpSettingsContext.LastLogOnUser == _connectionContextData.User)
                {
                    GPUserId = _connectionContextData.User;
                    GPPassword = _connectionContextData.Password;

                    if (GPLogOnCommand.CanExecute(null))
                    {
                        // CheckBeginInvokeOnUI runs the login at once when already on the UI
                        // thread, so invokeHandled gets its result. When called from another
                        // thread the login is queued, and this method returns false before the
                        // login runs.
                        DispatcherHelper.CheckBeginInvokeOnUI(() => { invokeHandled = OnGPLogin(); });
                    }
                }
                else
                {
                    GPUserId = _gpSettingsContext.LastLogOnUser;
                }
            }

            return invokeHandled;
        }

        /// <summary>
        /// Inserts the current company name into the GPLogInTemplate resource.
        /// </summary>
        public string GPConnectionPrompt
            => string.Format(Resources.GPLogInTemplate, MelvivexContext.CurrentCompany);

        public ICommand GPLogOnCommand { get; private set; }

        public string GPPassword
        {
            get { return _gpPassword; }
            set
            {
                value.RequireNotNull("GPPassword");

                if (_gpPassword == value.Trim()) return;

                _gpPassword = value.Trim();
                RaisePropertyChanged(() => GPPassword);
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

        public bool IsLogOnEnabled => !string.IsNullOrEmpty(GPUserId);

        public bool PasswordHasFocus
        {
            get { return _passwordHasFocus; }
            set
            {
                _passwordHasFocus = value;
                RaisePropertyChanged(() => PasswordHasFocus);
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

        public void InitializeForDesigner()
        {
            _gpUserId = Designer.GPUserId;
            _gpPassword = Designer.GPUserPassword;
        }

        /// <summary>
        /// Adds hidden placeholders for user, company and archive file plus a visible online-help
        /// item; PopulateHelpMenu later adds the same keys with real values after a successful
        /// login.
        /// </summary>
        private static void SetupHelpMenu()
        {
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPUserMenuItemKey, string.Empty) {IsHidden = true});
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPCompanyMenuItemKey, string.Empty) {IsHidden = true});
            HelpMenuManager.AddSeparator();
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPArchiveFileMenuItemKey, string.Empty) {IsHidden = true});
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPOnlineHelpMenuItemKey, Resources.GPOnlineHelpMenuItemHeader)
                                            {
                                                IsEnabled = true,
                                                Command = new RelayCommand(() => Process.Start(Resources.OnlineHelpUrl))
                                            });
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool OnGPLogin()
        {
            // Throws InvalidOperationException when no user ID is set, matching the command's
            // CanExecute gate.
            Check.Requires<InvalidOperationException>(IsLogOnEnabled);

            var succeeded = true;
            var alert = string.Empty;

            try
            {
                using (WithCursor.Wait())
                {
                     // Both the DSN check and the connection check use the DSN and system database
                     // name saved in the settings context, not values entered in this view.
                     _gpSetupHelper.RequireValidSystemDsn(_gpSettingsContext.SystemSqlDsn);

                    if (!_gpSetupHelper.VerifyUserCanConnectToSqlInstance(
                        _gpSettingsContext.SystemSqlDsn,
                        _gpSettingsContext.SystemDbName,
                        _gpUserId,
                        _gpPassword,
                        true))
                    {
                        // A false connection result returns false with no alert and no settings
                        // written.
                        return false;
                    }

                    // Settings are written after the connection check passes but before the
                    // company check below, so a user with no mapped companies is still recorded as
                    // the last and current user.
                    _gpSettingsContext.IsUserVerifiedToBeInMelvivexRole = true;
                    _gpSettingsContext.LastLogOnUser = _gpUserId;
                    _gpSettingsContext.CurrentUser = _gpUserId;
                    _gpSettingsContext.CurrentUserPassword = _gpPassword;
                }
            }
            catch (SqlException sqlException)
            {
                _telemetryPublisher.PublishErrorTelemetry("GpLogOnSqlException", sqlException);
                // Error number 4060 gets the wrong-system-database message; any other number shows
                // the server's own message text.
                switch (sqlException.Number)
                {
                    case 4060:
                        alert = Resources.TestDatabaseConnectionWrongSystemDbName;
                        break;
                    default:
                        alert = sqlException.Message;
                        break;
                }
                succeeded = false;
            }
            catch (DynamicsGPException exception)
            {
                _telemetryPublisher.PublishErrorTelemetry("GpLogOnDynamicsGpException", exception);
                // The alert text is looked up by the exception's StatusCode.
                alert = new GPExceptionMessageDictionary()[exception.StatusCode];
                succeeded = false;
            }

            // succeeded is false only after a caught exception; in that case the alert is shown
            // and false is returned.
            if (!succeeded)
            {
                NotificationManager.Alert(alert, "OK");
                return succeeded;
            }

            // A null or empty company list produces an alert, yet the method still returns true.
            // OnGPLoggedIn is not called, so no completion message is sent.
            if (_gpSettingsContext.SyncGpToMelvivexSettingsCompanies.IsNullOrEmpty())
            {
                alert = Resources.GPUserDoesNotHaveCompanyAccess;
                NotificationManager.Alert(alert, "OK");
                return succeeded;
            }

            OnGPLoggedIn();
            return succeeded;
        }

        /// <summary>
        /// Copies the verified logon into the connection context: companies, system database and
        /// DSN come from the settings context, then user and password come from this view, and the
        /// user is marked as admin. The completion message is sent last so listeners see the filled
        /// context.
        /// </summary>
        private void OnGPLoggedIn()
        {
            _telemetryPublisher.PublishSingleValueTelemetryMessage("GPSetupViewModel.OnGPLoggedIn", $"username = {MelvivexContext.SignedInUser}");

            PopulateHelpMenu();

            _connectionContextData.SetGpCompanies(_gpSettingsContext.SyncGpToMelvivexSettingsCompanies);

            _connectionContextData.SystemDbName = _gpSettingsContext.SystemDbName;
            _connectionContextData.SystemSqlDsn = _gpSettingsContext.SystemSqlDsn;
            _connectionContextData.User = GPUserId;
            _connectionContextData.Password = GPPassword;
            _connectionContextData.IsAdminGpUser = true;
            _connectionContextData.AdminUser = GPUserId;
            _connectionContextData.AdminPassword = GPPassword;

            MessengerInstance.Send(new CompletionMessage<IErpLogOnViewModel>());
        }

        private void PopulateHelpMenu()
        {
            // CurrentUser was set in OnGPLogin just before this runs, so the user item shows the
            // name that just logged in.
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPUserMenuItemKey, _gpSettingsContext.CurrentUser));
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPCompanyMenuItemKey, MelvivexContext.CurrentCompany));
            // The lambda reads ArchivePath when the item is clicked, not when the menu is built,
            // so a later change to the path is what Process.Start opens.
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPArchiveFileMenuItemKey, Resources.GPArchiveFileMenuItemHeader)
                {
                    IsEnabled = true,
                    Command = new RelayCommand(() => Process.Start(_gpSettingsContext.ArchivePath))
                });
        }

        /// <summary>
        /// Sample values read only by InitializeForDesigner.
        /// </summary>
        private static class Designer
        {
            public const string GPUserId = @"AdminUser";

            public const string GPUserPassword = @"Password1";
        }
    }
}
