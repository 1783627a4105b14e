/*
 * Takes the selected payment receipts and asynchronously reports one WorkflowStatus for the whole
 * batch, not a separate status for each receipt.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public interface IPullPaymentReceiptsDownController
    {
        Task<WorkflowStatus> PullPaymentReceiptsDownAsync(PaymentReceipt[] selectedPaymentReceipts);
    }
}
