using System;
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Payments.Authorizer;
using Melvivex.Shadow.Client.Payments.Strategy;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    /// <summary>
    /// This controller defines the flow of Integration presenters required to carry out the workflow
    /// that allows payment receipts to be pushed up to Melvivex.  It:
    /// 
    ///  1. [IPaymentReceiptUpAuthorizer] authorizes the workflow
    ///  2. [GetSelectedPaymentReceiptsUpController]  select payment receipts to upload
    ///  3. [IPaymentReceiptsUpPairCustomersController] link the customers of the selected payment receipts
    ///  4. [IPushPaymentReceiptUpController] upload selected payment receipts to Melvivex
    ///  5. [IPaymentReceiptsUpResultsPresentationStrategy] show results of uploaded payment receipts
    /// </summary>
    public class PaymentReceiptUpController : IWorkflowController
    {
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly IPaymentReceiptsUpPairCustomersController _pairCustomersController;
        private readonly GetSelectedPaymentReceiptsUpController _selectPaymentReceiptsUpController;
        private readonly IPushPaymentReceiptUpController _pushPaymentReceiptUpController;
        private readonly IPaymentReceiptUpAuthorizer _authorizer;
        private readonly IPaymentReceiptsUpResultsPresentationStrategy _resultsPresentationStrategy;
        private readonly log4net.ILog _log;

        public PaymentReceiptUpController(
            IWorkflowRenderer workflowRenderer,
            ILogManager logManager,
            IWorkflowManager workflowManager,
            IPaymentReceiptsUpPairCustomersController pairCustomersController,
            GetSelectedPaymentReceiptsUpController selectPaymentReceiptsUpController,
            IPushPaymentReceiptUpController pushPaymentReceiptUpController,
            IPaymentReceiptUpAuthorizer authorizer,
            IPaymentReceiptsUpResultsPresentationStrategy resultsPresentationStrategy
        )
        {
            _workflowRenderer = workflowRenderer;
            _workflowManager = workflowManager;
            _pairCustomersController = pairCustomersController;
            _selectPaymentReceiptsUpController = selectPaymentReceiptsUpController;
            _pushPaymentReceiptUpController = pushPaymentReceiptUpController;
            _authorizer = authorizer;
            _resultsPresentationStrategy = resultsPresentationStrategy;
            logManager.RequireNotNull("logManager");
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> RunAsync()
        {
            _log.Info("RunAsync()");

            #region render workflow
            _workflowRenderer.HeaderTitle = Resources.WorkflowHeader;

            _workflowRenderer.Initialize();

            PaymentReceipt[] selectedPaymentReceipts = new PaymentReceipt[] { };
                
            // Repeats authorize-then-select until a usable selection is made. An authorization
            // failure, an empty selection or a failed selection returns early.
            while (true)
            {
                _workflowRenderer.PublishLoadingView(CommunicatingSystem.QuickBooks, "Getting Payment Receipts from QuickBooks...");

                var authorizationStatus = await _authorizer.AuthorizeAsync();
                if (authorizationStatus != WorkflowStatus.AuthorizationSucceeded)
                {
                    return authorizationStatus;
                }

                _log.Info("Getting selection.");
                var selection = await _selectPaymentReceiptsUpController.GetSelectedPaymentReceiptsAsync();

                // A Backup status restarts the loop, so the loading view is published and
                // authorization runs again before the selection is shown a second time.
                if (selection.Status == WorkflowStatus.Backup)
                    continue;

                // An empty selection ends the whole workflow with
                // PaymentReceiptsDontHaveLinkedInvoices. It is checked before the success status,
                // so it wins even when the selection otherwise succeeded.
                if (selection?.Result.Length == 0)
                    return WorkflowStatus.PaymentReceiptsDontHaveLinkedInvoices;

                // Any other non-success status ends the workflow with that status. Only
                // SelectionSucceeded with at least one receipt continues past the loop.
                if (selection.Status != WorkflowStatus.SelectionSucceeded)
                    return selection.Status;

                selectedPaymentReceipts = selection.Result;
                break;
            }

                _log.Info("Linking customers");

                // Keyed by ClientReferenceId, so receipts sharing a customer add it only once, and
                // the last receipt's Customer instance wins. For example, three receipts for two
                // customers give two entries.
                var customers = new System.Collections.Generic.Dictionary<string, Customer>();

                // Receipts with no customer, or with a customer lacking ClientReferenceId, are
                // skipped here and never reach pairing. They are still pushed with the rest.
                await _workflowManager.RunAsync(
                    () =>
                        selectedPaymentReceipts
                            .Where(x => x.Customer?.ClientReferenceId != null)
                            .ForEach(x => customers[x.Customer.ClientReferenceId] = x.Customer)
                );

                // Pairing runs before the push so that the customers of the uploaded receipts are
                // already linked. A cancelled or failed pairing ends the workflow with its status.
                var pairStatus = await _pairCustomersController.PairCustomersAsync(customers.Values.ToArray());
                if (pairStatus != WorkflowStatus.Success)
                    return pairStatus;
            #endregion render workflow

            _log.Info("Pushing up payment receipts to Melvivex.");
            await _pushPaymentReceiptUpController.PushPaymentReceiptsAsync(selectedPaymentReceipts);

            _log.Info("Showing results");
            // Results are shown for the full selected set, not just the receipts the push reported
            // on.
            await _resultsPresentationStrategy.PresentResultsAsync(selectedPaymentReceipts);
                
            return WorkflowStatus.RunSucceeded;
        }
    }
}
