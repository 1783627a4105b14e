/*
 * Declares a parameterless asynchronous source of a Payment array wrapped in a WorkflowResult,
 * whose array shape fits SendSelectedPaymentHistoriesAsync.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentHistoryUp
{
    public interface ISelectPaymentHistoriesController
    {
        Task<WorkflowResult<Payment[]>> GetSelectedPaymentHistoriesAsync();
    }
}
