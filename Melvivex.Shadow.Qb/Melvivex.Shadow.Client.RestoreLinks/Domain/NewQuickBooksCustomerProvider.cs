/*
 * Lists QuickBooks customers that no Melvivex customer matches by ClientReferenceId, returning
 * them as an array.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
  public class NewQuickBooksCustomerProvider : IPackageEntitiesProvider<Customer>
  {
    private readonly QuickBooksCustomerProvider _sourceProvider;
    private readonly IMelvivexCustomerProvider _destinationProvider;

    public NewQuickBooksCustomerProvider(IMelvivexCustomerProvider destinationProvider, QuickBooksCustomerProvider sourceProvider)
    {
      _destinationProvider = destinationProvider;
      _sourceProvider = sourceProvider;
    }

    public IEnumerable<Customer> GetEntities()
    {
      var melvivexCustomers = _destinationProvider.GetEntities();
      // Each QuickBooks customer is compared with every Melvivex customer. When the Melvivex side
      // is empty, All is true and every QuickBooks customer is kept. Two null references compare
      // equal, so a customer with a null reference is dropped whenever any Melvivex customer also
      // has one.
      return _sourceProvider.GetEntities().Where(pc => melvivexCustomers.All(vpc => vpc.ClientReferenceId != pc.ClientReferenceId)).ToArray();
    }
  }
}
