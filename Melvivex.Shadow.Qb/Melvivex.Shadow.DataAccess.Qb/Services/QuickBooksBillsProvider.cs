/*
 * Reads bills and vendor credits from the QuickBooks repositories and turns them into sync Bill
 * objects through AutoMapper's static Mapper, which must already be configured for these types.
 * GetBill looks up one bill by invoice number and vendor list id. GetBills queries both
 * repositories for the given vendors over a date window. It merges the results into one list,
 * bills first and then credits, and tags each entry with the Id of the matching vendor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AutoMapper;

using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

using log4net;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksBillsProvider : IAccountingPackageBillsProvider
    {
        private readonly IBillRepository _billRepository;
        private readonly IVendorCreditRepository _vendorCreditRepository;
        private readonly ILog _log;

        public QuickBooksBillsProvider(
            IBillRepository billRepository, IVendorCreditRepository vendorCreditRepository, ILogManager logManager)
        {
            logManager.RequireNotNull("logManager");

            _billRepository = billRepository;
            _vendorCreditRepository = vendorCreditRepository;
            // The logger is named after the runtime type, so a subclass logs under its own name.
            _log = logManager.GetLogger(GetType());
        }

        public Bill GetBill(string vendorClientReferenceId, string invoiceNumber)
        {
            // The criteria narrow only by invoice number; the vendor is filtered afterwards and
            // the first match wins. Null is returned when nothing matches.
            var qbBill = _billRepository
                .Select(new BillQueryCriteria { InvoiceNumbers = new[] { invoiceNumber } })
                .FirstOrDefault(x => x.VendorRef.ListId == vendorClientReferenceId);

            return qbBill == null ? null : Mapper.Map<Domain.Sync.Bill>(qbBill);
        }

        public IEnumerable<Domain.Sync.Bill> GetBills(int maxBillAgeToRetrieveDays, IEnumerable<Vendor> vendors)
        {
            vendors.RequireNotNull("vendors");

            // An empty vendor list returns early without querying either repository.
            if (!vendors.Any())
            {
                return Enumerable.Empty<Domain.Sync.Bill>();
            }

            var qbResponse = _billRepository.Select(
                new BillQueryCriteria
                    {
                        FromBillDate = DateTime.Now.SubtractDays(maxBillAgeToRetrieveDays),
                        VendorIds = vendors.Select(v => v.ClientReferenceId).Distinct()
                    });
            
            _log.Info(string.Format("Found {0} bills in QuickBooks", qbResponse.Count()));

            var syncBills = new List<Domain.Sync.Bill>();
            if (qbResponse != null)
            {
                qbResponse.ForEach(
                    qbBill =>
                        {
                            var bill = Mapper.Map<Domain.Sync.Bill>(qbBill);
                            // Links the mapped bill back to the caller's vendor whose
                            // ClientReferenceId equals the QuickBooks vendor list id. With no
                            // match, the Id is set to null.
                            bill.Vendor.Id = vendors.FirstOrDefault(v => v.ClientReferenceId == qbBill?.VendorRef?.ListId)?.Id;
                            syncBills.Add(bill);
                        });
            }

            var creditResponse = _vendorCreditRepository.Select(
                new VendorCreditQueryCriteria
                {
                    FromCreditDate = DateTime.Now.SubtractDays(maxBillAgeToRetrieveDays),
                    VendorIds = vendors.Select(v => v.ClientReferenceId).Distinct()
                });

            _log.Info(string.Format("Found {0} credits in QuickBooks", creditResponse.Count()));

            if (creditResponse != null)
            {
                creditResponse.ForEach(
                    vendorCredit =>
                        {
                            // Credits are mapped into the same Bill type and appended after all
                            // bills.
                            var bill = Mapper.Map<Domain.Sync.Bill>(vendorCredit);
                            bill.Vendor.Id = vendors.FirstOrDefault(v => v.ClientReferenceId == vendorCredit?.VendorRef?.ListId)?.Id;
                            syncBills.Add(bill);
                        });
            }

            return syncBills;
        }
    }
}
