/*
 * Filter values passed to IVendorCreditRepository.Select. It matches CustomerCreditQueryCriteria
 * with vendor ids in place of customer ids, and the nullable flags and dates let each filter stay
 * unset.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class VendorCreditQueryCriteria
    {
        public Boolean? IncludeLineItems { get; set; }
        public Boolean? IncludeTransactions { get; set; }
        public DateTime? FromModifiedDate { get; set; }
        public DateTime? FromCreditDate { get; set; }

        public IEnumerable<String> VendorIds { get; set; }
        public IEnumerable<String> TransactionIds { get; set; }
        public IEnumerable<String> InvoiceNumbers { get; set; }

    }
}
