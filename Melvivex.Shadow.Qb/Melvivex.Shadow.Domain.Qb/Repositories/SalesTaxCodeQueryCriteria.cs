/*
 * Filter values passed to ITaxRepository.Select for sales tax codes: an active flag, a modified
 * date, list ids and full names.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class SalesTaxCodeQueryCriteria
    {
        public Boolean? IsActive { get; set; }
        public DateTime? FromModifiedDate { get; set; }

        public IEnumerable<String> ListIds { get; set; }
        public IEnumerable<string> FullNames { get; set; }
    }
}
