/*
 * Finds QuickBooks payments that were already printed for linked vendors holding Melvivex bills,
 * ties each payment's remittances to those bills, and returns only the payments that end up tied
 * to at least one bill. GetEligiblePackagePaymentHistories drives the flow: it loads the bills
 * once, stops early when nothing is owed, then calls FindPaymentsByVendor,
 * AssignBillIdsToRemittance and IsolatePaymentsThatPayMelvivexBills in that order. The assignment
 * step changes the payments in place, and the final filter keeps payments by the bill ids that
 * step writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Client.Payments.Providers;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using log4net;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentHistoryUp
{
    public class PackageEligiblePaymentHistoryProvider : IPackageEligiblePaymentHistoryProvider
    {
        private readonly IMelvivexBillProvider _melvivexBillProvider;
        private readonly IQuickBooksPaymentProvider _quickBooksPaymentProvider;
        private readonly ILog _log;

        public PackageEligiblePaymentHistoryProvider(
            ILogManager logManager,
            IMelvivexBillProvider melvivexBillProvider,
            IQuickBooksPaymentProvider quickBooksPaymentProvider)
        {
            logManager.RequireNotNull("logManager");
            melvivexBillProvider.RequireNotNull("melvivexBillProvider");
            quickBooksPaymentProvider.RequireNotNull("quickBooksPaymentProvider");

            _log = logManager.GetLogger(GetType());
            _melvivexBillProvider = melvivexBillProvider;
            _quickBooksPaymentProvider = quickBooksPaymentProvider;
        }

        public Payment[] GetEligiblePackagePaymentHistories(Vendor[] linkedVendors)
        {
            _log.Info(Resources.BeginGettingEligiblePackagePaymentHistoriesLogMessage);

            // ToArray loads the bills once, so every later Any, All and lookup reuses the same
            // snapshot.
            var melvivexBills = _melvivexBillProvider.GetBills().ToArray();

            // When there are no bills, or every balance is exactly zero, the QuickBooks query is
            // skipped. If even one bill has a balance, all bills move on, including those with a
            // zero balance.
            if (!melvivexBills.Any() || melvivexBills.All(x => x.BalanceDue == decimal.Zero))
            {
                return new Payment[0];
            }

            var packagePayments = FindPaymentsByVendor(linkedVendors, melvivexBills);

            // This step must come before the filter, or matched remittances would not yet carry
            // the bill ids the filter looks for.
            AssignBillIdsToRemittance(packagePayments, melvivexBills);

            return IsolatePaymentsThatPayMelvivexBills(packagePayments);
        }

        private List<Payment> FindPaymentsByVendor(Vendor[] linkedVendors, Bill[] melvivexBills)
        {
            // Bills with a null vendor are skipped here, and the filter on the next statement
            // skips them as well.
            var vendorsWithBills = linkedVendors.Where(x => melvivexBills.Any(b => b.Vendor?.Id == x.Id)).ToArray();

            var billsWithVendors = melvivexBills
                .Where(x => x.Vendor != null && vendorsWithBills.Select(v => v.Id).Contains(x.Vendor.Id)).ToArray();

            if (!billsWithVendors.Any())
            {
                return new List<Payment>();
            }

 	        // The empty check above guarantees Min gets at least one date. Min would throw on an
 	        // empty array.
 	        var oldestBillDate = billsWithVendors.Select(x => x.DocumentDate).ToArray().Min();
            // This is the look-back window in whole days. Using .Date drops the time of day, so an
            // oldest bill dated 15 days before today gives 15.
            var queryTerms = (DateTime.Now.Date - oldestBillDate.Date).Days;

            var foundPayments = _quickBooksPaymentProvider.GetPaymentsAlreadyPrinted(vendorsWithBills, queryTerms);

            return foundPayments.ToList();
        }

        public Payment[] IsolatePaymentsThatPayMelvivexBills(List<Payment> packagePayments)
        {
            packagePayments.RequireNotNull("packagePayments");

            _log.Info($"IsolatePaymentsThatPayMelvivexBills : {packagePayments.Count}");

            // A payment is kept if any one of its remittances has a non-null bill with a non-empty
            // id. Payments whose remittances all fail to match are dropped.
            return packagePayments.Where(p => p.Remittances.Any(r => r.Bill != null && r.Bill.Id != Guid.Empty)).ToArray();
        }

        private static void AssignBillIdsToRemittance(List<Payment> packagePayments, Bill[] melvivexBills)
        {
            packagePayments.RequireNotNull("packagePayments");
            melvivexBills.RequireNotNull("melvivexBills");

            foreach (var payment in packagePayments)
            {
                foreach (var remittance in payment.Remittances)
                {
                    // A match needs the same vendor id and an exactly equal invoice number. If
                    // several bills share both, the first in provider order wins, and bills
                    // without a vendor never match.
                    var relatedBill = melvivexBills.FirstOrDefault(x => x.Vendor?.Id == payment.Vendor.Id && x.InvoiceNumber == remittance.InvoiceNumber);

                    if (relatedBill != null)
                    {
                        // This writes into the remittance's existing Bill object rather than
                        // replacing it. The copied BalanceDue carries the Melvivex balance onto
                        // the payment.
                        remittance.Bill.Id = relatedBill.Id;
                        remittance.Bill.BalanceDue = relatedBill.BalanceDue;
                    }
                }
            }
        }
    }
}
