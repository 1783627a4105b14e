/*
 * Declares persisting a check payment together with its vendor and bank account.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface ICheckPaymentPersister
    {
        void PersistPayment(Payment payment, Vendor vendor, BankAccount bankAccount);
    }
}
