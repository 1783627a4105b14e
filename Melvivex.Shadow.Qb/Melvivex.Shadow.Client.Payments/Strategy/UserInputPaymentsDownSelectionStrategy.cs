/*
 * Lets the user pick which payments to keep: it loads the package's GL accounts and active credit
 * card accounts, builds a down-selection view model from them and the available payments,
 * publishes it through the workflow renderer, then unwraps the chosen rows back into Payment
 * objects.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Payments.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public class UserInputPaymentsDownSelectionStrategy : IPaymentsDownSelectionStrategy
    {
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IPaymentsViewModelFactory _viewModelFactory;
        private readonly IGlAccountProvider _glAccountProvider;

        public UserInputPaymentsDownSelectionStrategy(IWorkflowRenderer workflowRenderer, IPaymentsViewModelFactory viewModelFactory, IGlAccountProvider glAccountProvider)
        {
            _workflowRenderer = workflowRenderer;
            _viewModelFactory = viewModelFactory;
            _glAccountProvider = glAccountProvider;
        }

        public async Task<WorkflowResult<Payment[]>> GetSelectedDocuments(Payment[] availableDocuments)
        {
            var glAccounts = _glAccountProvider.GetPackageGlAccounts();
            var creditCardAccounts = _glAccountProvider.GetActivePackageCreditCardAccounts();

            // ToArray gives the factory a new array, so the caller's array is not the one held by
            // the view model.
            var viewModel = _viewModelFactory.PaymentsDownSelection(availableDocuments.ToArray(), glAccounts, creditCardAccounts);
            var result = await _workflowRenderer.PublishViewAsync(viewModel);

            // The status is carried over as is, and each selected row is reduced to its Payment.
            return new WorkflowResult<Payment[]>(result.Status, result.Result.Select(x => x.Payment).ToArray());
        }
    }
}
