/*
 * Given customers, asynchronously returns a PaymentReceipt array wrapped in a WorkflowResult. It
 * takes the same Customer array input as GetAvailablePaymentReceipts.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public interface ISelectPaymentReceiptsDownController
    {
        Task<WorkflowResult<PaymentReceipt[]>> GetSelectedPaymentReceiptsAsync(Customer[] customers);
    }
}
