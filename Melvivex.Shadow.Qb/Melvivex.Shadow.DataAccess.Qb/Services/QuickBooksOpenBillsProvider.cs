/*
 * Retrieves QuickBooks bills and returns them as domain Bill objects. Open-bill retrieval combines
 * bills inside an age window with unapplied vendor credits from a separate provider. Lookup by
 * transaction ids fetches specific bills. Both paths map with AutoMapper and then replace each
 * bill's Vendor with a vendor record queried by its ClientReferenceId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksOpenBillsProvider : IQuickBooksOpenBillsProvider
    {
        private readonly IBillRepository _billRepository;
        private readonly IVendorRepository _vendorRepository;
        private readonly IQuickBooksVendorCreditProvider _quickBooksVendorCreditProvider;

        public QuickBooksOpenBillsProvider(IBillRepository billRepository, IVendorRepository vendorRepository, IQuickBooksVendorCreditProvider quickBooksVendorCreditProvider)
        {
            _billRepository = billRepository;
            _vendorRepository = vendorRepository;
            _quickBooksVendorCreditProvider = quickBooksVendorCreditProvider;
        }

        /// <summary>
        /// Vendor credits are appended after the mapped bills and go through the same vendor lookup
        /// and filter.
        /// </summary>
        public IEnumerable<Bill> GetOpenUnpaidBills(int maxBillAgeToRetrieveDays)
        {
            var unpaidBills = new List<Bill>();
            var billResults = GetBills(maxBillAgeToRetrieveDays);
            var unappliedVendorCredits = _quickBooksVendorCreditProvider.GetUnappliedVendorCredits(maxBillAgeToRetrieveDays);
            unpaidBills.AddRange(Mapper.Map<IEnumerable<Bill>>(billResults));
            unpaidBills.AddRange(unappliedVendorCredits);
            // Vendors are resolved before filtering, so paid bills that are then dropped still
            // cost a vendor query each.
            SetVendor(unpaidBills);
            // The filter keeps unpaid bills and all voided ones. A paid, non-void bill is dropped,
            // but a paid, voided bill is kept.
            return unpaidBills.Where(x => !x.IsPaid || x.IsVoid);
        }

        public IEnumerable<Bill> GetBills(string[] listIds)
        {
            // The ids filter on transaction ids, and line items and transactions are included.
            var billResults = _billRepository.Select(new BillQueryCriteria()
            {
                TransactionIds = listIds,
                IncludeLineItems = true,
                IncludeTransactions = true
            });

            return MapBillsAsync(billResults);
        }

        private IEnumerable<Bill> MapBillsAsync(QueryResponse<BillRet> response)
        {
            var bills = Mapper.Map<IEnumerable<Bill>>(response);
            SetVendor(bills);
            return bills;
        }

        private QueryResponse<BillRet> GetBills(int maxBillAgeToRetrieveDays)
        {
            return _billRepository.Select(new BillQueryCriteria()
            {
                FromBillDate = DateTime.Now.SubtractDays(maxBillAgeToRetrieveDays),
                IncludeLineItems = true,
                IncludeTransactions = true
            });
        }

        /// <summary>
        /// Runs one vendor query per bill, keyed by the ClientReferenceId already on bill.Vendor,
        /// so each bill needs a non-null Vendor. Single throws unless exactly one vendor matches.
        /// The mapped result then replaces the bill's Vendor in place.
        /// </summary>
        private void SetVendor(IEnumerable<Bill> bills)
        {
            foreach (var bill in bills)
            {
                var queryRes = _vendorRepository.Find(new CompanyQueryCriteria
                {
                    ListIds = new[] { bill.Vendor.ClientReferenceId }
                }).Single();

                bill.Vendor = Mapper.Map<Vendor>(queryRes);
            }
        }
    }
}
