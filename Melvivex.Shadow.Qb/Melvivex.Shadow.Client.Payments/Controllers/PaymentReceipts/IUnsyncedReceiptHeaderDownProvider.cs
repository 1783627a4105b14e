/*
 * Synchronously returns PaymentReceiptHeader values, not full PaymentReceipt objects, for the
 * given customers, with no workflow wrapper around the result.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public interface IUnsyncedReceiptHeaderDownProvider
    {
        PaymentReceiptHeader[] GetUnsyncedPaymentReceiptHeadersFromMelvivex(Customer[] customers);
    }
}
