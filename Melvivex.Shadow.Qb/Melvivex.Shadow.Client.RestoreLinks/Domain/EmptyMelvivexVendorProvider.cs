/*
 * Vendor provider whose GetAllVendors and GetEntities both yield an empty sequence. The
 * add-vendors factory requires it, so that step starts with no Melvivex vendors.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
  public class EmptyMelvivexVendorProvider : IMelvivexVendorProvider
  {
    public IEnumerable<Vendor> GetAllVendors()
    {
      yield break;
    }

    public IEnumerable<Vendor> GetEntities()
    {
      yield break;
    }
  }
}
