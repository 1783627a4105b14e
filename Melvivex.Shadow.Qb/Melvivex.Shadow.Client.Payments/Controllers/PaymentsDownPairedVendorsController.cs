/*
 * Fetches the vendors paired between Melvivex and QuickBooks. The constructor wraps each raw
 * vendor provider in a WorkflowEntitiesProvider that carries a loading message, the system it
 * reads from and the workflow renderer. GetPairedVendorsAsync has the factory build a pairing
 * controller over the two wrapped providers, the down-link controller and an add-entities service
 * from its own factory. It then awaits PairEntitiesAsync, logs the status and count, and returns
 * both in a new WorkflowResult.
 */
using System;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Client.Payments.Properties;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
	public class PaymentsDownPairedVendorsController : IPaymentsDownPairedVendorsController
	{
		#region Class Members
		private readonly WorkflowEntitiesProvider<Vendor> _melvivexVendorProvider;
		private readonly WorkflowEntitiesProvider<Vendor> _quickBooksVendorProvider;
		private readonly LinkVendorsDownController _linkVendorsDownController;
		private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;
		private readonly ILogManager _logManager;
		private readonly IAddEntitiesToAccountingPackageServiceFactory<Vendor, Customer> _addEntitiesToAccountingPackageServiceFactory;
		private readonly log4net.ILog _log;
		#endregion

		#region Constructors
		public PaymentsDownPairedVendorsController(IMelvivexVendorProvider melvivexVendorProvider, IQuickBooksVendorProvider quickBooksVendorProvider,
			LinkVendorsDownController linkVendorsDownController, PairEntitiesControllerFactory pairEntitiesControllerFactory,
			ILogManager logManager, IWorkflowRenderer workflowRenderer, IAddEntitiesToAccountingPackageServiceFactory<Vendor, Customer> addEntitiesToAccountingPackageServiceFactory)
		{
			melvivexVendorProvider.RequireNotNull("melvivexVendorProvider");
			quickBooksVendorProvider.RequireNotNull("quickBooksVendorProvider");
			linkVendorsDownController.RequireNotNull("linkVendorsDownController");
			logManager.RequireNotNull("logManager");
            // The renderer is checked with the other dependencies because it goes straight into
            // both WorkflowEntitiesProvider wrappers below, and the raw providers are kept only in
            // wrapped form.
            workflowRenderer.RequireNotNull("workflowRenderer");

			// Both wrappers share the same loading text and renderer. They differ only in the
			// CommunicatingSystem tag and in the provider they are given: Melvivex first,
			// QuickBooks second.
			_melvivexVendorProvider = new WorkflowEntitiesProvider<Vendor>("Loading Vendors...", CommunicatingSystem.Melvivex, workflowRenderer, melvivexVendorProvider);
			_quickBooksVendorProvider = new WorkflowEntitiesProvider<Vendor>("Loading Vendors...", CommunicatingSystem.QuickBooks, workflowRenderer, quickBooksVendorProvider);
			_linkVendorsDownController = linkVendorsDownController;
			_pairEntitiesControllerFactory = pairEntitiesControllerFactory;
			_logManager = logManager;
			_addEntitiesToAccountingPackageServiceFactory = addEntitiesToAccountingPackageServiceFactory;
			_log = _logManager.GetLogger(GetType());
		}
		#endregion

		#region Public Methods
		public async Task<WorkflowResult<Vendor[]>> GetPairedVendorsAsync()
		{
			#region Argument logging
			_log.Info("GetPairedVendorsAsync()");
			#endregion

			WorkflowResult<Vendor[]> result;
			// MakeAddEntitiesToAccountingPackageService is called on every invocation rather than
			// once in the constructor, so whatever it returns is obtained for each pairing run.
			var vendorPairingResult = await _pairEntitiesControllerFactory.MakeController(
				_melvivexVendorProvider, _quickBooksVendorProvider, _linkVendorsDownController, _addEntitiesToAccountingPackageServiceFactory.MakeAddEntitiesToAccountingPackageService()).PairEntitiesAsync();

			#region Result logging
			result = vendorPairingResult;
			var returned = result.Result;
			_log.InfoFormat("Result: status={0} count={1}", result.Status, returned.Length);
			#endregion


			// Only the status and the vendor array are carried from the pairing result into the
			// returned result.
			return new WorkflowResult<Vendor[]>(result.Status, returned);
		}
		#endregion
	}
}
