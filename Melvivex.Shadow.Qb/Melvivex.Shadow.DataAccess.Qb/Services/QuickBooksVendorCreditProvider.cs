/*
 * Reads vendor credits from QuickBooks through the vendor credit repository and maps them to Bill
 * objects. A credit can be found by invoice number for one vendor, by transaction ids, or by
 * credit date, the last keeping only credits not yet linked to any transaction. The two bulk
 * queries request line items and linked transactions, and set each credit's open amount to its
 * full credit amount before mapping.
 */
using System;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using IQuickBooksVendorCreditProvider = Melvivex.Shadow.Domain.Sync.Services.IQuickBooksVendorCreditProvider;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksVendorCreditProvider : IQuickBooksVendorCreditProvider
    {
        private readonly IVendorCreditRepository _vendorCreditRepository;

        public QuickBooksVendorCreditProvider(IVendorCreditRepository vendorCreditRepository)
        {
            _vendorCreditRepository = vendorCreditRepository;
        }

        public Bill GetVendorCredit(string vendorClientReferenceId, string invoiceNumber)
        {
            // The repository query filters only by invoice number; the vendor is matched in
            // memory, and the first match wins. The result is null when no credit for that vendor
            // has the number.
            var result = _vendorCreditRepository.Select(new VendorCreditQueryCriteria
            {
                InvoiceNumbers = new[] {invoiceNumber }
            }).FirstOrDefault(x => x.VendorRef.ListId == vendorClientReferenceId);

            return result != null ? Mapper.Map<Bill>(result) : null;
        }

        public Bill[] GetVendorCredits(string[] listIds)
        {
            var result = _vendorCreditRepository.Select(new VendorCreditQueryCriteria
            {
                TransactionIds = listIds,

                IncludeLineItems = true,
                IncludeTransactions = true
            });

            return result.Select(x =>
            {
                // Sets OpenAmount on the repository record itself before mapping, so the mapped
                // Bill reports the whole credit as open.
                x.OpenAmount = x.CreditAmount;
                return Mapper.Map<Bill>(x);
            }).ToArray();
        }

        public Bill[] GetUnappliedVendorCredits(int maxBillAgeToRetrieveDays)
        {
            // The start date is counted back from local time; with 30, credits dated from 30 days
            // before now are returned.
            var result = _vendorCreditRepository.Select(new VendorCreditQueryCriteria
            {
                FromCreditDate = DateTime.Now.SubtractDays(maxBillAgeToRetrieveDays),
                IncludeLineItems = true,
                IncludeTransactions = true
            });

            // A credit with a null or empty LinkedTxn counts as unapplied; one with any linked
            // transaction is dropped.
            return result.Where(x => x.LinkedTxn == null || !x.LinkedTxn.Any())
                .Select(x =>
                {
                    x.OpenAmount = x.CreditAmount;
                    return Mapper.Map<Bill>(x);
                }).ToArray();
        }
    }
}
