/*
 * Builds the controller for pulling payments down during auto-sync. Make creates a
 * PaymentsDownController that pairs vendors and bank accounts through two strategies. It also
 * receives a selection controller and a results handler, both made again on every call. The
 * messenger is one shared instance given to the selection controller and the results handler. The
 * renderer and log manager go to both the outer and the selection controllers.
 */
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Payments.Authorizer;
using Melvivex.Shadow.Client.Payments.Controllers;
using Melvivex.Shadow.Client.Payments.Handler;
using Melvivex.Shadow.Client.Payments.Strategy;
using Melvivex.Shadow.Client.Payments.Strategy.AutoSync;
using Melvivex.Shadow.Domain.Sync.Validators.Payments;
using GalaSoft.MvvmLight.Messaging;

namespace Melvivex.Shadow.Domain
{
    public class PaymentsDownAutoSyncFactory
    {
        private readonly AutoSyncPaymentsDownPairVendorsStrategy _pairVendorsStrategy;
        private readonly AutoSyncPairBankAccountsStrategy _pairBankAccountsStrategy;
        private readonly IPullPaymentsDownController _pullPaymentsDownController;
        private readonly ILogManager _logManager;
        /// <summary>
        /// This field is declared as IWorkflowRenderer, but the constructor accepts only an
        /// AutoSyncWorkflowRenderer. So this factory always builds with the auto-sync renderer.
        /// </summary>
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IPaymentDownAuthorizer _authorizer;
        private readonly PaymentDownValidator _validator;
        private readonly IAvailablePaymentsDownController _availablePaymentsDownController;
        private readonly IWorkflowManager _workflowManager;
        private readonly IMessenger _messenger;
        private readonly AutomaticPaymentsDownSelectionStrategy _selectionStrategy;
        private readonly AutomaticPaymentsDownResultsStrategy _resultsStrategy;

        public PaymentsDownAutoSyncFactory(AutoSyncPaymentsDownPairVendorsStrategy pairVendorsStrategy, AutoSyncPairBankAccountsStrategy pairBankAccountsStrategy, IPullPaymentsDownController pullPaymentsDownController, ILogManager logManager, AutoSyncWorkflowRenderer workflowRenderer, IPaymentDownAuthorizer authorizer, PaymentDownValidator validator, IAvailablePaymentsDownController availablePaymentsDownController, IWorkflowManager workflowManager, IMessenger messenger, AutomaticPaymentsDownSelectionStrategy selectionStrategy, AutomaticPaymentsDownResultsStrategy resultsStrategy)
        {
            _pairVendorsStrategy = pairVendorsStrategy;
            _pairBankAccountsStrategy = pairBankAccountsStrategy;
            _pullPaymentsDownController = pullPaymentsDownController;
            _logManager = logManager;
            _workflowRenderer = workflowRenderer;
            _authorizer = authorizer;
            _validator = validator;
            _availablePaymentsDownController = availablePaymentsDownController;
            _workflowManager = workflowManager;
            _messenger = messenger;
            _selectionStrategy = selectionStrategy;
            _resultsStrategy = resultsStrategy;
        }

        /// <summary>
        /// The two Create methods run while the argument list is evaluated, left to right, before
        /// the PaymentsDownController constructor is invoked. So both nested objects exist by the
        /// time it runs.
        /// </summary>
        public PaymentsDownController Make()
        {
            return new PaymentsDownController(
                _pairVendorsStrategy,
                _pairBankAccountsStrategy,
                CreateSelectPaymentsDownController(),
                _pullPaymentsDownController,
                _logManager,
                _workflowRenderer,
                _authorizer,
                CreatePaymentsDownResultsHandler()
                );
        }

        /// <summary>
        /// The workflow manager and the available-payments controller reach only this nested
        /// selection controller, not the outer one.
        /// </summary>
        private ISelectPaymentsDownController CreateSelectPaymentsDownController()
        {
            return new SelectPaymentsDownController(_validator, _availablePaymentsDownController, _workflowRenderer, _workflowManager, _logManager, _messenger, _selectionStrategy);
        }

        /// <summary>
        /// The results handler gets only the results strategy and the messenger. No logger or
        /// renderer is passed to it.
        /// </summary>
        private IPaymentsDownResultsHandler CreatePaymentsDownResultsHandler()
        {
            return new PaymentsDownResultsHandler(_resultsStrategy, _messenger);
        }
    }
}
