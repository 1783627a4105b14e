/*
 * Customer provider whose GetEntities yields an empty sequence. The add-customers factory requires
 * it, so that step has no Melvivex customers.
 */
using System.Collections.Generic;

using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
  public class EmptyMelvivexCustomerProvider : IMelvivexCustomerProvider
  {
    public IEnumerable<Customer> GetEntities()
    {
      yield break;
    }
  }
}
