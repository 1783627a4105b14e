/*
 * Declares one operation that persists a bill payment made by credit card.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IBillCreditCardPaymentPersister
    {
        void PersistPayment(Payment payment);
    }
}
