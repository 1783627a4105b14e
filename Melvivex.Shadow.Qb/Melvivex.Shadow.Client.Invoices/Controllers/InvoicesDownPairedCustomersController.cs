/*
 * Pairs Melvivex customers with QuickBooks customers for the invoices-down flow and returns the
 * paired set. The constructor wraps each raw customer provider in a WorkflowEntitiesProvider
 * tagged with its system and the shared renderer. GetPairedCustomersAsync gives both wrappers, the
 * customer-linking controller and a new add-entities service to a factory-built pairing
 * controller. It then shows a loading view and returns the pairing result with its status
 * unchanged.
 */
namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    using System.Threading.Tasks;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Controllers;
    using Melvivex.Shadow.Client.Integration.Linking;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    public class InvoicesDownPairedCustomersController
    {
        private readonly WorkflowEntitiesProvider<Customer> _melvivexCustomerProvider;
        private readonly WorkflowEntitiesProvider<Customer> _quickBooksCustomerProvider;
        private readonly InvoicesLinkCustomersDownController _linkCustomersDownController;
        private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;
        private readonly log4net.ILog _log;
        private readonly IWorkflowRenderer _renderer;
        private readonly IAddEntitiesToAccountingPackageServiceFactory<Customer, Vendor> _addEntitiesToAccountingPackageServiceFactory;

        public InvoicesDownPairedCustomersController(
            IMelvivexCustomerProvider melvivexCustomerProvider,
            IQuickBooksCustomerProvider quickBooksCustomerProvider,
            InvoicesLinkCustomersDownController linkCustomersDownController,
            PairEntitiesControllerFactory pairEntitiesControllerFactory,
            IWorkflowRenderer workflowRenderer,
            ILogManager logManager,
            IAddEntitiesToAccountingPackageServiceFactory<Customer, Vendor> addEntitiesToAccountingPackageServiceFactory)
        {
            melvivexCustomerProvider.RequireNotNull("melvivexCustomerProvider");
            quickBooksCustomerProvider.RequireNotNull("quickBooksCustomerProvider");
            linkCustomersDownController.RequireNotNull("linkCustomersDownController");

            _renderer = workflowRenderer;
            _addEntitiesToAccountingPackageServiceFactory = addEntitiesToAccountingPackageServiceFactory;
            logManager.RequireNotNull("logManager");
            // Both wrappers carry the same literal loading text. Only the CommunicatingSystem
            // value tells them apart: Melvivex here and QuickBooks in the next one.
            _melvivexCustomerProvider = new WorkflowEntitiesProvider<Customer>(
                "Loading Customers...",
                CommunicatingSystem.Melvivex,
                workflowRenderer,
                melvivexCustomerProvider);
            _quickBooksCustomerProvider = new WorkflowEntitiesProvider<Customer>(
                "Loading Customers...",
                CommunicatingSystem.QuickBooks,
                workflowRenderer,
                quickBooksCustomerProvider);
            _linkCustomersDownController = linkCustomersDownController;
            _pairEntitiesControllerFactory = pairEntitiesControllerFactory;

            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowResult<Customer[]>> GetPairedCustomersAsync()
        {
            // Both factories are called on each run of this method rather than once in the
            // constructor. Each call therefore gets the controller and add-entities service that
            // the factories hand back at that moment.
            var pairEntitiesController = _pairEntitiesControllerFactory.MakeController(
                _melvivexCustomerProvider,
                _quickBooksCustomerProvider,
                _linkCustomersDownController,
                _addEntitiesToAccountingPackageServiceFactory.MakeAddEntitiesToAccountingPackageService());

            // This loading view uses the resource string for Melvivex customers, not the literal
            // text given to the wrappers. It is published before pairing starts.
            _renderer.PublishLoadingView(
                CommunicatingSystem.Melvivex,
                Properties.Resources.LoadingMelvivexCustomers);

            var pairedCustomers = await pairEntitiesController.PairEntitiesAsync();
            // Result.Length is read for every status, not only Completed. The pairing result must
            // therefore carry a non-null array even when the user cancels.
            _log.InfoFormat("Result: status={0} count={1}", pairedCustomers.Status, pairedCustomers.Result.Length);

            // The status and array are passed into a new WorkflowResult of Customer[]. Callers see
            // the pairing outcome, including a cancel, as it came back.
            return new WorkflowResult<Customer[]>(pairedCustomers.Status, pairedCustomers.Result);
        }
    }
}
