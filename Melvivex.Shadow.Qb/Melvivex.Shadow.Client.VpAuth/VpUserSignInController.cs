/*
 * Supplies the interactive steps of a sign-in flow whose order is set by the base controller. Each
 * override builds a sign-in view model, passes it to the workflow renderer, and then blocks until
 * the view model's completion source gives the user's answer. It then turns that answer into the
 * return value or out parameter the base expects. The renderer gets a null view after every
 * prompt, so one prompt's view is taken down before the next is published.
 */
using System;
using System.Collections.Generic;
using Melvivex.Api;
using Melvivex.Shadow.Client.Integration.ViewModels;
using RalveVio.Core;
using RalveVio.Core.VpAuth;
using Properties = Melvivex.Shadow.Client.VpAuth.Properties;
using CommonProperties = Melvivex.Shadow.Domain.Vp.Properties;
using RalveVio.Core.Log;
using RalveVio.Core.Telemetry;

namespace Melvivex.Shadow.Client.VpAuth
{
    // Inside the namespace, so that it is found before the namespace Melvivex.Shadow.ViewModels.
    using ViewModels = RalveVio.Core.ViewModel.SignIn;

    public class VpUserSignInController : VpUserSignInControllerBase
    {
        /// <summary>
        /// Passed to the base and kept here so both credential prompts can hand it to their view
        /// models.
        /// </summary>
        private readonly IRecentUserNamesStore _recentUserNamesStore;
        /// <summary>
        /// Shared by every prompt through GetViewModelResult, which publishes and then clears the
        /// view.
        /// </summary>
        private readonly IWorkflowRenderer _workflowRenderer;

        public VpUserSignInController(IDeviceInfoStore deviceInfoStore, ILogManager logManager, ITelemetryLogManager telemetryLogManager,
            IClientIdentifyingInfo clientIdentifyingInfo, IRecentUserNamesStore recentUserNamesStore,
            IWorkflowRenderer workflowRenderer, IRetryBufferSetter retryBufferSetter)
            : base(CommonProperties.CommonSettings.Default.SyncServer, CommonProperties.CommonSettings.Default.ApiServer, deviceInfoStore, "YOUR_CLIENT_ID", "YOUR_CLIENT_SECRET", logManager, telemetryLogManager, clientIdentifyingInfo, recentUserNamesStore, retryBufferSetter)
        {
            _recentUserNamesStore = recentUserNamesStore;
            _workflowRenderer = workflowRenderer;
        }

        protected override bool ChallengeUser(string logOnMessage, out UserCredential credentials)
        {
            // A null user leaves the user name for the view to collect, unlike the overload below,
            // which fixes it.
            var viewModel = new ViewModels.ChallengeCredentialsViewModel(logOnMessage, null,
                Properties.Resources.WelcomeContent, _recentUserNamesStore);

            if (!GetViewModelResult(viewModel))
            {
                // Out parameters must be assigned even on a false result, so a dismissed prompt
                // yields null credentials.
                credentials = null;
                return false;
            }

            credentials = new UserCredential(viewModel.UserName, viewModel.Password);
            return true;
        }

        protected override bool ChallengeUser(string logOnMessage, string user, out string password)
        {
            // The user is already known here, so only the password is read back from the view
            // model.
            var viewModel = new ViewModels.ChallengeCredentialsViewModel(logOnMessage, user,
                Properties.Resources.WelcomeContent, _recentUserNamesStore);

            if (!GetViewModelResult(viewModel))
            {
                password = null;
                return false;
            }

            password = viewModel.Password;
            return true;
        }

        protected override void PromptForSecurityQuestionAnswers(string logOnMessage, List<SecurityQuestionResource> securityQuestions)
        {
            var viewModel = new ViewModels.ChallengeSecurityQuestionsViewModel(logOnMessage, securityQuestions);
            // The view model's result is not read; the method returns once the view completes.
            GetViewModelResult(viewModel);
        }

        protected override bool GetTwoFactorAuthenticationCode(string logOnMessage, out string authenticationCode)
        {
            var viewModel = new ViewModels.ChallengeAuthenticationCodeViewModel();
            // Whatever the view completes with becomes the code, and the method returns true in
            // every case.
            authenticationCode = GetViewModelResult(viewModel);
            return true;
        }

        protected override Guid ChooseCurrentCompany(MelvivexCompany[] availableMelvivexCompanies)
        {
            var viewModel = new ViewModels.SelectMelvivexCompanyViewModel(availableMelvivexCompanies,
                Properties.Resources.SelectMelvivexCompanyHeaderText);

            // The chosen company's CompanyId is the Guid returned to the base.
            return GetViewModelResult(viewModel).CompanyId;
        }

        protected override bool PromptToKickExistingSession()
        {
            var viewModel = new ViewModels.KickExistingSessionViewModel();
            return GetViewModelResult(viewModel);
        }

        protected override bool PromptToAcceptNewTermsAndConditions()
        {
            // Uses the same sync server setting that the constructor passes to the base.
            var viewModel = new ViewModels.TermsAndConditionsChangedViewModel(CommonProperties.CommonSettings.Default.SyncServer);
            return GetViewModelResult(viewModel);
        }

        protected override bool PromptToResendEmailVerification()
        {
            var viewModel = new ViewModels.VerificationRequiredViewModel();
            return GetViewModelResult(viewModel);
        }

        protected override bool NotifyLogOnFailure(string logOnMessage, bool canRetry)
        {
            // canRetry is passed to the view, and the view's boolean answer is returned unchanged.
            var viewModel = new ViewModels.FailedLogOnViewModel(logOnMessage, canRetry);
            return GetViewModelResult(viewModel);
        }

        private T GetViewModelResult<T>(ViewModels.SignInViewModelBase<T> viewModel)
        {
            T result;
            try
            {
                _workflowRenderer.PublishSignInView(viewModel);
                // Result blocks the calling thread until the view sets the completion source; a
                // faulted task makes Result throw AggregateException.
                result = viewModel.CompletionSource.Task.Result;
            }
            finally
            {
                // Runs even when the wait throws, so a finished or failed prompt never stays on
                // screen.
                _workflowRenderer.PublishSignInView(null);
            }
            return result;
        }
    }
}
