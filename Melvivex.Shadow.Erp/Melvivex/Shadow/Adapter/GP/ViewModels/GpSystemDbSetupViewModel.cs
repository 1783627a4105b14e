/*
 * Lets the user choose the GP system database, either the default DYNAMICS name or a typed one,
 * and passes the chosen name on to the connection context and the settings. The visible
 * GPSystemDbName and the internal name are kept separate: the internal field is what Next
 * validates and stores. It starts at the default, so the default option needs no typing. OnNext
 * checks the name's format, asks IGPSetupHelper whether the database exists, and maps GP and SQL
 * exceptions to alerts. Only a verified name is stored and followed by a Next completion message,
 * while Previous sends a Back message.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Castle.Core;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.CommonUI.Wpf;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Dynamics;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Utilities;
using Melvivex.Logging;
using Melvivex.Extensions;
using System.Data.SqlClient;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public class GPSystemDbSetupViewModel : ShadowViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Serves both as the initial internal name and as the name restored when the default
        /// option is selected again.
        /// </summary>
        private const string DefaultSystemDbName = "DYNAMICS";
        private readonly IGPConnectionContextData _gpContext;
        private readonly GPSettingsContext _gpSettingsContext;
        private readonly IGPSetupHelper _gpSetupHelper;
        private readonly GpTelemetryPublisher _telemetryPublisher;
        private bool _isUserInputVisible;
        private SystemDbOption _selectedSystemDbOption;
        private bool _systemDbHasFocus;

        #region Backing Fields

        private string _gpSystemDbName = string.Empty;
        /// <summary>
        /// The name OnNext actually validates and stores. It starts at the default and is
        /// overwritten by every GPSystemDbName change and every option switch.
        /// </summary>
        private string _internalGpSystemDbName = DefaultSystemDbName;

        #endregion Backing Fields

        #endregion Private Fields

        #region Public Properties

        public override string ConfirmExitMessage => Resources.ConfirmExitInitialization;

        public ICommand NextCommand { get; private set; }

        public string GPSystemDbName
        {
            get { return _gpSystemDbName; }
            set
            {
                CodeContractExtensions.RequireNotNull(value, "GPSystemDbName");

                // Compared after trimming; an unchanged trimmed value returns before the internal
                // name is touched.
                if (_gpSystemDbName == value.Trim()) return;

                _gpSystemDbName = value.Trim();
                // Keeps the internal name in step with what the user types while a custom name is
                // selected.
                _internalGpSystemDbName = _gpSystemDbName;
                RaisePropertyChanged(() => GPSystemDbName);
            }
        }

        /// <summary>
        /// Reads the internal name rather than the visible one, so Next is enabled under the
        /// default option even though the text box is empty.
        /// </summary>
        public bool IsNextEnabled { get { return !string.IsNullOrEmpty(_internalGpSystemDbName); } }

        public bool IsUserInputVisible
        {
            get { return _isUserInputVisible; }
            set
            {
                _isUserInputVisible = value;
                RaisePropertyChanged(() => IsUserInputVisible);
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand around OnLoaded.
        /// </summary>
        public ICommand LoadedCommand { get { return new RelayCommand(OnLoaded); } }

        public ICommand PreviousCommand { get; private set; }

        public SystemDbOption SelectedSystemDbOption
        {
            get { return _selectedSystemDbOption; }
            set
            {
                if (_selectedSystemDbOption == value) return;
                _selectedSystemDbOption = value;
                RaisePropertyChanged(() => SelectedSystemDbOption);
            }
        }

        public bool SystemDbHasFocus
        {
            get { return _systemDbHasFocus; }
            set
            {
                _systemDbHasFocus = value;
                RaisePropertyChanged(() => SystemDbHasFocus);
            }
        }

        #endregion Public Properties

        #region Constructors

        [DoNotSelect]
        public GPSystemDbSetupViewModel() { InitializeForDesigner(); }

        [SuppressMessage("Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public GPSystemDbSetupViewModel(
            IGPSetupHelper gpSetupHelper,
            IMessenger messenger,
            IGPConnectionContextData context,
            GpTelemetryPublisher telemetryPublisher,
            GPSettingsContext gpSettingsContext)
            : base(messenger)
        {
            CodeContractExtensions.RequireNotNull(gpSetupHelper, "gpSetupHelper");
            CodeContractExtensions.RequireNotNull(context, "context");

            _gpSetupHelper = gpSetupHelper;
            _gpContext = context;
            _telemetryPublisher = telemetryPublisher;
            _gpSettingsContext = gpSettingsContext;

            NextCommand = new RelayCommand(OnNext, () => IsNextEnabled);
            PreviousCommand = new RelayCommand(OnMovePrevious);

            // The view model listens to its own PropertyChanged to react to option changes, and
            // subscribes before OnLoaded runs.
            PropertyChanged += OnSelectedSystemDbOptionChanged;
            OnLoaded();
        }

        #endregion Constructors

        #region Public Methods

        public void InitializeForDesigner()
        {
            _gpSystemDbName = DefaultSystemDbName;
        }

        protected void OnLoaded()
        {
            // After this, the context holds no system database name until OnSystemDbVerified
            // stores a verified one.
            _gpContext.SystemDbName = string.Empty;

            SystemDbHasFocus = true;
        }

        #endregion Public Methods

        #region Private Methods

        private void OnSystemDbVerified()
        {
            _telemetryPublisher.PublishSingleValueTelemetryMessage("GPSetupViewModel.OnGPLoggedIn",
                $"GP System DB Name = {_internalGpSystemDbName}");

            // The chained assignment stores the same internal name in both the settings context
            // and the connection context before the Next message is sent.
            _gpSettingsContext.SystemDbName = _gpContext.SystemDbName = _internalGpSystemDbName;
            MessengerInstance.Send(
                new CompletionMessage<GPSystemDbSetupViewModel, NavigationDirection>(NavigationDirection.Next));
        }

        [SuppressMessage("Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnNext()
        {
            Check.Requires<InvalidOperationException>(IsNextEnabled);

            var verified = true;
            var errorMessage = string.Empty;

            try
            {
                // Format rule: not blank, at most 10 characters, and only letters, digits or
                // underscore. DYNAMICS passes, MY-DB fails on the hyphen, and an 11-letter name
                // fails on length. Failures alert and return without telemetry.
                if (string.IsNullOrWhiteSpace(_internalGpSystemDbName) || _internalGpSystemDbName.Length > 10 ||
                    !_internalGpSystemDbName.All(c => char.IsLetterOrDigit(c) || c == '_'))
                {
                    NotificationManager.Alert(Resources.GPSystemDatabaseNameIsNotValid, "OK");
                    return;
                }

                // Existence is checked against the system DSN with the context's user and
                // password; a false result shows the same alert as a bad format.
                if (!_gpSetupHelper.VerifyDatabaseExists(_gpContext.SystemSqlDsn, _internalGpSystemDbName,
                        _gpContext.User, _gpContext.Password))
                {
                    NotificationManager.Alert(Resources.GPSystemDatabaseNameIsNotValid, "OK");
                    return;
                }
            }
            catch (DynamicsGPException ex)
            {
                _telemetryPublisher.PublishErrorTelemetry("GpSystemDbSetupDynamicsGpException", ex);
                var exceptionMessageDict = new GPExceptionMessageDictionary();
                // The alert text comes from GPExceptionMessageDictionary, keyed by the exception's
                // StatusCode.
                errorMessage = exceptionMessageDict[ex.StatusCode];
                verified = false;
            }
            catch (SqlException ex)
            {
                _telemetryPublisher.PublishErrorTelemetry("GpSystemDbSetupSqlException", ex);
                var sqlExceptionCode = ex.Number;
                switch (sqlExceptionCode)
                {
                    // SQL error number 4060 gets the wrong-system-database message; any other
                    // number shows the exception's own message.
                    case 4060:
                        errorMessage = Resources.TestDatabaseConnectionWrongSystemDbName;
                        break;
                    default:
                        errorMessage = ex.Message;
                        break;
                }
                verified = false;
            }

            // Only the exception paths reach this alert, because the validation failures above
            // have already returned.
            if (!verified)
            {
                NotificationManager.Alert(errorMessage, "OK");
                return;
            }

            OnSystemDbVerified();
        }

        private void OnMovePrevious()
        {
            MessengerInstance.Send(
                new CompletionMessage<GPSystemDbSetupViewModel, NavigationDirection>(NavigationDirection.Back));
        }

        private void OnSelectedSystemDbOptionChanged(object sender, PropertyChangedEventArgs e)
        {
            // Filters the shared PropertyChanged stream down to SelectedSystemDbOption changes.
            if (e.PropertyName == GetPropertyName(() => SelectedSystemDbOption))
            {
                if (SelectedSystemDbOption == SystemDbOption.Default)
                {
                    // GPSystemDbName is cleared first because its setter copies into the internal
                    // name; the internal name is assigned afterwards so the default survives. If
                    // the visible name was already empty, the setter returns early and only the
                    // next line changes the internal name.
                    GPSystemDbName = string.Empty;
                    _internalGpSystemDbName = DefaultSystemDbName;
                    IsUserInputVisible = false;
                }
                else
                {
                    // A custom choice also empties the internal name, so Next stays disabled until
                    // a name is typed, and focus moves to the input.
                    GPSystemDbName = string.Empty;
                    _internalGpSystemDbName = string.Empty;
                    IsUserInputVisible = true;
                    SystemDbHasFocus = true;
                }
            }
        }

        private static string GetPropertyName(Expression<Func<object>> expression)
        {
            return expression.GetPropertyFromExpression();
        }

        private static class Designer
        {
            #region Public Fields

            public const string GPSystemDbName = "DYNAMICS";

            #endregion Public Fields
        }

        #endregion Private Methods
    }
}
