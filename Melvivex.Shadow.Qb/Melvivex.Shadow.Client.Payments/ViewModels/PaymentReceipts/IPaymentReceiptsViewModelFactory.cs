/*
 * Builds a PaymentReceiptsSelectionViewModel from an array of available receipts. The down and up
 * variants share the same input and output types and differ only by method.
 */
using GalaSoft.MvvmLight;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts
{
    public interface IPaymentReceiptsViewModelFactory
    {
        PaymentReceiptsSelectionViewModel PaymentReceiptsDownSelection(PaymentReceipt[] available);
        PaymentReceiptsSelectionViewModel PaymentReceiptsUpSelection(PaymentReceipt[] available);
    }
}
