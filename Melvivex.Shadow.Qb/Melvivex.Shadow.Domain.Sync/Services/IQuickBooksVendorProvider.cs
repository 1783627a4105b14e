/*
 * Combines the package and generic vendor provider contracts and adds a call that returns vendors
 * as a sequence.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksVendorProvider : IPackageEntitiesProvider<Vendor>, IEntitiesProvider<Vendor>
    {
        IEnumerable<Vendor> GetAllVendors();
    }
}
