/*
 * Fetches Melvivex invoices for the chosen customers, sends counts of valid and invalid invoices
 * to telemetry, and shows a selection view whose result is returned. The active item list is read
 * once and passed to both the invoice fetch and the view model factory. The provider's download
 * event, subscribed in the constructor, keeps a progress view updated while invoices are fetched.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices.Domain;
using Melvivex.Shadow.Client.Invoices.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Invoices.Properties;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
	public class SelectInvoicesDownController
	{
		private readonly InvoicesDownSelectionViewModelFactory _viewModelFactory;
		private readonly InvoicesProvider _invoicesProvider;
		private readonly ILog _log;
		private readonly IWorkflowRenderer _renderer;
		private readonly IWorkflowManager _workflowManager;
		private readonly IMessenger _messenger;
		private readonly IItemService _itemService;

		public SelectInvoicesDownController(
			InvoicesDownSelectionViewModelFactory viewModelFactory,
			InvoicesProvider invoicesProvider,
			ILogManager logManager,
			IWorkflowRenderer renderer,
			IWorkflowManager workflowManager,
			IMessenger messenger,
			IItemService itemService)
		{
			invoicesProvider.RequireNotNull("invoicesProvider");
			logManager.RequireNotNull("logManager");

			_viewModelFactory = viewModelFactory;
			_invoicesProvider = invoicesProvider;
			_renderer = renderer;
			_workflowManager = workflowManager;
			_messenger = messenger;
			_itemService = itemService;
			_log = logManager.GetLogger(GetType());

			// Because the subscription is made once here rather than on each call, every download
			// this provider raises during GetMelvivexInvoices publishes a progress view.
			_invoicesProvider.InvoiceDownloaded += InvoicesProviderOnInvoiceDownloaded;
		}

		public async Task<WorkflowResult<InvoiceDownViewModel[]>> GetSelectedInvoicesAsync(Customer[] customers)
		{
			customers.RequireNotNull("customers");
			_log.Info(string.Format("GetSelectedInvoicesAsync customer count: {0}", customers.Count()));

			// An initial loading view appears before the workflow starts; the download handler
			// then publishes further loading views with per-invoice progress.
			_renderer.PublishLoadingView(CommunicatingSystem.Melvivex, Resources.LoadingMelvivexInvoices);
			var invoicesDownSelectionViewModel = await _workflowManager.RunAsync(() =>
				{
					var items = _itemService.GetAllActiveItems();
					var invoices = _invoicesProvider.GetMelvivexInvoices(customers, items);
					// Valid and Invalid add up to the number of fetched invoices, for example 5
					// valid and 2 invalid out of 7.
					_messenger.Send(new SingleValueTelemetryMessage(new
					{
						Valid = invoices.Count(x => x.IsValid),
						Invalid = invoices.Count(x => !x.IsValid)
					})
					{
						ContextId = TelemetryContextProvider.ContextId,
						Session = TelemetryContextProvider.TelemetrySession,
						Name = "InvoicesDownAvailable"
					});
					return _viewModelFactory.Make(invoices, items);
				});

			// Awaits the rendered view and returns what it yields, typed as a workflow result of
			// invoice view models.
			return await _renderer.PublishViewAsync(invoicesDownSelectionViewModel);
		}

		private void InvoicesProviderOnInvoiceDownloaded(object sender, InvoiceDownloadedEventArgs eventArgs)
		{
			// The ordinal and count fill the resource format string, for example 3 and 10 for the
			// third of ten invoices.
			_renderer.PublishLoadingView(
				CommunicatingSystem.Melvivex,
				string.Format(Resources.ReceivingViewDisplayTextFormat, eventArgs.InvoiceOrdinal, eventArgs.InvoiceCount));
		}
	}
}
