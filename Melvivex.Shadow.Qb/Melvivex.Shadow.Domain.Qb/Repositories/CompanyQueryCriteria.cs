/*
 * Filter values shared by ICustomerRepository.Find and IVendorRepository.Find. Unlike most
 * criteria here, it carries both From and To modified times, and IncludeRetElement is an array
 * rather than an enumerable.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class CompanyQueryCriteria
    {
        public DateTime? FromModifiedTime { get; set; }
        public DateTime? ToModifiedTime { get; set; }
        public IEnumerable<String> ListIds { get; set; }
        public IEnumerable<String> FullNames { get; set; }
        public Boolean? IsActive { get; set; }
        public String[] IncludeRetElement { get; set; }
    }
}
