/*
 * Parameterless lookup that returns a sequence of IErpVendor.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataInterface;

namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IErpVendorProvider
    {
        IEnumerable<IErpVendor> GetErpVendors();
    }
}
