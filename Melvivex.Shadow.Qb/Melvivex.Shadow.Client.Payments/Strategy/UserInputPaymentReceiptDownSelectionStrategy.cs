/*
 * Lets the user pick which payment receipts to keep: it builds a down-selection view model from
 * the available receipts, publishes it through the workflow renderer and hands back the renderer's
 * result unchanged.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public class UserInputPaymentReceiptDownSelectionStrategy : IPaymentReceiptDownSelectionStrategy
    {
        private readonly IWorkflowRenderer _renderer;
        private readonly IPaymentReceiptsViewModelFactory _viewModelFactory;

        public UserInputPaymentReceiptDownSelectionStrategy(IWorkflowRenderer renderer, IPaymentReceiptsViewModelFactory viewModelFactory)
        {
            _renderer = renderer;
            _viewModelFactory = viewModelFactory;
        }

        public async Task<WorkflowResult<PaymentReceipt[]>> GetSelectedDocuments(PaymentReceipt[] availableDocuments)
        {
            var viewModel = _viewModelFactory.PaymentReceiptsDownSelection(availableDocuments);

            // The explicit PaymentReceipt[] type argument makes the renderer's status and
            // selection come back already typed as receipts, so no mapping step is needed before
            // returning.
            var result = await _renderer.PublishViewAsync<PaymentReceipt[]>(viewModel);

            return result;
        }
    }
}
