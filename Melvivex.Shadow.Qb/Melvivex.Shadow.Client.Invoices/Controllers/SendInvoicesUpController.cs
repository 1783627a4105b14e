/*
 * Runs the workflow that sends user-selected invoices up to Melvivex and shows the outcome.
 * RunAsync loops through authorization and invoice selection, then links customers that exist only
 * in Melvivex, reconciles customer emails, loads line items and hands the invoices to the send
 * controller. The same invoice array passes through each step, and customer linking replaces the
 * Customer on its elements in place before emails and details are handled. Local and remote steps
 * run through the workflow manager and are timestamped after each call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices.Authorizers;
using Melvivex.Shadow.Client.Invoices.Domain;
using Melvivex.Shadow.Client.Invoices.ViewModels;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Invoice = Melvivex.Shadow.Domain.Sync.Invoice;

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    public class SendInvoicesUpController : IWorkflowController
    {
        private readonly InvoiceDetailsController _invoiceDetailsController;
        private readonly ISendInvoicesController _sendInvoicesController;
        private readonly InvoicesUpPairedCustomersController _invoicesUpPairedCustomersController;
        private readonly CustomerEmailController _customerEmailController;
        private readonly ISelectInvoicesUpController _selectInvoicesUpController;
        private readonly IResultExporter _resultExporter;
        private readonly IInvoicesUpAuthorizer _authorizer;
        private readonly IWorkflowRenderer _renderer;
        private readonly ILogManager _logManager;
        private readonly ILog _log;
        private readonly IWorkflowManager _workflowManager;

        /// <summary>
        /// Only renderer and logManager are checked for null; the other dependencies are stored as
        /// given. The logger is named after the runtime type.
        /// </summary>
        public SendInvoicesUpController(InvoiceDetailsController invoiceDetailsController, ISendInvoicesController sendInvoicesController, InvoicesUpPairedCustomersController invoicesUpPairedCustomersController, CustomerEmailController customerEmailController, IWorkflowRenderer renderer, ILogManager logManager, IWorkflowManager workflowManager, ISelectInvoicesUpController selectInvoicesUpController, IResultExporter resultExporter, IInvoicesUpAuthorizer authorizer)
        {
            renderer.RequireNotNull("renderer");
            logManager.RequireNotNull("logManager");

            _invoiceDetailsController = invoiceDetailsController;
            _sendInvoicesController = sendInvoicesController;
            _invoicesUpPairedCustomersController = invoicesUpPairedCustomersController;
            _customerEmailController = customerEmailController;
            _renderer = renderer;
            _logManager = logManager;
            _workflowManager = workflowManager;
            _selectInvoicesUpController = selectInvoicesUpController;
            _resultExporter = resultExporter;
            _authorizer = authorizer;
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// The loop repeats only when invoice selection reports Failed; every other path returns a
        /// status, and authorization is asked again on each pass.
        /// </summary>
        public async Task<WorkflowStatus> RunAsync()
        {
            _log.Info("SendInvoicesUpAsync");
            _renderer.HeaderTitle = Invoices.Properties.Resources.WorkflowHeader;
            _renderer.Initialize();

            while (true)
            {
                var authorizeSucceded = await _authorizer.AuthorizeAsync();

                if (authorizeSucceded != WorkflowStatus.Succeeded)
                {
                    return authorizeSucceded;
                }

                var selectedInvoicesResult = await _selectInvoicesUpController.GetSelectedInvoicesAsync();

                // A Failed selection goes back to authorization rather than ending the workflow.
                if (selectedInvoicesResult.Status == WorkflowStatus.Failed)
                {
                    continue;
                }

                if (selectedInvoicesResult.Status != WorkflowStatus.Succeeded)
                {
                    return selectedInvoicesResult.Status;
                }

                // An empty selection ends the run as Succeeded without sending anything.
                if (!selectedInvoicesResult.Result.Any())
                {
                    return WorkflowStatus.Succeeded;
                }

                var selectedInvoices = selectedInvoicesResult.Result;

                var customersResult = await LinkMelvivexCustomersAsync(selectedInvoices);

                // Only Cancelled ends the run here; any other status from linking falls through to
                // email reconciliation with the invoices as they stand.
                if (customersResult == WorkflowStatus.Cancelled)
                {
                    _log.Info("Customer linking cancelled");
                    return WorkflowStatus.Cancelled;
                }

                var sendInvoicesStatus = await _customerEmailController.ReconcileEmailsAsync(selectedInvoices);

                if (sendInvoicesStatus != WorkflowStatus.Succeeded)
                {
                    _log.InfoFormat("Reconcile emails returned status {0}.", sendInvoicesStatus);
                    return sendInvoicesStatus;
                }

                // The loading view is published before line items are fetched, and the timestamp
                // after it is recorded as remote work.
                _renderer.PublishLoadingView(CommunicatingSystem.Melvivex, "Retrieving line items...");

                await _workflowManager.RunAsync(() => _invoiceDetailsController.AddInvoiceDetails(selectedInvoices));
                _workflowManager.Timestamp("SendInvoicesUpControllerRunAsyncAddInvoiceDetails", WorkTypeEnum.Remote, string.Empty);

                var result = await SendInvoicesAsync(selectedInvoices);

                // The run's final status is the status returned by the results view, not whether
                // each invoice was sent.
                return result.Status;
            }
        }

        /// <summary>
        /// Returns the results view status wrapped with an empty payload.
        /// </summary>
        private async Task<WorkflowResult<EmptyWorkflowResult>> SendInvoicesAsync(Invoice[] invoices)
        {
            _log.Info(string.Format("SendInvoicesAsync: {0}", invoices.Count()));

            SendInvoiceResult[] results;

            // Sending runs inside a cancellation-disabled context; the context is disposed right
            // after the send, so export and the results view run outside it.
            using (_workflowManager.GetCancellationDisabledContext())
            {
                results = await _sendInvoicesController.SendInvoicesAsync(invoices, true);
            }

            // Each SendInvoiceResult is passed to the exporter together with its Succeeded flag as
            // the selector.
            await _resultExporter.ExportAsync(results, "InvoicesToMelvivex", x => x.Succeeded);
            var result = await _renderer.PublishViewAsync(new InvoicesUpResultsViewModel(results, _workflowManager, _logManager));
            return new WorkflowResult<EmptyWorkflowResult>(result.Status, new EmptyWorkflowResult());
        }

        /// <summary>
        /// Returns Succeeded when no invoice needs linking or after links are applied, and the
        /// pairing controller's status when that is not Succeeded.
        /// </summary>
        private async Task<WorkflowStatus> LinkMelvivexCustomersAsync(Invoice[] invoices)
        {
            _log.Info(string.Format("LinkMelvivexCustomersAsync: {0}", invoices.Count()));
            _renderer.PublishLoadingView(CommunicatingSystem.Quickbooks, "Checking for unlinked customers");

            // Collects customers whose LinkStatus is MelvivexOnly, keeping one per
            // ClientReferenceId; three invoices for customer reference A yield a single entry.
            var unlinkedCustomers = await _workflowManager.RunAsync(() => invoices
                .Where(i => i.Customer.LinkStatus == LinkStatus.MelvivexOnly)
                .Select(i => i.Customer)
                .Distinct(new GenericComparer<Customer>(c => c.ClientReferenceId))
                .ToArray());

            _workflowManager.Timestamp("SendInvoicesUpControllerLinkMelvivexCustomersAsyncFindUnlinkedCustomers", WorkTypeEnum.Local, string.Empty);

            // With nothing unlinked, no pairing view is shown.
            if (!unlinkedCustomers.Any())
            {
                return WorkflowStatus.Succeeded;
            }

            var customers = await _invoicesUpPairedCustomersController.GetPairedCustomersAsync(unlinkedCustomers);

            if (customers.Status != WorkflowStatus.Succeeded)
            {
                return customers.Status;
            }

            _renderer.PublishLoadingView(CommunicatingSystem.Quickbooks, "Updating customer links");
            // Every invoice, not only those with unlinked customers, gets the paired customer with
            // the same ClientReferenceId; invoices without a match keep their current customer.
            // SingleOrDefault throws if the paired result holds two customers with one
            // ClientReferenceId.
            await _workflowManager.RunAsync(() =>
            {
                foreach (var invoice in invoices)
                {
                    var clientReferenceId = invoice.Customer.ClientReferenceId;
                    var c = customers.Result.SingleOrDefault(v => v.ClientReferenceId == clientReferenceId);

                    if (c != null)
                    {
                        invoice.Customer = c;
                    }
                }
            });

            // Recorded as local work, like the search for unlinked customers.
            _workflowManager.Timestamp("SendInvoicesUpControllerLinkMelvivexCustomersAsyncSetCustomerLinks", WorkTypeEnum.Local, string.Empty);

            return WorkflowStatus.Succeeded;
        }
    }
}
