/*
 * Sends a batch of invoices into QuickBooks one at a time inside a workflow run, then passes the
 * collected per-invoice outcomes to a results handler, whose status becomes the method's result.
 * For each invoice, its line-item distributions are saved first, a progress view with a running
 * count is published, and then the invoice is persisted. When one invoice fails, the failure is
 * logged, sent to telemetry and recorded as an error result, and the loop goes on with the rest,
 * so the handler gets one result per invoice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Client.Common.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Invoices.ViewModels;
using Melvivex.Shadow.Client.Invoices.Properties;
using SavedDistribution = Melvivex.Shadow.Domain.Sync.SavedDistribution;

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
	public class AddInvoicesDownController
	{
		private readonly IQuickBooksInvoicePersister _quickBooksInvoicePersister;
		private readonly IWorkflowRenderer _renderer;
		private readonly IWorkflowManager _workflowManager;
		private readonly ISavedSelectionService _savedSelectionService;
		private readonly IInvoicesDownResultsHandler _invoicesDownResultsHandler;
		private readonly IUserSettings _userSettings;
		private readonly ILog _log;
		
		public AddInvoicesDownController(
			IQuickBooksInvoicePersister quickBooksInvoicePersister,
			IWorkflowRenderer renderer,
			IWorkflowManager workflowManager,
			ILogManager logManager,
			ISavedSelectionService savedSelectionService,
			IInvoicesDownResultsHandler invoicesDownResultsHandler,
			IUserSettings userSettings)
		{
			// Only the log manager is checked, because it is used right away to build the logger;
			// the other dependencies are stored without checks.
			logManager.RequireNotNull("logManager");
			_savedSelectionService = savedSelectionService;
			_invoicesDownResultsHandler = invoicesDownResultsHandler;
			_userSettings = userSettings;
			_quickBooksInvoicePersister = quickBooksInvoicePersister;
			_renderer = renderer;
			_workflowManager = workflowManager;
			_log = logManager.GetLogger(GetType());
		}

		public async Task<WorkflowStatus> AddInvoicesAsync(Invoice[] invoices)
		{
			// Calling Count() here makes a null array throw before any workflow work starts.
			_log.Info(string.Format("AddInvoicesAsync count:{0}", invoices.Count()));

			var commandResults = await _workflowManager.RunAsync(() =>
			{
				var results = new List<ReceiveInvoiceResult>();
				var totalCount = invoices.Count();
				var currentIndex = 0;
				foreach (var invoice in invoices)
				{
					try
					{
						
						// Builds one distribution per line item, each marked as a GL account line
						// and tied to the customer id, which falls back to 0 when the id is null;
						// a null Customer throws here, and the catch below turns that into an
						// error result.
						var distributions = invoice
							.LineItems
							.Select(lineItem =>
							        new SavedDistribution(
								        lineItem.PackageItem.ClientReferenceId,
								        LineTypeEnum.GLACCOUNT,
								        lineItem.VendorItemNumber,
								        lineItem.RememberDistribution,
								        invoice.Customer.Id.GetValueOrDefault()))
							.ToArray();

						_savedSelectionService.SaveSelectedDistributions(distributions);
						
						// The counter goes up only after the distributions are saved, so progress
						// is 1-based (the first of 3 invoices shows 1 of 3), and an invoice that
						// fails before this line does not advance it.
						currentIndex++;
						_renderer.PublishLoadingView(
							CommunicatingSystem.QuickBooks,
							Resources.ReceivingViewDisplayTextFormat,
							currentIndex,
							totalCount);

						// Success fields are taken from the persisted result rather than from the
						// incoming invoice.
						var result = _quickBooksInvoicePersister.PersistInvoice(invoice, _userSettings.MaxInvoiceAgeDays);
						// HasReceiptApplied is true when part of the total has been paid: a total
						// of 100 with 60 remaining gives true, and 100 with 100 remaining gives
						// false.
						results.Add(new ReceiveInvoiceResult
							{
								ReceiveStatus = ViewModels.ReceiveStatus.Success,
								Amount = result.TotalAmount,
								AssignedAccount =	result.ARAccount,
								CreatedDate = result.DocumentDate,
								CustomerName = result.Customer.DisplayName,
								CustomerJobName = result.CustomerJob.Name,
								DueDate = result.DueDate,
								InvoiceNumber = result.InvoiceNumber,
								InfoMessage = result.AlertMessage,
								HasReceiptApplied = result.TotalAmount != result.BalanceRemaining,
								Succeeded = true,
							});
					}
					catch (Exception ex)
					{
						_log.Error(
							string.Format(
								"Exception thrown syncing down invoice {0} with customer {1}: {2}",
								invoice.InvoiceNumber,
								invoice.Customer?.Name,
								ex));
						ex.LogException(invoice, TelemetrySyncDirection.Receive);
						// Error rows are built from the source invoice, with null-safe customer
						// access, because no persisted result exists; the account is an empty
						// GlAccount and the message is the exception's user-friendly text.
						results.Add(new ReceiveInvoiceResult
							{
								ReceiveStatus = ViewModels.ReceiveStatus.Error,
								Amount = invoice.TotalAmount,
								AssignedAccount = new GlAccount(),
								CreatedDate = invoice.DocumentDate,
								CustomerName = invoice.Customer?.DisplayName,
								DueDate = invoice.DueDate,
								InvoiceNumber = invoice.InvoiceNumber,
								InfoMessage = ex.GetUserFriendlyErrorMessage(),
								HasReceiptApplied = invoice.TotalAmount != invoice.BalanceRemaining,
								Succeeded = false,
							});
					}
				}
			
				return results;
			});
			
			// Results reach the handler only after the whole batch has run.
			var result = await _invoicesDownResultsHandler.HandleResultsAsync(commandResults.ToArray());
			return result;
		}
	}
}
