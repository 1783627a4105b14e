/*
 * Filter values that ICheckRepository.Select takes for checks. It has the same shape as the bill
 * payment criteria, and each property is null until set.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class CheckPaymentCheckQueryCriteria
    {
        public Boolean? IncludeLineItems { get; set; }
        public DateTime? TransactionDate { get; set; }
        public IEnumerable<String> VendorIds { get; set; }
        public IEnumerable<String> OwnerIds { get; set; }
    }
}
