/*
 * Signs a user in, or switches company, through the base sign-in controller, while a please-wait
 * view model is shown, then records which sync permissions the user lacks. The base class drives
 * the flow and calls the overridden prompt methods. Each prompt shows a sign-in view model over
 * the messenger and blocks until that view model completes. After sign-in, three bulk permission
 * requests fill the missing payment, payables and receivables permissions on the shared context.
 * The signed-in identity is then stored there and a CompletionMessage is sent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Melvivex.Extensions;
using GalaSoft.MvvmLight.Messaging;
using DORSANO.Sync.Contracts;
using Melvivex.Api;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Logging.TelemetryMessageBodies;
using Melvivex.Shadow.Adapter.Shared.Properties;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.ViewModels;
using RalveVio.Core;
using RalveVio.Core.Log;
using RalveVio.Core.Telemetry;
using RalveVio.Core.VpAuth;
using RalveVio.Core.ViewModel.SignIn;
using Settings = Melvivex.Shadow.Core.Settings;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class VpLogOnManager : VpUserSignInControllerBase, IVpLogOnManager
    {
        /// <summary>
        /// This injected messenger carries the sign-in prompts and the completion message. The
        /// please-wait message in Execute goes through Messenger.Default instead.
        /// </summary>
        private readonly IMessenger _messenger;
        private readonly IRecentUserNamesStore _recentUserNamesStore;
        private readonly ISharedViewModelFactory _sharedViewModelFactory;
        private readonly IMelvivexContext _melvivexContext;

        private readonly SharedTelemetryPublisher _telemetryPublisher;

        /// <summary>
        /// Server addresses and consumer credentials come from Settings.Default and go straight to
        /// the base controller. Only the messenger is checked with RequireNotNull.
        /// </summary>
        public VpLogOnManager(IMessenger messenger, IDeviceInfoStore deviceInfoStore, ILogManager logManager, ITelemetryLogManager telemetryLogManager,
            IClientIdentifyingInfo clientIdentifyingInfo, IMelvivexContext melvivexContext, IRecentUserNamesStore recentUserNamesStore, ISharedViewModelFactory sharedViewModelFactory,
            IRetryBufferSetter retryBufferSetter, SharedTelemetryPublisher telemetryPublisher)
            : base(
                Settings.Default.SyncServer, Settings.Default.WebApiServer, deviceInfoStore, Settings.Default.ConsumerKey, Settings.Default.ConsumerSecret,
                logManager, telemetryLogManager, clientIdentifyingInfo, recentUserNamesStore, retryBufferSetter)
        {
            messenger.RequireNotNull("messenger");

            this._messenger = messenger;
            this._melvivexContext = melvivexContext;
            this._recentUserNamesStore = recentUserNamesStore;
            this._sharedViewModelFactory = sharedViewModelFactory;
            _telemetryPublisher = telemetryPublisher;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Execute(bool switchingMelvivexCompany)
        {
            // All sign-in work runs as the action of the please-wait view model labelled
            // "Connecting...".
            Messenger.Default.Send(new InvokeViewModelMessage(_sharedViewModelFactory.PleaseWaitViewModel<Type>("Connecting...", () =>
            {
                if (switchingMelvivexCompany)
                {
                    // Company-change telemetry is published before the switch, but the sign-in
                    // telemetry below is published only after SignIn returns.
                    _telemetryPublisher.PublishSingleValueTelemetryMessage("ChangingCompanies", null);
                    IsChangingCompanies = true;
                    this.SwitchCompany();
                    IsChangingCompanies = false;
                }
                else
                {
                    this.SignIn();
                    _telemetryPublisher.PublishSingleValueTelemetryMessage("SigningIntoMelvivex", null);
                }

                try
                {
                    // All three lists are reset to empty first, so no earlier values survive a
                    // failure. For example, if the payables request throws, payments keeps its new
                    // result while payables and receivables stay empty. The warning below treats
                    // empty lists as full permissions.
                    _melvivexContext.MissingSyncPaymentPermissions = new string[] { };
                    _melvivexContext.MissingSyncPayablesPermissions = new string[] { };
                    _melvivexContext.MissingSyncReceivablesPermissions = new string[] { };

                    // Each request posts the import and export element names for one sync type to
                    // the missing-permissions URI. It reads back the names of the permissions the
                    // user lacks. The three requests differ only in these element lists.
                    _melvivexContext.MissingSyncPaymentPermissions = this.PostAsJson<string[], BulkPermissionsRequest>(
                            _melvivexContext.GetMissingBulkPermissionsUri,
                            new BulkPermissionsRequest
                            {
                                ImportElements = new[] { "vendors", "payableInvoices", "paymentCommands", "vendorPayments" },
                                ExportElements = new string[] { }
                            });
                    LogPermissionStatus("payments", _melvivexContext.MissingSyncPaymentPermissions);

                    _melvivexContext.MissingSyncPayablesPermissions = this.PostAsJson<string[], BulkPermissionsRequest>(
                            _melvivexContext.GetMissingBulkPermissionsUri,
                            new BulkPermissionsRequest
                            {
                                ImportElements = new[] { "vendors", "payableInvoices", "vendorPayments" },
                                ExportElements = new[] { "vendorPayments", "invoicesFromVendors" }
                            });
                    LogPermissionStatus("payables", _melvivexContext.MissingSyncPayablesPermissions);

                    _melvivexContext.MissingSyncReceivablesPermissions = this.PostAsJson<string[], BulkPermissionsRequest>(
                            _melvivexContext.GetMissingBulkPermissionsUri,
                            new BulkPermissionsRequest
                            {
                                ImportElements = new[] { "customers", "receivableInvoices" },
                                ExportElements = new[] { "paymentsFromCustomers" }
                            });
                    LogPermissionStatus("receivables", _melvivexContext.MissingSyncReceivablesPermissions);
                }
                catch (Exception ex)
                {
                    // This key matches an entry registered by SharedExceptionInformationProvider,
                    // which supplies the error code and message.
                    _telemetryPublisher.PublishErrorTelemetry(
                                    "DetermineMissingPermissionsException",
                                    ex,
                                    "");
                    this.Log.WarnFormat("Failed to check for missing permissions. Will assume user has full permissions until server says otherwise. Ex: {0}", ex);
                }

                // This runs whether or not the permission checks failed, so sign-in completes even
                // when the server cannot report permissions. An exception from SignIn or
                // SwitchCompany skips it.
                _melvivexContext.SetSignedInContext(this.UserId, this.UserName, this.CompanyId, this.CompanyName);
                _telemetryPublisher.PublishSingleValueTelemetryMessage("SignedIntoMelvivex", null);
                _messenger.Send(new CompletionMessage<IVpLogOnManager>());
            }, typeof(object), null)));
        }

        public bool IsChangingCompanies { get; private set; }

        /// <summary>
        /// The interface event is forwarded to the base class event, so handlers added through
        /// IVpLogOnManager are raised by the base controller.
        /// </summary>
        event EventHandler IVpLogOnManager.OnConnectedChanged
        {
            add { base.OnConnectedChanged += value; }
            remove { base.OnConnectedChanged -= value; }
        }

        /// <summary>
        /// Shows the credentials prompt with no user name filled in. A false result from the view
        /// model yields null credentials and a return of false.
        /// </summary>
        protected override bool ChallengeUser(string logOnMessage, out UserCredential credentials)
        {
            var viewModel = new ChallengeCredentialsViewModel(logOnMessage, null, Resources.WelcomeContent, _recentUserNamesStore);
            if (GetViewModelResult(viewModel) == false)
            {
                credentials = null;
                return false;
            }

            credentials = new UserCredential(viewModel.UserName, viewModel.Password);
            return true;
        }

        /// <summary>
        /// Uses the same prompt with the user name already supplied, so only the password comes
        /// back.
        /// </summary>
        protected override bool ChallengeUser(string logOnMessage, string user, out string password)
        {
            var viewModel = new ChallengeCredentialsViewModel(logOnMessage, user, Resources.WelcomeContent, _recentUserNamesStore);
            if (GetViewModelResult(viewModel) == false)
            {
                password = null;
                return false;
            }

            password = viewModel.Password;
            return true;
        }

        /// <summary>
        /// The view model's result is discarded. This method only waits until the security question
        /// prompt completes.
        /// </summary>
        protected override void PromptForSecurityQuestionAnswers(string logOnMessage, List<SecurityQuestionResource> securityQuestions)
        {
            this.GetViewModelResult(new ChallengeSecurityQuestionsViewModel(logOnMessage, securityQuestions));
        }

        /// <summary>
        /// Returns true for whatever code value the view model yields.
        /// </summary>
        protected override bool GetTwoFactorAuthenticationCode(string logOnMessage, out string authenticationCode)
        {
            var viewModel = new ChallengeAuthenticationCodeViewModel();
            authenticationCode = this.GetViewModelResult(viewModel);

            return true;
        }

        /// <summary>
        /// Returns the CompanyId of the company chosen in the selection prompt. The prompt lists
        /// the companies the base class passes in.
        /// </summary>
        protected override Guid ChooseCurrentCompany(MelvivexCompany[] availableMelvivexCompanies)
        {
            var viewModel = new SelectMelvivexCompanyViewModel(availableMelvivexCompanies, "Please select the Melvivex company you would like to Sync with");

            return this.GetViewModelResult(viewModel).CompanyId;
        }

        protected override bool PromptToKickExistingSession()
        {
            var viewModel = new KickExistingSessionViewModel();

            return this.GetViewModelResult(viewModel);
        }

        protected override bool PromptToAcceptNewTermsAndConditions()
        {
            var viewModel = new TermsAndConditionsChangedViewModel(Settings.Default.SyncServer);

            return this.GetViewModelResult(viewModel);
        }

        protected override bool PromptToResendEmailVerification()
        {
            return this.GetViewModelResult(new VerificationRequiredViewModel());
        }

        /// <summary>
        /// The canRetry flag goes to the failure prompt, and the prompt's boolean result is
        /// returned to the base controller.
        /// </summary>
        protected override bool NotifyLogOnFailure(string logOnMessage, bool canRetry)
        {
            return this.GetViewModelResult(new FailedLogOnViewModel(logOnMessage, canRetry));
        }

        /// <summary>
        /// Sends the view model to be shown, then blocks the calling thread on its completion
        /// source until a result is set. It therefore must not run on the thread that sets that
        /// result. The finally block always sends a null view model, whether a result arrives or
        /// the task faults. A faulted task surfaces from Result as an AggregateException.
        /// </summary>
        private T GetViewModelResult<T>(SignInViewModelBase<T> viewModel)
        {
            try
            {
                this._messenger.Send(new InvokeSignInViewModelMessage(viewModel));

                return viewModel.CompletionSource.Task.Result;
            }
            finally
            {
                this._messenger.Send(new InvokeSignInViewModelMessage(null));
            }
        }

        /// <summary>
        /// A null list and an empty list both log an info line. Any other list is published as
        /// MissingSyncPermissions telemetry with the sync type. For example, "payables" with two
        /// missing names publishes a body holding "payables" and a two-item list.
        /// </summary>
        private void LogPermissionStatus(string syncType, string[] missingPermissions)
        {
            if (missingPermissions.IsNullOrEmpty())
            {
                this.Log.InfoFormat("User has all permissions required to sync {0}.", syncType);
            }
            else
            {
                _telemetryPublisher.PublishSingleValueTelemetryMessage("MissingSyncPermissions",
                    new MissingSyncPermissionsMessageBody
                    {
                        SyncType = syncType,
                        MissingPermissions = missingPermissions?.ToList()
                    });
            }
        }
    }
}
