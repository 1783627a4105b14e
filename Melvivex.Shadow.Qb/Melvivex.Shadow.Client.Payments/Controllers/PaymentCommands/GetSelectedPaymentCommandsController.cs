/*
 * Runs a payment-selection workflow. It loads the bank accounts, and if none can be used for
 * payments it shows a registration view and returns an empty successful result. Otherwise it loads
 * the eligible payments, runs the account-pairing flow when some accounts are unlinked, flags
 * excluded trading partners, validates the payments, and then shows a selection view that returns
 * the chosen payments. Data loading, validation and view-model creation run through
 * _workflowManager.RunAsync, while views go through _workflowRenderer. Telemetry goes out on the
 * default messenger.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Client.Payments.Factories;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Client.Payments.Providers;
using Melvivex.Shadow.Client.Payments.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.Payments;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentCommands {
    public class GetSelectedPaymentCommandsController : IGetSelectedPaymentCommandsController {
        private readonly IWorkflowManager _workflowManager;
        private readonly IMelvivexBankAccountProvider _melvivexBankAccountProvider;
        private readonly Integration.ViewModels.IWorkflowRenderer _workflowRenderer;
        private readonly ILogManager _logManager;
        private readonly IEligiblePaymentCommandProvider _eligiblePaymentCommandProvider;
        private readonly IPairedBankAccountsController _pairedBankAccountsController;
        private readonly ITradingPartnerExclusionService _tradingPartnerExclusionService;
        private readonly SendPaymentSelectValidator _sendPaymentSelectValidator;
        private readonly IPaymentSelectionViewModelFactory _paymentSelectionViewModelFactory;

        public GetSelectedPaymentCommandsController(IWorkflowManager workflowManager, IMelvivexBankAccountProvider melvivexBankAccountProvider, Integration.ViewModels.IWorkflowRenderer workflowRenderer, ILogManager logManager, IEligiblePaymentCommandProvider eligiblePaymentCommandProvider, IPairedBankAccountsController pairedBankAccountsController, ITradingPartnerExclusionService tradingPartnerExclusionService, SendPaymentSelectValidator sendPaymentSelectValidator, IPaymentSelectionViewModelFactory paymentSelectionViewModelFactory) {
            _workflowManager = workflowManager;
            _melvivexBankAccountProvider = melvivexBankAccountProvider;
            _workflowRenderer = workflowRenderer;
            _logManager = logManager;
            _eligiblePaymentCommandProvider = eligiblePaymentCommandProvider;
            _pairedBankAccountsController = pairedBankAccountsController;
            _tradingPartnerExclusionService = tradingPartnerExclusionService;
            _sendPaymentSelectValidator = sendPaymentSelectValidator;
            _paymentSelectionViewModelFactory = paymentSelectionViewModelFactory;
        }

        public async Task<WorkflowResult<Payment[]>> GetSelectedPaymentCommands() {
            _workflowRenderer.PublishLoadingView(Integration.ViewModels.CommunicatingSystem.Shadow, "Getting Melvivex payment methods...");
            // ToArray takes one snapshot of the accounts, so the usability check, the eligibility
            // lookup and the unlinked-account check all see the same accounts instead of
            // enumerating GetEntities again.
            var melvivexBankAccounts = await _workflowManager.RunAsync(() => _melvivexBankAccountProvider.GetEntities().ToArray());

            if (!melvivexBankAccounts.Any(x => x.CanUseForPayments())) {
                SendTelemetryEvent("PaymentBankRegistrationRequired");
                await _workflowRenderer.PublishViewAsync(new BankRegistrationRequiredViewModel(_workflowManager, _logManager));
                // The status here is Success with an empty array, not a failure, so callers get
                // nothing to send once the registration view has been awaited.
                return new WorkflowResult<Payment[]>(WorkflowStatus.Success, new Payment[0]);
            }

            _workflowRenderer.PublishLoadingView(Integration.ViewModels.CommunicatingSystem.Shadow, Settings.Default.LoadingPayments);

            var availablePayments = await _workflowManager.RunAsync(() => _eligiblePaymentCommandProvider.GetEligiblePaymentCommands(melvivexBankAccounts));

            var hasUnlinkedBankAccounts = await _workflowManager.RunAsync(() => melvivexBankAccounts.ThereAreUnlinkedBankAccounts(availablePayments));

            // Pairing runs only when ThereAreUnlinkedBankAccounts reports unlinked accounts. Any
            // status other than Success from pairing, such as a cancel, is passed back with an
            // empty array, and the selection view is never shown.
            if (hasUnlinkedBankAccounts) {
                var result = await _pairedBankAccountsController.GetPairedBankAccountsAsync();
                if (result.Status != WorkflowStatus.Success) {
                    return new WorkflowResult<Payment[]>(result.Status, new Payment[0]);
                }
            }

            // Exclusion flags for each payment's vendor are set before the validator runs. Both
            // steps finish inside one RunAsync call, before the selection view model is built from
            // the same payments.
            await _workflowManager.RunAsync(() => {
                _tradingPartnerExclusionService.SetIsExcluded(availablePayments.Select(x=>x.Vendor));
                availablePayments.ValidateEntityWithAlerts(_sendPaymentSelectValidator);
            });

            var result2 = await GetPaymentSelection(availablePayments.ToArray());

            // Canceled is matched on its own here, but the next check returns the same status with
            // an empty array, so both paths give the same result.
            if (result2.Status == WorkflowStatus.Canceled) return new WorkflowResult<Payment[]>(WorkflowStatus.Canceled, new Payment[0]);

            if (result2.Status != WorkflowStatus.Success)
                return new WorkflowResult<Payment[]>(result2.Status, new Payment[0]);

            var selectedPayments = result2.Result;

            // The value is the share of available payments that were selected, formatted with "P".
            // For example, 3 selected out of 12 available gives 0.25, which is shown as a
            // culture-dependent percent string. With no available payments the guard formats 0,
            // because 0/0 in double arithmetic would give NaN.
            Messenger.Default.Send(new SingleValueTelemetryMessage {
                ContextId = TelemetryContextProvider.ContextId,
                Name = "PercentOfAvailablePaymentsSent",
                Session = TelemetryContextProvider.TelemetrySession,
                Value = availablePayments.Any() ? ((double)selectedPayments.Length / availablePayments.Length).ToString("P") : 0.ToString("P"),
            });

            return new WorkflowResult<Payment[]>(WorkflowStatus.Success, selectedPayments);
        }

        /// <summary>
        /// The factory call runs under the workflow manager. The view is then published and awaited
        /// until it returns a result. AutoMapper turns that result into a
        /// WorkflowResult&lt;Payment[]&gt;, so the status and the selected payments depend on the
        /// mapping set up for the view's result type.
        /// </summary>
        private async Task<WorkflowResult<Payment[]>> GetPaymentSelection(Payment[] availablePayments) {
            var viewModel = await _workflowManager.RunAsync(() => _paymentSelectionViewModelFactory.MakePaymentSelectionViewModel(availablePayments));

            var result = await _workflowRenderer.PublishViewAsync(viewModel);

            return Mapper.Map<WorkflowResult<Payment[]>>(result);
        }

        /// <summary>
        /// Sends an event that carries only a name, tagged with the current telemetry context id
        /// and session, unlike the single-value message above, which also carries a value.
        /// </summary>
        private void SendTelemetryEvent(string eventName) {
            Messenger.Default.Send(new TelemetryMessage {
                ContextId = TelemetryContextProvider.ContextId,
                Name = eventName,
                Session = TelemetryContextProvider.TelemetrySession,
            });
        }
    }
}
