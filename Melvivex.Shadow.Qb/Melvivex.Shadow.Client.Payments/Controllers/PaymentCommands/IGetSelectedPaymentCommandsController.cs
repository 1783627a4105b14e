/*
 * Asynchronously returns a Payment array in a WorkflowResult with no input. The array type matches
 * what SendPaymentCommandsAsync and HandleResultsAsync accept.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentCommands
{
    public interface IGetSelectedPaymentCommandsController
    {
        Task<WorkflowResult<Payment[]>> GetSelectedPaymentCommands();
    }
}
