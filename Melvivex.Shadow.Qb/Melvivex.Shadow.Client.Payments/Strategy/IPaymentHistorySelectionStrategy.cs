/*
 * Given the available payments, asynchronously returns a WorkflowResult holding the Payment array
 * chosen from them.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public interface IPaymentHistorySelectionStrategy
    {
        Task<WorkflowResult<Payment[]>> GetSelectedDocuments(Payment[] availableDocuments);
    }
}
