/*
 * Results presentation contract fixed to ReceiveBillResult rows, adding nothing to the generic
 * interface.
 */
using Melvivex.Shadow.Client.Common.Strategy;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Strategy
{
    public interface IBillsResultStrategy : IResultsPresentationStrategy<ReceiveBillResult>
    {
    }
}
