/*
 * Declares a factory that builds a SelectPaymentHistoriesUpViewModel from an array of payments
 * passed in by the caller.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentHistory
{
    public interface IPaymentHistoryViewModelFactory
    {
        SelectPaymentHistoriesUpViewModel MakePaymentHistoriesUpViewModel(Payment[] payments);
    }
}
