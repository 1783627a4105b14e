/*
 * Builds the list of paired vendors for the download direction by loading vendors from both
 * Melvivex and QuickBooks and letting a pair-entities controller match them. The constructor wraps
 * each raw vendor provider once in a workflow-aware provider, so every call reuses the same two
 * wrappers. Each call to GetPairedVendorsAsync makes a fresh pairing controller from the factory.
 * That controller receives both wrappers, the down-linking controller and a newly made
 * add-to-accounting-package service. The pairing's status and vendor array are logged and handed
 * back in a new WorkflowResult.
 */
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
using log4net;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public class BillsDownPairedVendorsController : IBillsDownPairedVendorsController
    {
        private readonly WorkflowEntitiesProvider<Vendor> _melvivexVendorProvider;
        private readonly WorkflowEntitiesProvider<Vendor> _quickBooksVendorProvider;
        private readonly BillsLinkVendorsDownController _linkVendorsDownController;
        private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;
        private readonly IAddEntitiesToAccountingPackageServiceFactory<Vendor, Customer> _addEntitiesToAccountingPackageServiceFactory;
        private readonly ILog _log;

        public BillsDownPairedVendorsController(
            IMelvivexVendorProvider melvivexVendorProvider,
            IQuickBooksVendorProvider quickBooksVendorProvider,
            BillsLinkVendorsDownController linkVendorsDownController,
            PairEntitiesControllerFactory pairEntitiesControllerFactory,
            IWorkflowRenderer workflowRenderer,
            ILogManager logManager,
            IAddEntitiesToAccountingPackageServiceFactory<Vendor, Customer> addEntitiesToAccountingPackageServiceFactory)
        {
            // The raw providers, renderer and log manager are checked before use because the
            // wrappers and logger below are built from them; the two factories are stored as
            // given.
            melvivexVendorProvider.RequireNotNull("melvivexVendorProvider");
            quickBooksVendorProvider.RequireNotNull("quickBooksVendorProvider");
            linkVendorsDownController.RequireNotNull("linkVendorsDownController");
            workflowRenderer.RequireNotNull("workflowRenderer");
            logManager.RequireNotNull("logManager");

            // Both wrappers use the same loading text and differ only in the CommunicatingSystem
            // they report and the provider they wrap.
            _melvivexVendorProvider = new WorkflowEntitiesProvider<Vendor>("Loading Vendors...",
                                                                           CommunicatingSystem.Melvivex,
                                                                           workflowRenderer,
                                                                           melvivexVendorProvider);
            _quickBooksVendorProvider = new WorkflowEntitiesProvider<Vendor>("Loading Vendors...",
                                                                             CommunicatingSystem.QuickBooks,
                                                                             workflowRenderer,
                                                                             quickBooksVendorProvider);
            _linkVendorsDownController = linkVendorsDownController;
            _pairEntitiesControllerFactory = pairEntitiesControllerFactory;
            _addEntitiesToAccountingPackageServiceFactory = addEntitiesToAccountingPackageServiceFactory;
            // The logger is keyed on the runtime type, so a subclass would log under its own name.
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowResult<Vendor[]>> GetPairedVendorsAsync()
        {
            // A new pairing controller and a new add service are made on every call, so no pairing
            // state is carried from one call to the next; the Melvivex wrapper is passed before
            // the QuickBooks one.
            var pairedVendorsResult =
                await
                _pairEntitiesControllerFactory.MakeController(_melvivexVendorProvider, _quickBooksVendorProvider,
                    _linkVendorsDownController, _addEntitiesToAccountingPackageServiceFactory.MakeAddEntitiesToAccountingPackageService()).PairEntitiesAsync();

            var result = pairedVendorsResult.Result;

            // Logging reads result.Length, so this line expects the pairing to return an array
            // whatever its status.
            _log.InfoFormat("Result: status={0} count={1}", pairedVendorsResult.Status, result.Length);

            // The status is passed through unchanged alongside the same array instance the pairing
            // returned.
            return new WorkflowResult<Vendor[]>(pairedVendorsResult.Status, result);
        }
    }
}
