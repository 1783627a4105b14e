/*
 * Declares a factory that builds a single PaymentSelectionViewModel from an array of available
 * payments passed in by the caller.
 */
using Melvivex.Shadow.Client.Payments.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Factories
{
    public interface IPaymentSelectionViewModelFactory
    {
        PaymentSelectionViewModel MakePaymentSelectionViewModel(Payment[] availablePayments);
    }
}
