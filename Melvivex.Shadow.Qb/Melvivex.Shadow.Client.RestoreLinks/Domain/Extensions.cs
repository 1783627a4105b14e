/*
 * WasLinked is true only when the link exists, its unlinked entity has an Id, and its assigned
 * entity has a non-empty ClientReferenceId. A null link, a null side, a missing Id or an empty
 * reference all return false.
 */
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
  public static class Extensions
  {
    public static bool WasLinked<T>(this EntityLink<T, T> link) where T : TradingPartner
    {
      if (link == null) { return false; }

      if (link.Unlinked != null)
      {
        if (link.Unlinked.Id.HasValue && link.Assigned != null)
        {
          return !string.IsNullOrEmpty(link.Assigned.ClientReferenceId);
        }
      }

      return false;
    }
  }
}
