
/*
 * A distinct receipt selection contract that adds no members to IPaymentReceiptSelectionStrategy.
 */
namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public interface IPaymentReceiptDownSelectionStrategy : IPaymentReceiptSelectionStrategy
    {
    }
}
