using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexPaymentProvider
    {
        /// <summary>
        /// Returns all sent Melvivex payments for the provided vendors and bank accounts within the provided maximum age.
        /// </summary>
        IEnumerable<Payment> GetSentPaymentsAfter(int maxAge, Vendor[] vendors, BankAccount[] bankAccounts);

        /// <summary>
        /// Returns all Melvivex payments for the provided vendors and bank accounts within the provided maximum age.
        /// </summary>
        IEnumerable<Payment> GetAllPaymentsAfter(int maxAge, Vendor[] vendors, BankAccount[] bankAccounts);
    }
}
