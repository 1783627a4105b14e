/*
 * Holds the filter values passed to IBillPaymentCheckRepository.Select. Each property is nullable
 * or a reference type, so any filter can be left unset.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class BillPaymentCheckQueryCriteria
    {
        public Boolean? IncludeLineItems { get; set; }
        public DateTime? TransactionDate { get; set; }
        public IEnumerable<String> VendorIds { get; set; }
        public IEnumerable<String> OwnerIds { get; set; }
    }
}
