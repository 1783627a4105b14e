/*
 * Filter values passed to ICustomerCreditRepository.Select. It mirrors VendorCreditQueryCriteria
 * with CustomerIds in place of VendorIds. The nullable flags and dates let any filter stay unset.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class CustomerCreditQueryCriteria
    {
        public Boolean? IncludeLineItems { get; set; }
        public Boolean? IncludeTransactions { get; set; }
        public DateTime? FromModifiedDate { get; set; }
        public DateTime? FromCreditDate { get; set; }

        public IEnumerable<String> CustomerIds { get; set; }
        public IEnumerable<String> TransactionIds { get; set; }
        public IEnumerable<String> InvoiceNumbers { get; set; }
    }
}
