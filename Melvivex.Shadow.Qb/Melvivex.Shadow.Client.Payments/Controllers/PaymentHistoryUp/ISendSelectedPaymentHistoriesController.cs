/*
 * Takes the selected payment histories as a Payment array and asynchronously reports a single
 * WorkflowStatus for the whole batch, not one per payment.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentHistoryUp
{
    public interface ISendSelectedPaymentHistoriesController
    {
        Task<WorkflowStatus> SendSelectedPaymentHistoriesAsync(Payment[] selectedPayments);
    }
}
