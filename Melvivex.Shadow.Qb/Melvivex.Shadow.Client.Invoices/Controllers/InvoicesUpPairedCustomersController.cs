using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    /// <summary>
    /// Find Melvivex customers that are paired with QuickBooks customers.
    /// </summary>
    public class InvoicesUpPairedCustomersController
    {
        private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;
        private readonly IMelvivexCustomerPersister _melvivexCustomerPersister;
        private readonly InvoicesLinkCustomersUpController _invoicesLinkCustomersUpController;
        private readonly IEntitiesProvider<Customer> _melvivexCustomerProvider;

        public InvoicesUpPairedCustomersController(PairEntitiesControllerFactory pairEntitiesControllerFactory, IMelvivexCustomerPersister melvivexCustomerPersister, IMelvivexCustomerProvider melvivexCustomerProvider, InvoicesLinkCustomersUpController invoicesLinkCustomersUpController, IWorkflowRenderer workflowRenderer)
        {
            workflowRenderer.RequireNotNull("workflowRenderer");

            _pairEntitiesControllerFactory = pairEntitiesControllerFactory;
            _melvivexCustomerPersister = melvivexCustomerPersister;
            // Wraps the provider so loading Melvivex customers runs through the workflow renderer
            // with a "Loading Customers..." step.
            _melvivexCustomerProvider = new WorkflowEntitiesProvider<Customer>(
                "Loading Customers...",
                CommunicatingSystem.Melvivex,
                workflowRenderer,
                melvivexCustomerProvider);

            _invoicesLinkCustomersUpController = invoicesLinkCustomersUpController;
        }


        /// <summary>
        /// The given customers are the source side and the Melvivex customers are the targets; the
        /// pairing and linking use the up controller and the Melvivex persister.
        /// </summary>
        public async Task<WorkflowResult<Customer[]>> GetPairedCustomersAsync(Customer[] unlinkedInvoiceCustomers)
        {
            var pairEntitiesController = _pairEntitiesControllerFactory.MakeController(
                new EntityProvider<Customer>(unlinkedInvoiceCustomers), 
                _melvivexCustomerProvider, 
                _invoicesLinkCustomersUpController, 
                _melvivexCustomerPersister);
            var pairResult = await pairEntitiesController.PairEntitiesAsync();
            // Returns the pair status with its result, so callers must check Status before they
            // use Result.
            return new WorkflowResult<Customer[]>(pairResult.Status, pairResult.Result);
        }
    }
}
