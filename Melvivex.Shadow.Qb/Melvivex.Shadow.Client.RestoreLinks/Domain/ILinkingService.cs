/*
 * Generic contract, limited to TradingPartner types, that turns source-destination link pairs into
 * an array of T.
 */
namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
    using System.Collections.Generic;

    using Melvivex.Shadow.Client.Integration.Linking;
    using Melvivex.Shadow.Domain.Sync;

    public interface ILinkingService<T> where T : TradingPartner
    {
        T[] Link(IEnumerable<EntityLink<T, T>> links);
    }
}
