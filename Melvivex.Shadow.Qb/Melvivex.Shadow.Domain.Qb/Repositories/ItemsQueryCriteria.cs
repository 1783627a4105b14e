/*
 * Filter values for items: an optional active flag, a modified date and list ids, each null until
 * set.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class ItemsQueryCriteria
    {
        public Boolean? IsActive { get; set; }
        public DateTime? FromModifiedDate { get; set; }

        public IEnumerable<String> ListIds { get; set; }
    }
}
