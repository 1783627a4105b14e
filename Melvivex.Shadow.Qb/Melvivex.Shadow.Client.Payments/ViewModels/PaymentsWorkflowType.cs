/*
 * Lists the payments workflow choices, including Back. None comes first, so it holds the value
 * zero and is the default.
 */
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public enum PaymentsWorkflowType
    {
        None,
        PaymentHistoryDown,
        PaymentHistoryUp,
        SendPayments,
        Back,
    }
}
