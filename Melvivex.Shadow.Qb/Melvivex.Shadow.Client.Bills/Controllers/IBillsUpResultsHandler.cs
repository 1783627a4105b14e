/*
 * Declares an async contract that takes an array of PushBillResult and yields a WorkflowStatus.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public interface IBillsUpResultsHandler
    {
        Task<WorkflowStatus> HandleResultsAsync(PushBillResult[] pushBillsResult);
    }
}
