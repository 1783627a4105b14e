/*
 * Validates a payment's invoice-type remittances against the QuickBooks bills they settle, then
 * maps them to applied-to entries for a bill payment. IdentifyRemittanceIssues checks that the
 * bill set matches the invoice count and shares one AP account. MapRemittanceToBills then pairs
 * each invoice remittance with its bill, rejects over-settlement and attaches a discount account
 * where a discount is taken. Problems surface as QuickBooksException or
 * RemittanceBillNotFoundException, and no partial result is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services.PaymentsIntoQuickBooks
{
    public class PaymentDownRemittanceHandler : IPaymentDownRemittanceHandler
    {
        readonly IDefaultDiscountAccountProvider _defaultDiscountAccountProvider;

        public PaymentDownRemittanceHandler(IDefaultDiscountAccountProvider defaultDiscountAccountProvider)
        {
            _defaultDiscountAccountProvider = defaultDiscountAccountProvider;
        }

        public void IdentifyRemittanceIssues(Payment payment, BillRet[] bills)
        {
            bills.RequireNotNull("bills");
            payment.RequireNotNull("payment");

            // Only counts are compared, not identities, and credit memos and other remittance
            // types are excluded. Two invoices against two unrelated bills would pass this check.
            if (bills.Length != payment.Remittances.Count(x => x.RemittanceType == RemittanceType.Invoice))
            {
                throw new QuickBooksException("All corresponding documents have not been added to QuickBooks.");
            }

            // An empty bill array gives zero distinct accounts, so it fails here even when the
            // count check passed with no invoices.
            if (bills.Select(x => x.APAccountRef.ListId).Distinct().Count() != 1)
            {
                throw new QuickBooksException("All corresponding documents for this payment must reference the same AP account.");
            }
        }

        public AppliedToTxnAdd[] MapRemittanceToBills(Payment payment, BillRet[] bills)
        {
            payment.RequireNotNull("payment");
            bills.RequireNotNull("bills");

            // QuickBooks requires us to set discount information when over-paying invoices.
            var discountAccount = new DiscountAccountRef();
            // The account is fetched once, and only when some remittance has a nonzero discount of
            // either sign. Items receive it below only for positive discounts.
            if (payment.Remittances.Any(x => Math.Abs(x.Discount) > 0))
            {
                discountAccount = _defaultDiscountAccountProvider.GetDefaultDiscountIncomeAccount();
            }

            var returnItems = new List<AppliedToTxnAdd>();
            foreach (var remittance in payment.Remittances.Where(x => x.RemittanceType == RemittanceType.Invoice))
            {
                // Bills are matched on transaction id, and a duplicate id makes SingleOrDefault
                // throw.
                var bill = bills.SingleOrDefault(x => x.TransactionId == remittance.Bill.ClientReferenceId);
                if (bill == null)
                {
                    throw new RemittanceBillNotFoundException(string.Format("Bill invoice number = {0}", remittance.Bill.InvoiceNumber));
                }

                var item = Mapper.Map<AppliedToTxnAdd>(remittance);
                // This is the bill's amount due plus the sum of its linked transaction amounts,
                // with zero added when there are none. For example, AmountDue 100 with linked
                // amounts 25 and 15 gives 140, so applying 150 throws below.
                var balanceWithPayments = bill.AmountDue + (bill.LinkedTxn == null || bill.LinkedTxn.Length == 0 ? 0M : bill.LinkedTxn.Sum(x => x.Amount));
                if (remittance.AppliedAmount > balanceWithPayments)
                {
                    throw new QuickBooksException(string.Format("This payment is trying to apply {0:C} to {1} in QuickBooks which has a {2:C} balance.{3}Bills cannot be over-settled in QuickBooks.",
                                                                remittance.AppliedAmount, remittance.InvoiceNumber, balanceWithPayments, Environment.NewLine));
                }

                if (remittance.Discount > 0)
                {
                    item.DiscountAccountRef = discountAccount;
                }

                returnItems.Add(item);
            }

            return returnItems.ToArray();
        }
    }
}
