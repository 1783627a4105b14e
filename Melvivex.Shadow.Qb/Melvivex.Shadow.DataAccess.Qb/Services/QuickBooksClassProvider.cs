/*
 * Returns the active QuickBooks classes from the data context's class repository, mapped to
 * PackageClass objects; inactive classes are left out by the query criteria.
 */
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{

    public class QuickBooksClassProvider : IPackageClassProvider
    {
        private readonly IQbDataContext _context;

        public QuickBooksClassProvider(IQbDataContext context)
        {
            _context = context;
        }

        public PackageClass[] GetPackageClasses()
        {
            return Mapper.Map<PackageClass[]>(_context.Classes.Select(new ClassQueryCriteria { IsActive = true }));
        }
    }
}
