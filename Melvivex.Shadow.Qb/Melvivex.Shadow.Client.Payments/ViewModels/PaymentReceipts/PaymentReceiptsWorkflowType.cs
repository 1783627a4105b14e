/*
 * Lists the receipt workflow choices. None comes first, so it holds the value zero and is the
 * enum's default.
 */
namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts
{
    public enum PaymentReceiptsWorkflowType
    {
        None,
        PaymentReceiptDown,
        PaymentReceiptUp
    }
}
