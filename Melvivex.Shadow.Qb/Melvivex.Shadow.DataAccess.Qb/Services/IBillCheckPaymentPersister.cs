/*
 * Declares one operation that persists a bill payment made by check.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IBillCheckPaymentPersister
    {
        void PersistPayment(Payment payment);
    }
}
