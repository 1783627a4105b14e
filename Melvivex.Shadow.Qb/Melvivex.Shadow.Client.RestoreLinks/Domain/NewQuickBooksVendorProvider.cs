/*
 * Lists QuickBooks vendors whose ClientReferenceId matches no Melvivex vendor, returned as an
 * array.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
  public class NewQuickBooksVendorProvider : IPackageEntitiesProvider<Vendor>
  {
    private readonly IQuickBooksVendorProvider _sourceProvider;
    private readonly IMelvivexVendorProvider _destinationProvider;

    public NewQuickBooksVendorProvider(IMelvivexVendorProvider destinationProvider, IQuickBooksVendorProvider sourceProvider)
    {
      _destinationProvider = destinationProvider;
      _sourceProvider = sourceProvider;
    }

    public IEnumerable<Vendor> GetEntities()
    {
      var melvivexVendors = _destinationProvider.GetEntities();
      // Each QuickBooks vendor is checked against every Melvivex vendor. An empty Melvivex list
      // keeps them all. Matching null references count as equal, so such a vendor is excluded.
      return _sourceProvider.GetEntities().Where(pc => melvivexVendors.All(vpc => vpc.ClientReferenceId != pc.ClientReferenceId)).ToArray();
    }
  }
}
