/*
 * Builds an asynchronous view model over a PaymentDownViewModel array from the available payments,
 * together with the GL accounts and credit card accounts offered for selection.
 */
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public interface IPaymentsViewModelFactory
    {
        IAsyncViewModel<PaymentDownViewModel[]> PaymentsDownSelection(Payment[] availablePayments, GlAccount[] glAccounts, CreditCardAccount[] creditCardAccounts);
    }
}
