/*
 * Consumes a Payment array asynchronously and condenses the whole outcome into one WorkflowStatus
 * rather than into results for each payment.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentCommands
{
    public interface IPaymentCommandResultsHandler
    {
        Task<WorkflowStatus> HandleResultsAsync(Payment[] payments);
    }
}
