/*
 * Assembles the controller chain that sends payment histories up during auto-sync. Make nests
 * three levels: a SendPaymentHistoryUpController receives a selection controller, which in turn
 * receives an unsent-history provider, plus a controller that persists and sends the chosen
 * histories. The log manager and workflow renderer are single instances shared by the top-level
 * controller, the selection controller and the provider. The pair-vendors strategy and the payment
 * providers feed only the unsent-history provider.
 */
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Payments.Authorizer;
using Melvivex.Shadow.Client.Payments.Controllers;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentHistoryUp;
using Melvivex.Shadow.Client.Payments.Providers;
using Melvivex.Shadow.Client.Payments.Strategy;
using Melvivex.Shadow.Client.Payments.Strategy.AutoSync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.Payments;

namespace Melvivex.Shadow.Domain
{
    public class PaymentHistoriesUpAutoSyncFactory
    {
        private readonly ILogManager _logManager;
        /// <summary>
        /// This field is declared as IWorkflowRenderer, but the constructor accepts only an
        /// AutoSyncWorkflowRenderer. So only the auto-sync renderer can be supplied through this
        /// factory, while the built objects see it through the interface.
        /// </summary>
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IPaymentHistoryUpAuthorizer _authorizer;
        private readonly PaymentHistoryValidator _validator;
        private readonly AutoSyncPaymentHistoriesSelectionStrategy _selectionStrategy;
        private readonly IPackageEligiblePaymentHistoryProvider _packageEligiblePaymentHistoryProvider;
        private readonly IMelvivexPaymentProvider _melvivexPaymentProvider;
        private readonly AutoSyncPaymentsDownPairVendorsStrategy _pairVendorsStrategy;
        private readonly IMelvivexPaymentHistoryPersister _melvivexPaymentHistoryPersister;
        private readonly IAssociateRemittanceController _associateRemittanceController;
        private readonly AutomaticPaymentHistoryResultsStrategy _resultsStrategy;

        public PaymentHistoriesUpAutoSyncFactory(ILogManager logManager, AutoSyncWorkflowRenderer workflowRenderer, IPaymentHistoryUpAuthorizer authorizer, PaymentHistoryValidator validator, AutoSyncPaymentHistoriesSelectionStrategy selectionStrategy, IPackageEligiblePaymentHistoryProvider packageEligiblePaymentHistoryProvider, IMelvivexPaymentProvider melvivexPaymentProvider, AutoSyncPaymentsDownPairVendorsStrategy pairVendorsStrategy, IMelvivexPaymentHistoryPersister melvivexPaymentHistoryPersister, IAssociateRemittanceController associateRemittanceController, AutomaticPaymentHistoryResultsStrategy resultsStrategy)
        {
            _logManager = logManager;
            _workflowRenderer = workflowRenderer;
            _authorizer = authorizer;
            _validator = validator;
            _selectionStrategy = selectionStrategy;
            _packageEligiblePaymentHistoryProvider = packageEligiblePaymentHistoryProvider;
            _melvivexPaymentProvider = melvivexPaymentProvider;
            _pairVendorsStrategy = pairVendorsStrategy;
            _melvivexPaymentHistoryPersister = melvivexPaymentHistoryPersister;
            _associateRemittanceController = associateRemittanceController;
            _resultsStrategy = resultsStrategy;
        }

        /// <summary>
        /// Each call builds a fresh set of all four objects. Nothing built here is cached in
        /// fields, so controllers from separate calls share only the injected dependencies.
        /// </summary>
        public SendPaymentHistoryUpController Make()
        {
            return new SendPaymentHistoryUpController(
                _logManager,
                CreateSelectPaymentHistoriesController(),
                CreateSendSelectedPaymentHistoriesController(),
                _workflowRenderer,
                _authorizer
                );
        }

        /// <summary>
        /// Builds the selection step. Its history source is a provider made on the spot, so each
        /// selection controller gets its own provider instance.
        /// </summary>
        private SelectPaymentHistoriesController CreateSelectPaymentHistoriesController()
        {
            return new SelectPaymentHistoriesController(
                _logManager,
                CreateUnsentPaymentHistoryProvider(),
                _validator,
                _workflowRenderer,
                _selectionStrategy
                );
        }

        /// <summary>
        /// Combines the package-eligible history provider, the payment provider and the
        /// pair-vendors strategy into the source of unsent histories. The renderer is the same one
        /// the selection and top-level controllers use.
        /// </summary>
        private IUnsentPaymentHistoryProvider CreateUnsentPaymentHistoryProvider()
        {
            return new UnsentPaymentHistoryProvider(
                _logManager,
                _packageEligiblePaymentHistoryProvider,
                _melvivexPaymentProvider,
                _pairVendorsStrategy,
                _workflowRenderer
                );
        }

        /// <summary>
        /// The send step gets no logger or renderer. It takes only the persister, the remittance
        /// association controller and the results strategy.
        /// </summary>
        private ISendSelectedPaymentHistoriesController CreateSendSelectedPaymentHistoriesController()
        {
            return new SendSelectedPaymentHistoriesController(
                _melvivexPaymentHistoryPersister,
                _associateRemittanceController,
                _resultsStrategy
                );
        }
    }
}
