/*
 * Filter values passed to IBillPaymentCreditCardRepository.Select. It has the same four properties
 * as the bill payment check criteria, and each stays null until set.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class BillPaymentCreditCardQueryCriteria
    {
        public Boolean? IncludeLineItems { get; set; }
        public DateTime? TransactionDate { get; set; }
        public IEnumerable<String> VendorIds { get; set; }
        public IEnumerable<String> OwnerIds { get; set; }
    }
}
