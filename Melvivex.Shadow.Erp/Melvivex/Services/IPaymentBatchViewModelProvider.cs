/*
 * Supplies the payment batch list as PaymentBatchViewModel items.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Adapter.Shared.ViewModels;

namespace Melvivex.Services
{
    public interface IPaymentBatchViewModelProvider
    {
        IEnumerable<PaymentBatchViewModel> GetPaymentBatches();
    }
}
