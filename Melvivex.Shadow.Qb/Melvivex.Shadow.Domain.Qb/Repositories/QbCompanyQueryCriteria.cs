/*
 * Owner id filter passed to IQbCompanyRepository.GetInfo.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class QbCompanyQueryCriteria
    {
        public IEnumerable<string> OwnerIds { get; set; }
    }
}
