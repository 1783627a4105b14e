/*
 * Declares a parameterless asynchronous lookup that returns a Vendor array wrapped in a
 * WorkflowResult for the payments down flow.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    public interface IPaymentsDownPairedVendorsController
    {
        Task<WorkflowResult<Vendor[]>> GetPairedVendorsAsync();
    }
}
