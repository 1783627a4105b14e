/*
 * Builds the controller for pulling payment receipts down during auto-sync. The constructor stores
 * eleven dependencies. Make passes most of them directly to a PaymentReceiptDownController. It
 * uses the validator, available-receipts controller, workflow manager, messenger and selection
 * strategy to build the nested selection controller that the outer controller also receives.
 */
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Payments.Authorizer;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts;
using Melvivex.Shadow.Client.Payments.Strategy;
using Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts;
using GalaSoft.MvvmLight.Messaging;

namespace Melvivex.Shadow.Domain
{
    public class PaymentReceiptsDownAutoSyncFactory
    {
        private readonly ILogManager _logManager;
        private readonly AutoSyncPaymentReceiptDownPairCustomersStrategy _pairCustomersStrategy;
        /// <summary>
        /// This field is stored as IWorkflowRenderer, but only an AutoSyncWorkflowRenderer can be
        /// passed in. The same instance goes to both the outer and the selection controller.
        /// </summary>
        private readonly IWorkflowRenderer _renderer;
        private readonly IPaymentReceiptDownAuthorizer _authorizer;
        private readonly IPullPaymentReceiptsDownController _pullPaymentReceiptsDownController;
        private readonly AutomaticPaymentReceiptDownResultsStrategy _resultsStrategy;
        private readonly PaymentReceiptDownValidator _validator;
        private readonly IAvailablePaymentReceiptsDownController _receiptsDownController;
        private readonly IWorkflowManager _workflowManager;
        private readonly IMessenger _messenger;
        private readonly AutomaticPaymentReceiptDownSelectionStrategy _selectionStrategy;

        public PaymentReceiptsDownAutoSyncFactory(ILogManager logManager, AutoSyncPaymentReceiptDownPairCustomersStrategy pairCustomersStrategy, AutoSyncWorkflowRenderer renderer, IPaymentReceiptDownAuthorizer authorizer, IPullPaymentReceiptsDownController pullPaymentReceiptsDownController, AutomaticPaymentReceiptDownResultsStrategy resultsStrategy, PaymentReceiptDownValidator validator, IAvailablePaymentReceiptsDownController receiptsDownController, IWorkflowManager workflowManager, IMessenger messenger, AutomaticPaymentReceiptDownSelectionStrategy selectionStrategy)
        {
            _logManager = logManager;
            _pairCustomersStrategy = pairCustomersStrategy;
            _renderer = renderer;
            _authorizer = authorizer;
            _pullPaymentReceiptsDownController = pullPaymentReceiptsDownController;
            _resultsStrategy = resultsStrategy;
            _validator = validator;
            _receiptsDownController = receiptsDownController;
            _workflowManager = workflowManager;
            _messenger = messenger;
            _selectionStrategy = selectionStrategy;
        }

        /// <summary>
        /// Unlike the bills and payments factories, this one hands the results strategy itself to
        /// the outer controller rather than a separately built handler. A new outer controller and
        /// selection controller are created on each call.
        /// </summary>
        public PaymentReceiptDownController Make()
        {
            return new PaymentReceiptDownController(
                _logManager,
                _pairCustomersStrategy,
                CreateSelectPaymentReceiptsDownController(),
                _renderer,
                _pullPaymentReceiptsDownController,
                _authorizer,
                _resultsStrategy
                );
        }

        /// <summary>
        /// The log manager, renderer, workflow manager and messenger given here are the factory's
        /// shared instances. The workflow manager and messenger reach only this nested controller,
        /// not the outer one.
        /// </summary>
        private SelectPaymentReceiptsDownController CreateSelectPaymentReceiptsDownController()
        {
            return new SelectPaymentReceiptsDownController(_validator, _logManager, _receiptsDownController, _renderer, _workflowManager, _messenger, _selectionStrategy);
        }
    }
}
