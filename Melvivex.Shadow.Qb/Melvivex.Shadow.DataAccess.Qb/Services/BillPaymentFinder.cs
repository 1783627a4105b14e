/*
 * Reads QuickBooks bill payments for vendors that carry a QuickBooks list ID and maps them into
 * sync Payment objects. Both public methods query through SelectChecks and match each result back
 * to a vendor by payee list ID. FindNewestToSync also requires a bank account known on both sides
 * and fills each remittance with its bill. FindPrintedCheckAndCreditCardPayments keeps printed
 * checks, adds credit card bill payments, and leaves bank account and bills unset.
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
    /// Finds the QuickBooks bill payments the payment workflows send to Melvivex.
    /// </summary>
    public class BillPaymentFinder
    {
        private readonly IBillPaymentCheckRepository _billPaymentCheckRepository;
        private readonly IBillPaymentCreditCardRepository _billPaymentCreditCardRepository;
        private readonly IBillRepository _billRepository;

        public BillPaymentFinder(IBillPaymentCheckRepository billPaymentCheckRepository, IBillPaymentCreditCardRepository billPaymentCreditCardRepository, IBillRepository billRepository)
        {
            _billPaymentCheckRepository = billPaymentCheckRepository;
            _billPaymentCreditCardRepository = billPaymentCreditCardRepository;
            _billRepository = billRepository;
        }

        /// <summary>
        /// Bill payment checks dated within the last maxDaysInPast days, paid to a Melvivex vendor
        /// from a Melvivex bank account that QuickBooks also holds. Each comes back with that
        /// vendor and bank account and one remittance line per bill it pays.
        /// </summary>
        public IEnumerable<Payment> FindNewestToSync(int maxDaysInPast, Vendor[] melvivexVendors, BankAccount[] melvivexBankAccounts, BankAccount[] quickBooksBankAccounts)
        {
            melvivexVendors.RequireNotNull("melvivexVendors");
            melvivexBankAccounts.RequireNotNull("melvivexBankAccounts");
            quickBooksBankAccounts.RequireNotNull("quickBooksBankAccounts");

            // Vendors without a ClientReferenceId are dropped here, so a check whose payee ListId
            // is null can never match one below.
            var vendors = LinkedVendors(melvivexVendors);
            // A Melvivex account qualifies only if its non-empty ClientReferenceId also appears
            // among the QuickBooks accounts. A linked account missing from QuickBooks is still
            // dropped.
            var bankAccounts = melvivexBankAccounts
                .Where(a => !string.IsNullOrEmpty(a.ClientReferenceId) && quickBooksBankAccounts.Any(q => q.ClientReferenceId == a.ClientReferenceId))
                .ToArray();

            var payments = new List<Payment>();
            foreach (var check in SelectChecks(vendors, maxDaysInPast))
            {
                // When several vendors or accounts share an ID, FirstOrDefault takes the first.
                var vendor = vendors.FirstOrDefault(v => v.ClientReferenceId == check.PayeeEntityRef?.ListId);
                var bankAccount = bankAccounts.FirstOrDefault(a => a.ClientReferenceId == check.BankAccountRef?.ListId);
                // Checks to an unlinked payee, or from a bank account outside the qualifying set,
                // are skipped rather than reported.
                if (vendor == null || bankAccount == null)
                {
                    continue;
                }

                var payment = Mapper.Map<Payment>(check);
                payment.Vendor = vendor;
                payment.BankAccount = bankAccount;
                // Runs after Vendor is set, because AttachBills copies payment.Vendor onto every
                // bill it maps.
                AttachBills(payment);
                payments.Add(payment);
            }

            return payments;
        }

        /// <summary>
        /// Bill payments to Melvivex vendors from the last daysBackToSearch days that were paid
        /// outside Melvivex: checks already printed and credit card payments.
        /// </summary>
        public Payment[] FindPrintedCheckAndCreditCardPayments(Vendor[] melvivexVendors, int daysBackToSearch)
        {
            melvivexVendors.RequireNotNull("melvivexVendors");

            var vendors = LinkedVendors(melvivexVendors);
            // Checks still marked to be printed are left out. This Where and Select run only when
            // ToArray below enumerates them.
            var printedChecks = SelectChecks(vendors, daysBackToSearch)
                .Where(c => !c.IsToBePrinted)
                .Select(c => WithVendor(Mapper.Map<Payment>(c), vendors, c.PayeeEntityRef?.ListId));
            var creditCardPayments = _billPaymentCreditCardRepository.Select(new BillPaymentCreditCardQueryCriteria
                {
                    TransactionDate = DateTime.Now.SubtractDays(daysBackToSearch),
                    VendorIds = vendors.Select(v => v.ClientReferenceId).ToArray()
                })
                .Select(c => WithVendor(Mapper.Map<Payment>(c), vendors, c.PayeeEntityRef?.ListId));

            // Payments whose payee matched no linked vendor are dropped here. Checks come first in
            // the result, then credit card payments.
            return printedChecks.Concat(creditCardPayments).Where(p => p.Vendor != null).ToArray();
        }

        /// <summary>
        /// Shared query for transactions dated from now minus daysInPast days, restricted to the
        /// given vendors' list IDs.
        /// </summary>
        private QueryResponse<Domain.Qb.XmlSchema.BillPaymentCheckRet> SelectChecks(Vendor[] vendors, int daysInPast)
        {
            return _billPaymentCheckRepository.Select(new BillPaymentCheckQueryCriteria
            {
                TransactionDate = DateTime.Now.SubtractDays(daysInPast),
                VendorIds = vendors.Select(v => v.ClientReferenceId).ToArray()
            });
        }

        private void AttachBills(Payment payment)
        {
            // A null remittance list is treated as empty, and an empty list ends the method
            // without querying bills.
            var remittances = payment.Remittances?.ToArray() ?? new Remittance[0];
            if (remittances.Length == 0)
            {
                return;
            }

            // One bill query covers every remittance, using each remittance's ClientReferenceId as
            // a bill transaction ID.
            var bills = _billRepository.Select(new BillQueryCriteria { TransactionIds = remittances.Select(r => r.ClientReferenceId).ToArray() });
            foreach (var remittance in remittances)
            {
                var billRet = bills.FirstOrDefault(b => b.TransactionId == remittance.ClientReferenceId);
                // A remittance whose bill the query did not return keeps its Bill unset.
                if (billRet == null)
                {
                    continue;
                }

                var bill = Mapper.Map<Bill>(billRet);
                bill.Vendor = payment.Vendor;
                // Adds back what this payment applied and discounted. For example, a mapped
                // balance of 0 with 90 applied and a 10 discount becomes 100.
                bill.BalanceDue += remittance.AppliedAmount + remittance.Discount;
                remittance.Bill = bill;
            }
        }

        private static Vendor[] LinkedVendors(Vendor[] melvivexVendors)
        {
            return melvivexVendors.Where(v => !string.IsNullOrEmpty(v.ClientReferenceId)).ToArray();
        }

        private static Payment WithVendor(Payment payment, Vendor[] vendors, string vendorListId)
        {
            payment.Vendor = vendors.FirstOrDefault(v => v.ClientReferenceId == vendorListId);
            return payment;
        }
    }
}
