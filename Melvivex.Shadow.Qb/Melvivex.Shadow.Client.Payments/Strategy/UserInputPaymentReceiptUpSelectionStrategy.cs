/*
 * Lets a user choose among payment receipts through an interactive view. The view model is built
 * from the offered receipts inside the workflow manager, then handed to the workflow renderer,
 * whose result becomes the selection.
 */
namespace Melvivex.Shadow.Client.Payments.Strategy
{
    using System;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Melvivex.Shadow.Client.Common.Strategy;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts;
    using Melvivex.Shadow.Domain.Sync;

    public class UserInputPaymentReceiptUpSelectionStrategy : IPaymentReceiptUpSelectionStrategy
    {
        private readonly IPaymentReceiptsViewModelFactory _viewModelFactory;

        private readonly IWorkflowRenderer _workflowRenderer;

        private readonly IWorkflowManager _workflowManager;

        public UserInputPaymentReceiptUpSelectionStrategy(
            IPaymentReceiptsViewModelFactory viewModelFactory,
            IWorkflowRenderer workflowRenderer,
            IWorkflowManager workflowManager)
        {
            this._viewModelFactory = viewModelFactory;
            this._workflowRenderer = workflowRenderer;
            this._workflowManager = workflowManager;
        }

        public async Task<WorkflowResult<PaymentReceipt[]>> GetSelectedDocuments(PaymentReceipt[] availableDocuments)
        {
            // Builds the selection view model through the workflow manager rather than calling the
            // factory directly, and waits for it, because the renderer needs the finished view
            // model.
            var paymentsSelectionViewModel = await this._workflowManager.RunAsync(() => this._viewModelFactory.PaymentReceiptsUpSelection(availableDocuments));
            // The returned selection and its workflow outcome come entirely from the rendered
            // view; the receipts passed in are not returned here.
            return await this._workflowRenderer.PublishViewAsync(paymentsSelectionViewModel);
        }
    }
}
