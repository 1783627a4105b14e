/*
 * Filter values passed to IReceivedPaymentRepository.Select. Customer ids are an enumerable while
 * transaction ids are an array, and the flag and dates stay null until set.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class ReceivedPaymentQueryCriteria
    {
        public Boolean? IncludeLineItems { get; set; }

        public DateTime? FromModifiedDate { get; set; }
        public DateTime? FromTransactionDate { get; set; }

        public IEnumerable<String> CustomerIds { get; set; }

        public String[] TransactionIds { get; set; }
    }
}
