/*
 * Asynchronously produces a WorkflowResult holding a Bill array for a given Vendor array.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public interface ISelectBillsDownController
    {
        Task<WorkflowResult<Bill[]>> GetSelectedBillsAsync(Vendor[] vendors);
    }
}
