/*
 * Declares a parameterless synchronous source of a PaymentReceipt array, with no workflow wrapper
 * around it.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Providers
{
    public interface IUnsentPaymentReceiptUpProvider
    {
        PaymentReceipt[] GetAvailablePaymentReceipts();
    }
}
