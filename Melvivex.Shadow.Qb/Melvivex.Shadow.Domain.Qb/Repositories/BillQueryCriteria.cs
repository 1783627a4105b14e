/*
 * Filter values passed to IBillRepository.Select. The nullable flags and dates let a caller leave
 * a filter unset, which is distinct from false or a real date. The collections of ids and invoice
 * numbers default to null.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class BillQueryCriteria
    {
        public Boolean? IncludeLineItems { get; set; }
        public Boolean? IncludeTransactions { get; set; }
        public Boolean? IsPaid { get; set; }
        public DateTime? FromModifiedDate { get; set; }
        public DateTime? FromBillDate { get; set; }

        public IEnumerable<String> VendorIds { get; set; }
        public IEnumerable<String> TransactionIds { get; set; }
        public IEnumerable<String> InvoiceNumbers { get; set; }
    }
}
