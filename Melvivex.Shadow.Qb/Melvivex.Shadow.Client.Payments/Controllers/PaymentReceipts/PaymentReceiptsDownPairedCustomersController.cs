/*
 * Pairs Melvivex customers with QuickBooks customers for the payment-receipt download flow and
 * hands back the pairing's status and customers. The constructor wraps each customer provider in a
 * WorkflowEntitiesProvider bound to the shared workflow renderer and to the system it queries.
 * GetPairedCustomersAsync then builds a pairing controller from the two wrapped providers, the
 * link controller and a freshly made add-entities service, runs it and returns its result. Apart
 * from the injected collaborators, no state is kept between calls.
 */
using System.Threading.Tasks;
using System;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Workflow = Melvivex.Shadow.Client.Integration.Workflow;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    /// <summary>
    /// Pairs Melvivex and QuickBooks customers for the payment-receipt download flow, linking
    /// through LinkCustomersDownController. Each provider is wrapped so that loading shows in the
    /// workflow renderer.
    /// </summary>
    public class PaymentReceiptsDownPairedCustomersController : IPaymentReceiptsDownPairedCustomersController
    {
        #region Fields

        private readonly WorkflowEntitiesProvider<Customer> _melvivexCustomerProvider;

        private readonly WorkflowEntitiesProvider<Customer> _quickBooksCustomerProvider;

        private readonly LinkCustomersDownController _linkCustomersDownController;
        
        private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;

        private readonly IAddEntitiesToAccountingPackageServiceFactory<Customer, Vendor> _addEntitiesToAccountingPackageServiceFactory;

        private readonly log4net.ILog _log;

        #endregion Fields

        #region Constructor

        public PaymentReceiptsDownPairedCustomersController(
            IMelvivexCustomerProvider melvivexCustomerProvider,
            IQuickBooksCustomerProvider quickBooksCustomerProvider,
            LinkCustomersDownController linkCustomersDownController,
            PairEntitiesControllerFactory pairEntitiesControllerFactory,
            ILogManager logManager,
            IWorkflowRenderer workflowRenderer, 
            IAddEntitiesToAccountingPackageServiceFactory<Customer, Vendor> addEntitiesToAccountingPackageServiceFactory
            )
        {
            // The providers, link controller, log manager and renderer are checked here, before
            // the providers are wrapped; the two factories are stored without a check.
            melvivexCustomerProvider.RequireNotNull("melvivexCustomerProvider");
            quickBooksCustomerProvider.RequireNotNull("quickBooksCustomerProvider");
            linkCustomersDownController.RequireNotNull("linkCustomersDownController");
            logManager.RequireNotNull("logManager");
            workflowRenderer.RequireNotNull("workflowRenderer");

            // Both wrappers share the renderer and the loading message; only the
            // CommunicatingSystem differs, which is how the loading view tells Melvivex loading
            // from QuickBooks loading.
            _melvivexCustomerProvider = new WorkflowEntitiesProvider<Customer>(
                "Loading Customers...",
                CommunicatingSystem.Melvivex,
                workflowRenderer,
                melvivexCustomerProvider
                );

            _quickBooksCustomerProvider = new WorkflowEntitiesProvider<Customer>(
                "Loading Customers...",
                CommunicatingSystem.QuickBooks,
                workflowRenderer,
                quickBooksCustomerProvider
                );

            _linkCustomersDownController = linkCustomersDownController;
            _pairEntitiesControllerFactory = pairEntitiesControllerFactory;
            _addEntitiesToAccountingPackageServiceFactory = addEntitiesToAccountingPackageServiceFactory;
            _log = logManager.GetLogger(GetType());
        }

        #endregion Constructor

        #region IPaymentReceiptsDownPairedCustomersController implementation

        public async Task<WorkflowResult<Customer[]>> GetPairedCustomersAsync()
        {
            _log.Info("GetPairedCustomersAsync()");

            // A new pairing controller and a new add-entities service are made on every call, so
            // nothing from an earlier pairing run carries over into this one.
            var result = await _pairEntitiesControllerFactory.MakeController(
                _melvivexCustomerProvider,
                _quickBooksCustomerProvider,
                _linkCustomersDownController,
                _addEntitiesToAccountingPackageServiceFactory.MakeAddEntitiesToAccountingPackageService()
                )
                .PairEntitiesAsync();
                
            var customers = result.Result;

            // Logging the count beside the status makes a run that ended with a non-success status
            // but still returned customers visible in the log.
            _log.InfoFormat("Result: status={0} count={1}", result.Status, customers.Length);

            // The pairing status is passed through unchanged, so the caller decides what a
            // cancelled or failed pairing means for the rest of the download flow.
            return new WorkflowResult<Customer[]>(result.Status, customers);
        }

        #endregion IPaymentReceiptsDownPairedCustomersController implementation
    }
}
