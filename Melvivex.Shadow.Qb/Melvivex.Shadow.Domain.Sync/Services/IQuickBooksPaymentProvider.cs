using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksPaymentProvider
    {
        /// <summary>
        /// Returns payments dated after the given time, limited to the given vendors and bank
        /// accounts.
        /// </summary>
        IEnumerable<Payment> GetPaymentsAfter(DateTime dateTime, Vendor[] vendors, BankAccount[] bankAccounts);

        /// <summary>
        /// Returns QB payments that align both with Melvivex's list of vendors and the bank accounts
        /// a given payment was paid to Melvivex with.
        /// </summary>
        Payment[] GetPaymentsToSync(int maxDaysInPast, Vendor[] melvivexVendors, BankAccount[] melvivexBankAccounts, BankAccount[] quickBooksBankAccounts);
        /// <summary>
        /// Already-printed payments are searched only within the given number of days back.
        /// </summary>
        Payment[] GetPaymentsAlreadyPrinted(Vendor[] melvivexVendors, int daysBackToSearch);
    }
}
