/*
 * Optional active flag and modified date for ITermsRepository.Select.
 */
using System;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class TermsQueryCriteria
    {
        public Boolean? IsActive { get; set; }
        public DateTime? FromModifiedDate { get; set; }
    }
}
