/*
 * Takes the selected payments as one batch and asynchronously reports a single WorkflowStatus for
 * all of them, not one status for each payment.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentCommands
{
    public interface ISendPaymentCommandsController
    {
        Task<WorkflowStatus> SendPaymentCommandsAsync(Payment[] selectedPayments);
    }
}
