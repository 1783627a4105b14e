/*
 * Filter for IDeletedItemRepository.DeletedTransactions. It holds an optional date and a set of
 * TxnDelType values.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class DeletedTransactionQueryCriteria
    {
        public DateTime? FromDeletedDate { get; set; }
        
        public IEnumerable<TxnDelType> DeletedTypes { get; set; }
    }
}
