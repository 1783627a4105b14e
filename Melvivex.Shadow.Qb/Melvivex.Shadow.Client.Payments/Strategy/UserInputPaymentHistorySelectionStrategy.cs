/*
 * Lets the user pick from a set of payments: the factory builds a payment history view model over
 * the available payments, and the renderer shows it and returns the picked payments wrapped in a
 * workflow result.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Payments.ViewModels.PaymentHistory;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public class UserInputPaymentHistorySelectionStrategy : IPaymentHistorySelectionStrategy
    {
        private readonly IPaymentHistoryViewModelFactory _paymentHistoryViewModelFactory;
        private readonly IWorkflowRenderer _renderer;

        public UserInputPaymentHistorySelectionStrategy(
            IPaymentHistoryViewModelFactory paymentHistoryViewModelFactory,
            IWorkflowRenderer renderer)
        {
            _paymentHistoryViewModelFactory = paymentHistoryViewModelFactory;
            _renderer = renderer;
        }

        public async Task<WorkflowResult<Payment[]>> GetSelectedDocuments(Payment[] availableDocuments)
        {
            var viewModel = _paymentHistoryViewModelFactory.MakePaymentHistoriesUpViewModel(availableDocuments);
            // The selection comes from the view itself, and the renderer's result is handed back
            // to the caller unchanged.
            return await _renderer.PublishViewAsync<Payment[]>(viewModel);
        }
    }
}
