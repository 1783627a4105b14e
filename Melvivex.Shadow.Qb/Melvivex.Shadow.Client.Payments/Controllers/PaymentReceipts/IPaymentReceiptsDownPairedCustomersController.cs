/*
 * Declares a parameterless asynchronous lookup returning customers in a WorkflowResult. The
 * Customer array fits the inputs of the receipt selection and availability contracts.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public interface IPaymentReceiptsDownPairedCustomersController
    {
        Task<WorkflowResult<Customer[]>> GetPairedCustomersAsync();
    }
}
