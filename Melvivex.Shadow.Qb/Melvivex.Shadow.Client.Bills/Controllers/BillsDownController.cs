/*
 * Runs a bills-down workflow as a chain of continuations, with the whole chain wrapped by the
 * authorizer. It fetches paired vendors, lets the user select bills for them, and receives those
 * bills through the workflow manager. It then hands the receive results to the results handler.
 * Each step calls the next through a delegate, so a step can return a status early and skip
 * everything after it. The vendor step repeats while the rest of the chain reports Incomplete.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Bills.Authorizers;
using Melvivex.Shadow.Client.Bills.Properties;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using System.Collections.Generic;
using log4net;
using Melvivex.Shadow.Core;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
	public class BillsDownController : IBillsDownController
	{
		private readonly IBillsDownPairedVendorsController _billsDownPairedVendorsController;
		private readonly ISelectBillsDownController _selectBillsDownController;
		private readonly IWorkflowManager _workflowManager;
		private readonly IPullBillsDownController _pullBillsDownController;
		private readonly ILog _log;
		private readonly IWorkflowRenderer _renderer;
		private readonly IBillsDownResultsHandler _billsDownResultsHandler;
		private readonly IBillsDownAuthorizer _billsDownAuthorizer;

		public BillsDownController(IBillsDownPairedVendorsController billsDownPairedVendorsController, ISelectBillsDownController selectBillsDownController,
			IWorkflowManager workflowManager, IPullBillsDownController pullBillsDownController,
			ILogManager logManager, IWorkflowRenderer renderer, IBillsDownResultsHandler billsDownResultsHandler,
			IBillsDownAuthorizer billsDownAuthorizer)
		{
			logManager.RequireNotNull("logManager");
			renderer.RequireNotNull("renderer");
			_billsDownPairedVendorsController = billsDownPairedVendorsController;
			_selectBillsDownController = selectBillsDownController;
			_workflowManager = workflowManager;
			_pullBillsDownController = pullBillsDownController;
			_renderer = renderer;
			_billsDownResultsHandler = billsDownResultsHandler;
			_billsDownAuthorizer = billsDownAuthorizer;
			_log = logManager.GetLogger(GetType());
		}

		public async Task<WorkflowStatus> RunAsync()
		{
			// The header title is set before Initialize, so the renderer is set up before any step
			// publishes a view.
			_renderer.HeaderTitle = Resources.WorkflowHeader;
			_renderer.Initialize();
			_log.Info("RunAsync");
			try
			{
				// The workflow is passed as a delegate rather than run here, and the status the
				// authorizer returns becomes the result of this method.
				return await _billsDownAuthorizer.AuthorizeAsync(RunBillsDownWorkflowAsync);
			}
			catch (AccountingPackagePermissionsException ex)
			{
				// A permission failure gets a description of the operation attached, and `throw;`
				// rethrows it with its original stack trace.
				ex.OperationDescription = Resources.QuickBooksAddBillsAuthFail;
				throw;
			}
		}

		private async Task<WorkflowStatus> LinkQuickBooksVendors(Func<Vendor[], Task<WorkflowStatus>> continuationAsync)
		{
			WorkflowStatus status;
			// Each pass fetches the paired vendors again, so an Incomplete status from vendor
			// pairing or from bill selection restarts the flow from vendor pairing.
			do
			{
				_log.Info("LinkQuickBooksVendors");

				var vendors = await _billsDownPairedVendorsController.GetPairedVendorsAsync();

				status = await GoToIfCompleted(vendors.Status, () => continuationAsync(vendors.Result));
			} while (status == WorkflowStatus.Incomplete);

			return status;
		}

		private async Task<WorkflowStatus> SelectBillsToReceive(Vendor[] vendors, Func<IEnumerable<Bill>, Task<WorkflowStatus>> continuationAsync)
		{
			vendors.RequireNotNull("vendors");
			_log.Info(string.Format("{0} vendors:{1}", "SelectBillsToReceive", vendors.Length));

			var bills = await _selectBillsDownController.GetSelectedBillsAsync(vendors);

			// Only Cancelled and Incomplete stop here; any other status goes on to the receive
			// step.
			switch (bills.Status)
			{
				case WorkflowStatus.Cancelled:
				case WorkflowStatus.Incomplete:
					return bills.Status;
				default:
					// An empty selection ends the workflow as Completed without receiving anything
					// or calling the results handler. A null result is passed on as null.
					if (bills.Result != null && bills.Result.Length == 0)
						return WorkflowStatus.Completed;
					return await continuationAsync(bills.Result?.ToArray());
			}
		}

		private async Task<WorkflowStatus> ReceiveBills(Vendor[] vendors, IEnumerable<Bill> bills, Func<IEnumerable<ReceiveBillResult>, Task<WorkflowStatus>> continuationAsync)
		{
			_log.Info(string.Format("{0} vendors:{1}", "ReceiveBills", vendors.Length));

			// Null or empty bills skip the receive, but the continuation still runs with an empty
			// sequence.
			if (bills != null && bills.Any())
			{
				var received = await _workflowManager.RunAsync(() =>
				{
					// The loading view is published inside the delegate handed to the workflow
					// manager, just before the receive call.
					_renderer.PublishLoadingView(CommunicatingSystem.BackOffice, Resources.ReceivingBillsMessage);
					return _pullBillsDownController.ReceiveBills(vendors, bills);
				});
				var status = await continuationAsync(received.Result);
				return status;
			}
			var statusX = await continuationAsync(Enumerable.Empty<ReceiveBillResult>());
			return statusX;
		}

		private async Task<WorkflowStatus> GoToIfCompleted(WorkflowStatus status, Func<Task<WorkflowStatus>> continuation)
		{
			_log.Info(string.Format("{0} status:{1}", "GoToIfCompleted", status));

			// For example, a Cancelled status is returned unchanged and its continuation is never
			// invoked.
			if (status == WorkflowStatus.Completed)
				return await continuation();
			return status;
		}

		private Task<WorkflowStatus> RunBillsDownWorkflowAsync()
		{
			// The vendors captured by the closure are reused by ReceiveBills, and the received
			// results are copied to an array for the handler.
			return LinkQuickBooksVendors(
				vendors =>
					SelectBillsToReceive(vendors,
						bills => ReceiveBills(vendors, bills, received => _billsDownResultsHandler.HandleResultsAsync(received.ToArray()))));
		}
	}
}
