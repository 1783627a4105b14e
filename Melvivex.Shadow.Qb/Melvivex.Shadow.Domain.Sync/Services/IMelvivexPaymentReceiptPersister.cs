/*
 * Declares a single void operation that accepts one payment receipt.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexPaymentReceiptPersister
    {
        void PutPaymentReceipt(PaymentReceipt receipt);
    }
}
