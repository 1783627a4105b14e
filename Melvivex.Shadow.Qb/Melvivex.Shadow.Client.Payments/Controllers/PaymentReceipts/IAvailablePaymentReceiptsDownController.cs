/*
 * Synchronously maps a Customer array to an array of PaymentReceipt values, without a workflow
 * wrapper around the result.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public interface IAvailablePaymentReceiptsDownController
    {
        PaymentReceipt[] GetAvailablePaymentReceipts(Customer[] customers);
    }
}
