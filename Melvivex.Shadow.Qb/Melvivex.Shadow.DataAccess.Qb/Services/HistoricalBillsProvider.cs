/*
 * Finds a vendor's most recently created bill among the bills modified within a lookback window of
 * days. The bills are read through the data context with their line items but without linked
 * transactions.
 */
using System;
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class HistoricalBillsProvider : IHistoricalBillsProvider
    {
        private readonly IQbDataContext _dataContext;
        public HistoricalBillsProvider(IQbDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        public BillRet GetLastBill(Vendor vendor, int maxVendorGlInvoicedDays)
        {
            vendor.RequireNotNull("vendor");
            var repository = _dataContext.Bills;
            // The start of the window is taken from the current local time.
            var fromDateTime = DateTime.Now.SubtractDays(maxVendorGlInvoicedDays);
            var bills = repository.Select(new BillQueryCriteria
            {
                FromModifiedDate = fromDateTime,
                IncludeLineItems = true,
                IncludeTransactions = false,
                VendorIds = new []{vendor.ClientReferenceId}
            });
            // Bills are filtered by modification date but ordered by creation time. When no bill
            // falls in the window, the method returns null.
            return bills.OrderByDescending(b => b.TimeCreated).FirstOrDefault();
        }
    }
}
