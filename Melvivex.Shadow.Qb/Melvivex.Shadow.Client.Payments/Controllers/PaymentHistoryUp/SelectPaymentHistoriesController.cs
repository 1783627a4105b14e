/*
 * Loads the payment histories not yet sent from QuickBooks, runs them past the validator and hands
 * them to a selection strategy, which decides what is returned. A loading view is published before
 * the provider is awaited. Any status other than Continue ends the step with an empty array under
 * that same status. Otherwise the strategy's result is returned as it stands.
 */
using System;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Client.Payments.ViewModels;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Vp;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Payments.Providers;
using Melvivex.Shadow.Client.Payments.Strategy;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Validators.Payments;
using log4net;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentHistoryUp
{
    public class SelectPaymentHistoriesController : ISelectPaymentHistoriesController
    {
        private readonly IUnsentPaymentHistoryProvider _unsentPaymentHistoryProvider;
        private readonly PaymentHistoryValidator _paymentHistoryValidator;
        private readonly IWorkflowRenderer _renderer;
        private readonly IPaymentHistorySelectionStrategy _selectionStrategy;
        private readonly ILog _log;

        public SelectPaymentHistoriesController(
            ILogManager logManager,
            IUnsentPaymentHistoryProvider unsentPaymentHistoryProvider,
            PaymentHistoryValidator paymentHistoryValidator,
            IWorkflowRenderer renderer,
            IPaymentHistorySelectionStrategy selectionStrategy)
        {
            logManager.RequireNotNull("logManager");
            unsentPaymentHistoryProvider.RequireNotNull("unsentPaymentHistoryProvider");
            paymentHistoryValidator.RequireNotNull("paymentHistoryValidator");
            renderer.RequireNotNull("renderer");

            _unsentPaymentHistoryProvider = unsentPaymentHistoryProvider;
            _paymentHistoryValidator = paymentHistoryValidator;
            _renderer = renderer;
            _selectionStrategy = selectionStrategy;
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowResult<Payment[]>> GetSelectedPaymentHistoriesAsync()
        {
            _log.Info(Resources.StartGettingSelectedPaymentHistoriesLogMessage);

            // The loading view is published before the await, so progress is shown while
            // QuickBooks is queried.
            _renderer.PublishLoadingView(CommunicatingSystem.QuickBooks, Resources.GetUnsentPaymentHistories);
            var unsentPaymentHistoriesResult = await _unsentPaymentHistoryProvider.GetUnsentPaymentHistoriesAsync();

            if (unsentPaymentHistoriesResult.Status != WorkflowStatus.Continue)
            {
                // An empty array is returned rather than null, so callers can read Result whatever
                // the status.
                return new WorkflowResult<Payment[]>(unsentPaymentHistoriesResult.Status, new Payment[0]);
            }

            // The return value is ignored, so the step does not stop here. Whatever the validator
            // records on the histories is done before the strategy receives them.
            unsentPaymentHistoriesResult.Result.ValidateEntityWithAlerts(_paymentHistoryValidator);

            // The strategy's WorkflowResult, status included, is passed back unchanged.
            return await _selectionStrategy.GetSelectedDocuments(unsentPaymentHistoriesResult.Result);
        }
    }
}
