/*
 * Returns customers as plain objects, so callers must cast, unlike IVPVendorProvider's typed
 * IVpVendor.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPCustomerProvider
    {
        IEnumerable<object> GetCustomers();
    }
}
