/*
 * Wires the auto-sync controller that sends payment receipts up. Make first builds a selection
 * controller and a push controller. It then hands both to a PaymentReceiptUpController, along with
 * the renderer, log manager, workflow manager, pair-customers strategy, authorizer and results
 * strategy. The workflow manager, messenger and renderer are shared instances that reach several
 * of these objects. The logger created in the constructor is handed only to the push controller.
 */
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices.Controllers;
using Melvivex.Shadow.Client.Payments.Authorizer;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts;
using Melvivex.Shadow.Client.Payments.Providers;
using Melvivex.Shadow.Client.Payments.Strategy;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts;
using GalaSoft.MvvmLight.Messaging;
using log4net;

namespace Melvivex.Shadow.Domain
{
    public class PaymentReceiptsUpAutoSyncFactory
    {
        private readonly AutoSyncWorkflowRenderer _autoSyncWorkflowRenderer;
        private readonly ILogManager _logManager;
        private readonly IWorkflowManager _workflowManager;
        private readonly PaymentReceiptUpValidator _paymentReceiptUpValidator;
        private readonly ITradingPartnerExclusionService _tradingPartnerExclusionService;
        private readonly IMessenger _messenger;
        private readonly IUnsentPaymentReceiptUpProvider _unsentPaymentReceiptUpProvider;
        private readonly PaymentReceiptUpCustomerLinkValidator _paymentReceiptUpCustomerLinkValidator;
        private readonly PaymentReceiptUpPushValidator _paymentReceiptUpPushValidator;
        private readonly IMelvivexPaymentReceiptPersister _melvivexPaymentReceiptPersister;
        private readonly IUniqueMelvivexInvoiceProvider _uniqueMelvivexInvoiceProvider;
        private readonly ISendInvoicesController _sendInvoicesController;
        private readonly IPaymentReceiptUpAuthorizer _authorizer;
        private readonly AutomaticPaymentReceiptUpSelectionStrategy _selectionStrategy;
        private readonly AutomaticPaymentReceiptUpResultsStrategy _resultsStrategy;
        private readonly AutoSyncPaymentReceiptsPairCustomersStrategy _pairCustomersStrategy;
        /// <summary>
        /// This logger is passed only to the push controller. The outer controller receives the log
        /// manager instead, and the selection controller gets no logging dependency.
        /// </summary>
        private readonly ILog _log;

        public PaymentReceiptsUpAutoSyncFactory(AutoSyncWorkflowRenderer autoSyncWorkflowRenderer, ILogManager logManager, IWorkflowManager workflowManager, PaymentReceiptUpValidator paymentReceiptUpValidator, ITradingPartnerExclusionService tradingPartnerExclusionService, IMessenger messenger, IUnsentPaymentReceiptUpProvider unsentPaymentReceiptUpProvider, PaymentReceiptUpCustomerLinkValidator paymentReceiptUpCustomerLinkValidator, PaymentReceiptUpPushValidator paymentReceiptUpPushValidator, IMelvivexPaymentReceiptPersister melvivexPaymentReceiptPersister, IUniqueMelvivexInvoiceProvider uniqueMelvivexInvoiceProvider, ISendInvoicesController sendInvoicesController, IPaymentReceiptUpAuthorizer authorizer, AutomaticPaymentReceiptUpSelectionStrategy selectionStrategy, AutomaticPaymentReceiptUpResultsStrategy resultsStrategy, AutoSyncPaymentReceiptsPairCustomersStrategy pairCustomersStrategy)
        {
            // Only the log manager is checked, because the constructor itself calls GetLogger on
            // it. The other fifteen arguments are stored as given.
            logManager.RequireNotNull("logManager");
            _autoSyncWorkflowRenderer = autoSyncWorkflowRenderer;
            _logManager = logManager;
            _workflowManager = workflowManager;
            _paymentReceiptUpValidator = paymentReceiptUpValidator;
            _tradingPartnerExclusionService = tradingPartnerExclusionService;
            _messenger = messenger;
            _unsentPaymentReceiptUpProvider = unsentPaymentReceiptUpProvider;
            _paymentReceiptUpCustomerLinkValidator = paymentReceiptUpCustomerLinkValidator;
            _paymentReceiptUpPushValidator = paymentReceiptUpPushValidator;
            _melvivexPaymentReceiptPersister = melvivexPaymentReceiptPersister;
            _uniqueMelvivexInvoiceProvider = uniqueMelvivexInvoiceProvider;
            _sendInvoicesController = sendInvoicesController;
            _authorizer = authorizer;
            _selectionStrategy = selectionStrategy;
            _resultsStrategy = resultsStrategy;
            _pairCustomersStrategy = pairCustomersStrategy;
            // GetType returns the runtime type, so a subclass of this factory would get a logger
            // under its own type rather than this one.
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// Both nested controllers are built into locals before the outer constructor call. Each
        /// Make call creates new instances of all three controllers.
        /// </summary>
        public PaymentReceiptUpController Make()
        {
            GetSelectedPaymentReceiptsUpController getSelectedReceiptsController = CreateSelectionController();
            PushPaymentReceiptUpController pushReceiptsController = CreatePushReceiptsController();
            return new PaymentReceiptUpController(
                _autoSyncWorkflowRenderer,
                _logManager,
                _workflowManager,
                _pairCustomersStrategy,
                getSelectedReceiptsController,
                pushReceiptsController,
                _authorizer,
                _resultsStrategy
                );
        }

        /// <summary>
        /// The push step takes the customer link and push validators, the receipt persister, the
        /// unique invoice provider and the send-invoices controller. It is the one object here
        /// given the factory's own logger rather than the log manager.
        /// </summary>
        private PushPaymentReceiptUpController CreatePushReceiptsController()
        {
            return new PushPaymentReceiptUpController(
                _paymentReceiptUpCustomerLinkValidator,
                _paymentReceiptUpPushValidator,
                _melvivexPaymentReceiptPersister,
                _uniqueMelvivexInvoiceProvider,
                _sendInvoicesController,
                _autoSyncWorkflowRenderer,
                _workflowManager,
                _messenger,
                _log
                );
        }

        /// <summary>
        /// Selection combines the receipt validator, the trading partner exclusion service and the
        /// unsent-receipt provider with the automatic selection strategy. It gets no renderer or
        /// log manager.
        /// </summary>
        private GetSelectedPaymentReceiptsUpController CreateSelectionController()
        {
            return new GetSelectedPaymentReceiptsUpController(
                _paymentReceiptUpValidator,
                _tradingPartnerExclusionService,
                _workflowManager,
                _messenger,
                _unsentPaymentReceiptUpProvider,
                _selectionStrategy
                );
        }
    }
}
