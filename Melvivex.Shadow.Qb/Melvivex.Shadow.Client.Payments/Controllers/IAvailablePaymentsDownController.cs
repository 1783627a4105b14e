/*
 * Synchronously maps vendor and bank account arrays to a Payment array, with no workflow wrapper
 * around the result.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    public interface IAvailablePaymentsDownController
    {
        Payment[] GetAvailablePayments(Vendor[] vendors, BankAccount[] bankAccounts);
    }
}
