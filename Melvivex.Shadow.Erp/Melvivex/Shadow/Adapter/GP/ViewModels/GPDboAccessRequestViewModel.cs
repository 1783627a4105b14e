/*
 * Collects administrator credentials for a GP connection and reports the outcome through a
 * TaskCompletionSource<bool> rather than a navigation message. The user id and password are
 * trimmed into fields, and Next stays disabled until both are non-empty. OnNext copies both values
 * into the shared IGPConnectionContextData and then asks the IDboAccessValidator for a result.
 * Confirmed access completes the task with true and Previous completes it with false. Rejected
 * credentials show an alert and leave the task pending so the user can try again.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Castle.Core;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.CommonUI.Wpf;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Services;
using Melvivex.Logging;
using System.Threading.Tasks;
using Melvivex.Shadow.ViewModels;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public class GPDboAccessRequestViewModel : ShadowViewModelBase, IDboAccessRequestViewModel
    {
        #region Private Fields

        private readonly IDboAccessValidator _accessValidator;
        private readonly IGPConnectionContextData _connectionContext;
        private readonly GpTelemetryPublisher _telemetryPublisher;
        private string _adminUserId;
        private string _adminPassword = string.Empty;
        private bool _adminUserIdHasFocus;
        private bool _passwordHasFocus;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Awaited by the caller of this step and created only by the injected constructor. Every
        /// completion goes through TrySetResult, so the first of true (access confirmed) or false
        /// (Previous) wins and any later call is ignored.
        /// </summary>
        public TaskCompletionSource<bool> CompletionSource { get; private set; }

        public string AdminPassword
        {
            get { return _adminPassword; }
            // Null throws; otherwise the value is compared after trimming, so entering " abc "
            // over "abc" changes nothing and raises no notification.
            set
            {
                CodeContractExtensions.RequireNotNull(value, "AdminPassword");

                if (_adminPassword == value.Trim()) return;

                _adminPassword = value.Trim();
                RaisePropertyChanged(() => AdminPassword);
            }
        }

        public string AdminUserId
        {
            get { return _adminUserId; }
            // Follows the same trim-then-compare rule as AdminPassword, so the stored id never
            // carries leading or trailing spaces when OnNext writes it to the connection context.
            set
            {
                CodeContractExtensions.RequireNotNull(value, "AdminUserId");

                if (_adminUserId == value.Trim()) return;

                _adminUserId = value.Trim();
                RaisePropertyChanged(() => AdminUserId);
            }
        }

        public bool AdminUserIdHasFocus
        {
            get { return _adminUserIdHasFocus; }
            // Raises PropertyChanged even when the value is unchanged. Setting it to true again
            // after a rejected attempt therefore still notifies the view, although the field is
            // already true from construction.
            set
            {
                _adminUserIdHasFocus = value;
                RaisePropertyChanged(() => AdminUserIdHasFocus);
            }
        }

        /// <summary>
        /// True only when both trimmed values are non-empty. It raises no notification of its own;
        /// it is read as the CanExecute of NextCommand and checked again inside OnNext.
        /// </summary>
        public bool IsNextEnabled { get { return !string.IsNullOrEmpty(AdminUserId) && !string.IsNullOrEmpty(AdminPassword); } }

        public ICommand NextCommand { get; private set; }

        public bool PasswordHasFocus
        {
            get { return _passwordHasFocus; }
            set
            {
                _passwordHasFocus = value;
                RaisePropertyChanged(() => PasswordHasFocus);
            }
        }

        public ICommand PreviousCommand { get; private set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Designer-only constructor that the DoNotSelect attribute keeps the container from
        /// choosing; it leaves CompletionSource, the commands and the services null.
        /// </summary>
        [DoNotSelect]
        public GPDboAccessRequestViewModel()
        {
            InitializeForDesigner();
        }

        public GPDboAccessRequestViewModel(
            IDboAccessValidator accessValidator,
            IGPConnectionContextData connectionContext,
            IMessenger messenger,
            GpTelemetryPublisher telemetryPublisher)
            : base(messenger)
        {
            CompletionSource = new TaskCompletionSource<bool>();

            CodeContractExtensions.RequireNotNull(accessValidator, "accessManager");
            CodeContractExtensions.RequireNotNull(connectionContext, "connectionContext");

            _accessValidator = accessValidator;
            _connectionContext = connectionContext;
            _telemetryPublisher = telemetryPublisher;

            NextCommand = new RelayCommand(OnNext, () => IsNextEnabled);
            PreviousCommand = new RelayCommand(OnMovePrevious);

            // _adminUserId has no initializer and nothing assigns it before this point, so this
            // branch always runs. The id starts as Designer.SAUserId while the password keeps its
            // empty initializer, which keeps Next disabled until a password is typed.
            if (string.IsNullOrEmpty(_adminUserId))
                _adminUserId = Designer.SAUserId;

            // Set through the field, so no PropertyChanged is raised during construction.
            _adminUserIdHasFocus = true;
        }

        #endregion Constructors

        #region Public Methods

        public void InitializeForDesigner()
        {
            _adminUserId = Designer.SAUserId;
            _adminPassword = Designer.SAUserPassword;
        }

        #endregion Public Methods

        #region Private Methods

        private void OnMovePrevious()
        {
            // Completes the pending task with false; if OnNext already set true, this call does
            // nothing.
            CompletionSource.TrySetResult(false);
        }

        [SuppressMessage("Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnNext()
        {
            // Telemetry, which includes the trimmed user id, is sent before the precondition
            // check, so it is published even when that check then throws
            // InvalidOperationException.
            _telemetryPublisher.PublishSingleValueTelemetryMessage("GPSysAdminLogOnViewModel.OnNext",
                $"Admin username = {AdminUserId}");

            Check.Requires<InvalidOperationException>(IsNextEnabled);

            // The wait cursor covers the credential write and the validator call, and is restored
            // when the using block ends, including after an exception.
            using (WithCursor.Wait())
            {
                // Both values are written to the shared connection context before HasDboAccess is
                // read, and they stay there whatever result comes back.
                _connectionContext.AdminUser = _adminUserId;
                _connectionContext.AdminPassword = _adminPassword;

                var result = _accessValidator.HasDboAccess;

                // Only two results are handled. HasAccess completes the task with true, and
                // InvalidUserOrPassword alerts and returns focus to the user id. Any other value
                // leaves the task pending and shows nothing.
                switch (result)
                {
                    case AdminCredentialsValidationResult.HasAccess:
                        CompletionSource.TrySetResult(true);
                        break;
                    case AdminCredentialsValidationResult.InvalidUserOrPassword:
                        NotificationManager.Alert(Resources.TestDatabaseConnectionWrongCredential, "OK");
                        AdminUserIdHasFocus = true;
                        break;
                }
            }
        }

        private static class Designer
        {
            #region Public Fields

            public const string SAUserId = "sa";
            public const string SAUserPassword = "<designer-password>";

            #endregion Public Fields
        }

        #endregion Private Methods
    }
}
