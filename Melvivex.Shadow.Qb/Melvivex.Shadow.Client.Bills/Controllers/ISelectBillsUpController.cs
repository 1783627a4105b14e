/*
 * Asynchronously produces a WorkflowResult holding a Bill array, and takes no arguments.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public interface ISelectBillsUpController
    {
        Task<WorkflowResult<Bill[]>> GetSelectedBillsAsync();
    }
}
