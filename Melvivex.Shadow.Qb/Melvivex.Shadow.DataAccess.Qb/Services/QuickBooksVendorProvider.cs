/*
 * Lists every QuickBooks vendor by running two repository queries, one for active and one for
 * inactive vendors. Each result is mapped to sync Vendor objects, and the two sets are joined.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksVendorProvider : IQuickBooksVendorProvider
    {
        readonly IQbDataContext _qbDataContext;

        public QuickBooksVendorProvider(IQbDataContext qbDataContext)
        {
            qbDataContext.RequireNotNull("qbDataContext");

            _qbDataContext = qbDataContext;
        }

        public IEnumerable<Domain.Sync.Vendor> GetAllVendors()
        {
            var activeVendors = Mapper.Map<IEnumerable<Domain.Sync.Vendor>>(_qbDataContext.Vendors.Find(new CompanyQueryCriteria { IsActive = true }));
            var inactiveVendors = Mapper.Map<IEnumerable<Domain.Sync.Vendor>>(_qbDataContext.Vendors.Find(new CompanyQueryCriteria { IsActive = false }));

            // Union drops vendors that compare equal and runs lazily, so de-duplication happens
            // when the caller enumerates. Both queries have already run by then.
            return activeVendors.Union(inactiveVendors);
        }

        public IEnumerable<Domain.Sync.Vendor> GetEntities()
        {
            return GetAllVendors();
        }
    }
}
