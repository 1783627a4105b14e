/*
 * Filter values passed to IInvoiceRepository.Select. Besides the nullable flags and dates, it
 * takes a single RefNumber. Transaction ids and IncludeRetElement are arrays rather than
 * enumerables.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class InvoiceQueryCriteria
    {
        public Boolean? IncludeLineItems { get; set; }
        public Boolean? IncludeTransactions { get; set; }
        public Boolean? IsPaid { get; set; }
        public DateTime? FromModifiedDate { get; set; }
        public DateTime? FromInvoiceDate { get; set; }

        public IEnumerable<String> CustomerIds { get; set; }
        public String RefNumber { get; set; }

        public String[] TransactionIds { get; set; }
        public String[] IncludeRetElement { get; set; }
    }
}
