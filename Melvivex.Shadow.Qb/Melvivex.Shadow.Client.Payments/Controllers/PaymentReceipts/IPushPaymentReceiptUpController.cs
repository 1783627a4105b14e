/*
 * Pushes a PaymentReceipt array asynchronously and returns a bare Task, so a failure can surface
 * only as an exception from the awaited task.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public interface IPushPaymentReceiptUpController
    {
        Task PushPaymentReceiptsAsync(PaymentReceipt[] paymentReceipts);
    }
}
