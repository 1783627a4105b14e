using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvivex.Shadow.Domain.Sync.Extensions
{
    public static class DocumentExtensions
    {
        /// <summary>
        /// The bills still to be sent up: those with no equal bill on the network, and the voided
        /// ones, which stay so that their network bill can be voided too.
        /// </summary>
        public static IEnumerable<Bill> FilterOutExisting(this IEnumerable<Bill> bills, IEnumerable<Bill> existing)
        {
            var existingBills = existing.ToArray();
            return bills.Where(b => b.IsVoid || !existingBills.Any(b.Equals));
        }

        /// <summary>
        /// The invoices still to be sent up: those with no equal invoice on the network, and the
        /// voided ones, which stay so that their network invoice can be voided too.
        /// </summary>
        public static IEnumerable<Invoice> FilterOutExisting(this IEnumerable<Invoice> invoices, IEnumerable<IInvoiceHeader> existing)
        {
            var existingInvoices = existing.ToArray();
            return invoices.Where(i => i.IsVoid || !existingInvoices.Any(i.Equals));
        }

        /// <summary>
        /// True when the two dates lie at most the given number of days apart, either way.
        /// </summary>
        public static bool WithinInterval(this DateTime date, DateTime other, int days)
        {
            return Math.Abs((date - other).TotalDays) <= days;
        }
    }
}
