/*
 * Reads QuickBooks checks written to linked vendors within a day window and turns each into a sync
 * Payment carrying its matched vendor and bank account. It follows the same matching steps as
 * BillPaymentFinder.FindNewestToSync, but it reads the check's AccountRef instead of a bank
 * account reference and attaches no bills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    /// <summary>
    /// Finds the QuickBooks checks the payment workflows send to Melvivex.
    /// </summary>
    public class CheckPaymentFinder
    {
        private readonly ICheckRepository _checkRepository;

        public CheckPaymentFinder(ICheckRepository checkRepository)
        {
            _checkRepository = checkRepository;
        }

        /// <summary>
        /// Checks dated within the last maxDaysInPast days, paid to a Melvivex vendor from a
        /// Melvivex bank account that QuickBooks also holds. Each comes back with that vendor and
        /// bank account.
        /// </summary>
        public IEnumerable<Payment> FindNewestToSync(int maxDaysInPast, Vendor[] melvivexVendors, BankAccount[] melvivexBankAccounts, BankAccount[] quickBooksBankAccounts)
        {
            melvivexVendors.RequireNotNull("melvivexVendors");
            melvivexBankAccounts.RequireNotNull("melvivexBankAccounts");
            quickBooksBankAccounts.RequireNotNull("quickBooksBankAccounts");

            // Only vendors with a ClientReferenceId can match, so a null payee ListId never finds
            // a vendor.
            var vendors = melvivexVendors.Where(v => !string.IsNullOrEmpty(v.ClientReferenceId)).ToArray();
            // Keeps Melvivex accounts whose non-empty ClientReferenceId is also present among the
            // QuickBooks accounts.
            var bankAccounts = melvivexBankAccounts
                .Where(a => !string.IsNullOrEmpty(a.ClientReferenceId) && quickBooksBankAccounts.Any(q => q.ClientReferenceId == a.ClientReferenceId))
                .ToArray();

            // The query is limited to checks dated from now minus maxDaysInPast days and paid to
            // the linked vendors' IDs.
            var checks = _checkRepository.Select(new CheckPaymentCheckQueryCriteria
            {
                TransactionDate = DateTime.Now.SubtractDays(maxDaysInPast),
                VendorIds = vendors.Select(v => v.ClientReferenceId).ToArray()
            });

            var payments = new List<Payment>();
            foreach (var check in checks)
            {
                var vendor = vendors.FirstOrDefault(v => v.ClientReferenceId == check.PayeeEntityRef?.ListId);
                var bankAccount = bankAccounts.FirstOrDefault(a => a.ClientReferenceId == check.AccountRef?.ListId);
                // Checks that miss either match are skipped. With duplicate IDs, the first vendor
                // or account wins.
                if (vendor == null || bankAccount == null)
                {
                    continue;
                }

                var payment = Mapper.Map<Payment>(check);
                payment.Vendor = vendor;
                payment.BankAccount = bankAccount;
                payments.Add(payment);
            }

            return payments;
        }
    }
}
