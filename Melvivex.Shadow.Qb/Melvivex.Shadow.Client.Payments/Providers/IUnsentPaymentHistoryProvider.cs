/*
 * Declares a parameterless asynchronous source of unsent payment histories, returned as a Payment
 * array wrapped in a WorkflowResult.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Providers
{
    public interface IUnsentPaymentHistoryProvider
    {
        Task<WorkflowResult<Payment[]>> GetUnsentPaymentHistoriesAsync();
    }
}
