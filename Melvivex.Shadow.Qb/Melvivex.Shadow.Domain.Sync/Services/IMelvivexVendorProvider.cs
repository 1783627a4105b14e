/*
 * Extends the generic vendor provider with a call that returns vendors as a sequence.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexVendorProvider : IEntitiesProvider<Vendor>
    {
        IEnumerable<Vendor> GetAllVendors();
    }
}
