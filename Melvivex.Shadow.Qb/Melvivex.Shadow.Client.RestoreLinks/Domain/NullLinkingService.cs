/*
 * Linking service that pairs nothing. Link returns each link's Unlinked entity in input order and
 * ignores the assigned side, so the caller gets back the entities as they were.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{

  public class NullLinkingService<T> : ILinkingService<T> where T : TradingPartner
  {
    public T[] Link(IEnumerable<EntityLink<T, T>> links)
    {
      return links.Select(l => l.Unlinked).ToArray();
    }
  }
}
