/*
 * Results presentation contract fixed to Payment, adding no members of its own.
 */
using Melvivex.Shadow.Client.Common.Strategy;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public interface IPaymentHistoryResultPresentationStrategy : IResultsPresentationStrategy<Payment>
    {
    }
}
