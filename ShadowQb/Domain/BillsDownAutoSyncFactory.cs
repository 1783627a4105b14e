/*
 * Builds the object graph for pulling bills down during an auto-sync run. The constructor only
 * stores fourteen dependencies. Make wires them into a BillsDownController, together with a
 * selection controller and a results handler that it builds on the spot. Each Make call yields new
 * controller objects. The injected dependencies, such as the workflow manager, renderer, messenger
 * and log manager, are the same instances handed to every object it builds.
 */
using Melvivex.Shadow.Client.Bills.Authorizers;
using Melvivex.Shadow.Client.Bills.Controllers;
using Melvivex.Shadow.Client.Bills.Providers;
using Melvivex.Shadow.Client.Bills.Strategy;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Strategy.AutoSync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators;
using RalveVio.Core.Log;
using GalaSoft.MvvmLight.Messaging;

namespace Melvivex.Shadow.Domain
{
    public class BillsDownAutoSyncFactory : IBillsDownAutoSyncFactory
    {
        /// <summary>
        /// These fields keep the constructor arguments unchanged for the factory's lifetime. None
        /// of them is null-checked here, so a null argument reaches the built controllers as it was
        /// passed.
        /// </summary>
        private readonly AutoSyncPaymentsDownPairVendorsStrategy _pairVendorsStrategy;
        private readonly IWorkflowManager _workflowManager;
        private readonly IPullBillsDownController _pullBillsDownController;
        private readonly ILogManager         _logManager;
        private readonly AutoSyncWorkflowRenderer _renderer;
        private readonly IBillsDownAuthorizer _billsDownAuthorizer;
        private readonly BillDownValidator _validator;
        private readonly IAvailableMelvivexBillsProvider _availableMelvivexBillsProvider;
        private readonly IItemService _itemService;
        private readonly IMessenger _messenger;
        private readonly IGlAccountProvider _glAccountProvider;
        private readonly IBillDetailProvider _billDetailProvider;
        private readonly AutomaticBillSelectionStrategy _selectionStrategy;
        private readonly AutomaticBillResultStrategy _resultStrategy;

        public BillsDownAutoSyncFactory(AutoSyncPaymentsDownPairVendorsStrategy pairVendorsStrategy, IWorkflowManager workflowManager, IPullBillsDownController pullBillsDownController, ILogManager logManager, AutoSyncWorkflowRenderer renderer, IBillsDownAuthorizer billsDownAuthorizer, BillDownValidator validator, IAvailableMelvivexBillsProvider availableMelvivexBillsProvider, IItemService itemService, IMessenger messenger, IGlAccountProvider glAccountProvider, IBillDetailProvider billDetailProvider, AutomaticBillSelectionStrategy selectionStrategy, AutomaticBillResultStrategy resultStrategy)
        {
            _pairVendorsStrategy = pairVendorsStrategy;
            _workflowManager = workflowManager;
            _pullBillsDownController = pullBillsDownController;
            _logManager = logManager;
            _renderer = renderer;
            _billsDownAuthorizer = billsDownAuthorizer;
            _validator = validator;
            _availableMelvivexBillsProvider = availableMelvivexBillsProvider;
            _itemService = itemService;
            _messenger = messenger;
            _glAccountProvider = glAccountProvider;
            _billDetailProvider = billDetailProvider;
            _selectionStrategy = selectionStrategy;
            _resultStrategy = resultStrategy;
        }

        /// <summary>
        /// Returns a new BillsDownController on every call. The selection controller and the
        /// results handler are created inside the argument list, so each returned controller gets
        /// its own pair of them rather than sharing one with earlier results of Make.
        /// </summary>
        public IBillsDownController Make()
        {
            return new BillsDownController(
                _pairVendorsStrategy,
                CreateSelectBillsDownController(),
                _workflowManager,
                _pullBillsDownController,
                _logManager,
                _renderer,
                CreateBillsDownResultsHandler(),
                _billsDownAuthorizer
                );
        }

        /// <summary>
        /// The selection step gets the validator, the bill, item, GL account and bill detail
        /// sources, and the automatic selection strategy. The workflow manager and renderer passed
        /// here are the same ones the outer controller receives.
        /// </summary>
        private ISelectBillsDownController CreateSelectBillsDownController()
        {
            return new SelectBillsDownController(_validator, _availableMelvivexBillsProvider, _workflowManager, _renderer, _itemService, _messenger, _glAccountProvider, _billDetailProvider, _selectionStrategy);
        }

        /// <summary>
        /// The results handler shares the factory's log manager and messenger with the other built
        /// objects and applies the automatic result strategy.
        /// </summary>
        private IBillsDownResultsHandler CreateBillsDownResultsHandler()
        {
            return new BillsDownResultsHandler(_logManager, _messenger, _resultStrategy);
        }
    }
}
