/*
 * Synchronously returns the payments eligible as commands for the given bank accounts, as a
 * Payment array.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Providers
{
    public interface IEligiblePaymentCommandProvider
    {
        Payment[] GetEligiblePaymentCommands(BankAccount[] melvivexBankAccounts);
    }
}
