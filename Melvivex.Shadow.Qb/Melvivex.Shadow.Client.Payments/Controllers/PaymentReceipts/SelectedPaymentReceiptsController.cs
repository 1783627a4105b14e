/*
 * Two controllers gather payment receipts for the user to pick from: one for receipts going down
 * for a given set of customers, one for unsent receipts going up. Each loads its receipts inside
 * the workflow manager, runs the validator over them so every receipt carries its alerts and
 * validity, and sends a telemetry message with the valid and invalid counts. The whole array,
 * invalid receipts included, then goes to a selection strategy, whose workflow result is what
 * callers get back.
 */
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Messages;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Providers;
using Melvivex.Shadow.Client.Payments.Strategy;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    using System;
    using RalveVio.Core.Log;
    using log4net;
    using RalveVio.Core.CodeContracts;
    using Properties;

    /// <summary>
    /// Builds the selectable list of down receipts for chosen customers, showing a loading view
    /// while it works.
    /// </summary>
    public class SelectPaymentReceiptsDownController : ISelectPaymentReceiptsDownController
    {
        private readonly PaymentReceiptDownValidator _validator;
        private readonly IAvailablePaymentReceiptsDownController _availablePaymentReceiptsDownController;
        private readonly IWorkflowRenderer _renderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly IMessenger _messenger;
        private readonly IPaymentReceiptDownSelectionStrategy _selectionStrategy;
        private readonly ILog _log;

        public SelectPaymentReceiptsDownController(
            PaymentReceiptDownValidator paymentReceiptDownValidator,
            ILogManager logManager,
            IAvailablePaymentReceiptsDownController availablePaymentReceiptsDownController,
            IWorkflowRenderer renderer,
            IWorkflowManager workflowManager,
            IMessenger messenger,
            IPaymentReceiptDownSelectionStrategy selectionStrategy)
        {
            _validator = paymentReceiptDownValidator;
            _availablePaymentReceiptsDownController = availablePaymentReceiptsDownController;
            _renderer = renderer;
            _workflowManager = workflowManager;
            _messenger = messenger;
            _selectionStrategy = selectionStrategy;
            // Only the log manager is checked for null, since it is used at once to create the
            // logger; the other dependencies are stored without checks.
            logManager.RequireNotNull("logManager");
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// Publishes the loading view first, so it is shown while retrieval runs. Once retrieval
        /// finishes, the strategy is awaited to let the user choose receipts.
        /// </summary>
        public async Task<WorkflowResult<PaymentReceipt[]>> GetSelectedPaymentReceiptsAsync(Customer[] customers)
        {
            // Logs only the customer count, so customers must not be null.
            _log.InfoFormat("GetSelectedPaymentReceiptsAsync(customers={0})", customers.Length);

            // initiate show loading view

            _renderer.PublishLoadingView(CommunicatingSystem.Qb, Resources.PaymentReceiptsDownLoading);

            // prepare for display of selectable payment receipts

            var selectablePaymentReceipts = await _workflowManager.RunAsync(() => RetrieveSelectablePaymentReceipts(customers));

            // show list view of selectable payment receipts

            return await _selectionStrategy.GetSelectedDocuments(selectablePaymentReceipts);
        }

        /// <summary>
        /// Runs inside the workflow manager. Validation flags each receipt in place rather than
        /// filtering, so the returned array keeps every receipt the available-receipts controller
        /// gave back.
        /// </summary>
        private PaymentReceipt[] RetrieveSelectablePaymentReceipts(Customer[] customersArray)
        {
            var availablePaymentReceipts = _availablePaymentReceiptsDownController.GetAvailablePaymentReceipts(customersArray);
            availablePaymentReceipts.ValidateEntityWithAlerts(_validator);
            // The two counts always add up to the array length: for 5 receipts with 3 valid, the
            // message carries valid=3 and invalid=2.
            _messenger.Send(new SingleValueTelemetryMessage(
                new
                {
                    valid = availablePaymentReceipts.Count(x => x.IsValid),
                    invalid = availablePaymentReceipts.Count(x => !x.IsValid)
                })
            {
                // Context id and session are read from the provider when the message is built,
                // tying the event to the current telemetry context.
                ContextId = TelemetryContextProvider.ContextId,
                Session = TelemetryContextProvider.TelemetrySession,
                Name = "ReceiptsDownAvailable"
            });

            return availablePaymentReceipts;
        }
    }

    /// <summary>
    /// Builds the selectable list of unsent up receipts. Unlike the down controller, it takes no
    /// customers and publishes no loading view.
    /// </summary>
    public class GetSelectedPaymentReceiptsUpController
    {
        private readonly IValidator<PaymentReceipt> _validator;
        private readonly ITradingPartnerExclusionService _tradingPartnerExclusionService;
        private readonly IWorkflowManager _workflowManager;
        private readonly IMessenger _messenger;
        private readonly IUnsentPaymentReceiptUpProvider _unsentPaymentReceiptUpProvider;
        private readonly IPaymentReceiptSelectionStrategy _selectionStrategy;

        public GetSelectedPaymentReceiptsUpController(
            PaymentReceiptUpValidator paymentReceiptValidator,
            ITradingPartnerExclusionService tradingPartnerExclusionService,
            IWorkflowManager workflowManager,
            IMessenger messenger,
            IUnsentPaymentReceiptUpProvider unsentPaymentReceiptUpProvider,
            IPaymentReceiptUpSelectionStrategy selectionStrategy)
        {
            _validator = paymentReceiptValidator;
            _tradingPartnerExclusionService = tradingPartnerExclusionService;
            _workflowManager = workflowManager;
            _messenger = messenger;
            _unsentPaymentReceiptUpProvider = unsentPaymentReceiptUpProvider;
            _selectionStrategy = selectionStrategy;
        }

        public async Task<WorkflowResult<PaymentReceipt[]>> GetSelectedPaymentReceiptsAsync()
        {
              // The method group is run by the workflow manager, and its array is handed straight
              // to the selection strategy.
              var selectablePaymentReceiptViewTypes = await _workflowManager.RunAsync(RetrieveSelectablePaymentReceipts);
              return await _selectionStrategy.GetSelectedDocuments(selectablePaymentReceiptViewTypes);
        }

        private PaymentReceipt[] RetrieveSelectablePaymentReceipts()
        {
            var paymentReceiptsNotSent = _unsentPaymentReceiptUpProvider.GetAvailablePaymentReceipts();

            // find valid payment receipts

            if (paymentReceiptsNotSent != null && paymentReceiptsNotSent.Any())
            {
                // Customer exclusion is set before validation runs. Both steps are skipped when
                // the provider returns nothing.
                _tradingPartnerExclusionService.SetIsExcluded(paymentReceiptsNotSent.Select(x => x.Customer));
                paymentReceiptsNotSent.ValidateEntityWithAlerts(_validator);
            }

            // Same valid/invalid split as the down path, sent under its own event name.
            _messenger.Send(new SingleValueTelemetryMessage(
                new
                {
                    valid = paymentReceiptsNotSent.Count(x => x.IsValid),
                    invalid = paymentReceiptsNotSent.Count(x => !x.IsValid)
                })
            {
                ContextId = TelemetryContextProvider.ContextId,
                Session = TelemetryContextProvider.TelemetrySession,
                Name = "ReceiptsUpAvailable"
            });

            // Returns the provider's array as is, with the flags set above.
            return paymentReceiptsNotSent;
        }
    }
}
