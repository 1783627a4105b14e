/*
 * Declares two void operations on a payment: persisting it and marking it sent.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksPaymentPersister
    {
        void PersistPayment(Payment payment);
        void MarkPaymentSent(Payment payment);
    }
}
