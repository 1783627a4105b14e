/*
 * Parameterless lookup returning IVpVendor items, each of which is also an IVpPartner.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataInterface;

namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPVendorProvider
    {
        IEnumerable<IVpVendor> GetVendors();
    }
}
