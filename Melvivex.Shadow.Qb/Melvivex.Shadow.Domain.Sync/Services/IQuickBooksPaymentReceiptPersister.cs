/*
 * Declares a single void operation that persists one payment receipt.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksPaymentReceiptPersister
    {
        void PersistPaymentReceipt(PaymentReceipt paymentReceipt);
    }
}
