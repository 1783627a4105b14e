/*
 * Filter for IDeletedItemRepository.DeletedListItems. It holds an optional date and a set of
 * ListDelType values.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class DeletedListQueryCriteria
    {
        public DateTime? FromDeletedDate { get; set; }
        
        public IEnumerable<ListDelType> DeletedTypes { get; set; }
    }
}
