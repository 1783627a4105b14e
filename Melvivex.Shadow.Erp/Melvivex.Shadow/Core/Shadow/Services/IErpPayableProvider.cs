/*
 * Returns IErpPayable entries for the vendor named by a string id.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataInterface;

namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IErpPayableProvider
    {
        IEnumerable<IErpPayable> GetPayablesForVendor(string vendorId);
    }
}
