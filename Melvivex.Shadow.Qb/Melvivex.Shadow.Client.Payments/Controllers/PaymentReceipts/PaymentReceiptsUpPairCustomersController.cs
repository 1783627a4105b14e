/*
 * Runs the customer pairing step of the payment receipt upload. The caller's unlinked QuickBooks
 * customers become the source side and a renderer-wrapped Melvivex customer provider becomes the
 * destination side. A pairing controller built by PairEntitiesControllerFactory does the matching,
 * with LinkCustomersUpController and the Melvivex customer persister supplying the link rules and
 * the saving. Only the resulting WorkflowStatus is returned to the caller.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync.Services;
using CodeContractExtensions = RalveVio.Core.CodeContracts.CodeContractExtensions;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;
using log4net;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    /// <summary>
    /// Pairs unlinked QuickBooks customers with Melvivex customers for the upload direction and
    /// saves the links through the Melvivex customer persister.
    /// </summary>
    public class PaymentReceiptsUpPairCustomersController : IPaymentReceiptsUpPairCustomersController
    {
        private readonly WorkflowEntitiesProvider<Customer> _melvivexCustomerProvider;
        /// <summary>
        /// The same link controller instance is passed to every pairing controller the factory
        /// makes.
        /// </summary>
        private readonly LinkCustomersUpController _linkCustomersUpController;
        private readonly IMelvivexCustomerPersister _melvivexCustomerPersister;
        private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;
        private readonly ILog _log;

        public PaymentReceiptsUpPairCustomersController(
            IMelvivexCustomerProvider melvivexCustomerProvider,
            LinkCustomersUpController linkCustomersUpController,
            IMelvivexCustomerPersister melvivexCustomerPersister,
            PairEntitiesControllerFactory pairEntitiesControllerFactory, ILogManager logManager,
            IWorkflowRenderer workflowRenderer)
        {
            CodeContractExtensions.RequireNotNull(melvivexCustomerProvider, "melvivexCustomerProvider");
            CodeContractExtensions.RequireNotNull(linkCustomersUpController, "linkCustomersUpController");
            CodeContractExtensions.RequireNotNull(melvivexCustomerPersister, "melvivexCustomerPersister");
            CodeContractExtensions.RequireNotNull(logManager, "logManager");
            CodeContractExtensions.RequireNotNull(workflowRenderer, "workflowRenderer");

            // The Melvivex provider is wrapped once with a loading message tied to the destination
            // side, so each pairing run reuses the same wrapper.
            _melvivexCustomerProvider = new WorkflowEntitiesProvider<Customer>(
                "Loading Customers...", CommunicatingSystem.Destination, workflowRenderer, melvivexCustomerProvider);
            _linkCustomersUpController = linkCustomersUpController;
            _melvivexCustomerPersister = melvivexCustomerPersister;
            _pairEntitiesControllerFactory = pairEntitiesControllerFactory;
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// A new source provider and pairing controller are made on each call, while the Melvivex
        /// provider wrapper is shared across calls.
        /// </summary>
        public async Task<WorkflowStatus> PairCustomersAsync(Customer[] unlinkedQuickBooksCustomers)
        {
            _log.Info("GetPairedCustomersAsync()");

            var qbCustomerProvider = new EntityProvider<Customer>(unlinkedQuickBooksCustomers);
            // Argument order matters: the QuickBooks provider is the source and the Melvivex
            // provider the destination, which matches how LinkCustomersUpController reads its
            // source and destination customers.
            var pairedCustomersResult =
                await (_pairEntitiesControllerFactory.MakeController(
                    qbCustomerProvider, _melvivexCustomerProvider,
                    _linkCustomersUpController, _melvivexCustomerPersister)
                    .PairEntitiesAsync());
            var result = pairedCustomersResult.Result;
            // The count of paired entities is only logged; the paired customers themselves are not
            // returned, so callers see just the status.
            _log.InfoFormat("Result: status={0} count={1}", pairedCustomersResult.Status, result.Length);
            return pairedCustomersResult.Status;
        }        
    }
}
