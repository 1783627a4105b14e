/*
 * Reports which of the given invoice numbers already exist as bills for a vendor, by querying
 * bills without line items or transactions and keeping only those whose vendor reference matches.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class BillExistsService : IBillExistsService
    {
        private readonly IQbDataContext _dataContext;

        public BillExistsService(IQbDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        public IEnumerable<string> GetExistingBills(Vendor vendor, IEnumerable<string> invoiceNumbers)
        {
            var bills =
                _dataContext.Bills.Select(new Domain.Qb.Repositories.BillQueryCriteria
                    {
                        IncludeLineItems = false,
                        IncludeTransactions = false,
                        InvoiceNumbers = invoiceNumbers
                    }).Where(b => b.VendorRef.ListId == vendor.ClientReferenceId).Select(br => br.RefNumber);
                
            // ToList runs the query now and returns the matching RefNumber values rather than a
            // deferred sequence.
            return bills.ToList();
        }
    }
}
