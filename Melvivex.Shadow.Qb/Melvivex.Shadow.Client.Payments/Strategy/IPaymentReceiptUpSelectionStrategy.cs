
/*
 * Another distinct receipt selection contract, with no members beyond
 * IPaymentReceiptSelectionStrategy.
 */
namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public interface IPaymentReceiptUpSelectionStrategy : IPaymentReceiptSelectionStrategy
    {
    }
}
